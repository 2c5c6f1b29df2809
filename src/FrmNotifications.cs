/*
 * Lets the user write a notification: recipients typed with autocomplete into txtToUser, a
 * subject, and an HTML message in the editor, with <<property>> merge tags inserted from the
 * object and property combos. Load seeds the fields in order from a document template, a
 * caller-supplied oDsResourcePoolNotifiy, a per-user XML file keyed by object type and a
 * server-side recipient cache, so later sources overwrite earlier ones. OK resolves typed names
 * into ODsResourcePoolCopy, validates subject and message, copies the result into the public
 * oDsResourcePoolNotifiy for the caller, stamps SUBJECT and MESSGE, saves both caches and hides.
 * FormClosing handles leaving without OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Shared;
using WMsg;
using CustomizedControls;
using System.IO;
using System.Security.Cryptography;

namespace Workflow
{
    public partial class FrmNotifications : Form
    {
        #region VARIABLES
        /// <summary>
        /// Shared Tools instance handed in by reference through the two non-default constructors;
        /// every error handler and helper object in this form goes through it, and the
        /// parameterless constructor leaves it null.
        /// </summary>
        Tools oTools;
        private DataSet oDsUsers = new DataSet();
        private int iMailId = -1;
        private bool blEditMode = false;
        /// <summary>
        /// Key used by ShowResourcePool to pick the notification pool; -1 stays in place unless the
        /// WBS constructor sets it, and the queries there only run for values above zero.
        /// </summary>
        int Genoid = -1;
        /// <summary>
        /// Order id used by ShowResourcePool to restrict recipients to the project's resources;
        /// like Genoid, only values above zero take part.
        /// </summary>
        int projectID = -1;
        /// <summary>
        /// Public result set the caller can fill before showing the form and reads afterwards. Its
        /// first table holds one row per recipient with ROW_STATUS, LOGIN_NAME, USER_NAME and, once
        /// stamped, SUBJECT and MESSGE; rows marked "D" are left out when the form displays names.
        /// </summary>
        public DataSet oDsResourcePoolNotifiy = new DataSet();
        /// <summary>
        /// Working set built from the typed recipient text during OK. Every failed OK check removes
        /// its first table, so the next OK attempt rebuilds it from the current text instead of
        /// adding to the old rows.
        /// </summary>
        private DataSet ODsResourcePoolCopy = new DataSet();

        /// <summary>
        /// Target of btnInsert: txtSubject after the subject is clicked, or a detached TextBox
        /// named "txtMessage" holding a copy of the editor text after the editor is clicked or
        /// validated. It stays null until one of those happens.
        /// </summary>
        private TextBox oTextBox1;
        private DataSet oDsObject = new DataSet();
        private DataSet oDsProperties = new DataSet();
        private DataSet oDsCacheMessage = new DataSet();
        /// <summary>
        /// Per-user XML file holding saved subject and message templates, one row per OBJECT_TYPE
        /// text from cboObject; read in Load and rewritten or deleted by SaveToCacheFile.
        /// </summary>
        string sCachedFileName = Application.LocalUserAppDataPath + "\\Cache\\NotificationMailing.xml";
        /// <summary>
        /// Becomes true as soon as OK is pressed, even when a later check in btnOK_Click returns
        /// early; FormClosing skips its keep-changes prompt once it is set.
        /// </summary>
        bool bConfirmation = false;
        /// <summary>
        /// Caller id from the Document module constructor; Load checks it only against 26 to change
        /// the window title.
        /// </summary>
        int iModuleId = -1;
        /// <summary>
        /// Object type from either non-default constructor; -1 makes Load fill the object combo for
        /// all modules, any other value asks for that object's properties, and btnOK_Click passes
        /// it to MailMessageInterpreter.
        /// </summary>
        int iObjectType = -1;
        private DataSet oDsMail = new DataSet();
        /// <summary>
        /// Set by the caller; when it is 1 and the user answers No in FormClosing, the rows of
        /// oDsResourcePoolNotifiy are cleared.
        /// </summary>
        public int iCallForSendNotificationforCC = -1;
        /// <summary>
        /// Replaced in Load by the context menu of txtToUser.
        /// </summary>
        private ContextMenu oContextMenu = new ContextMenu();
        /// <summary>
        /// Active users loaded in Load; it feeds the autocomplete suggestions and is where
        /// Get_SendUsers_List looks up each typed DISPLAY_NAME, so it must be loaded before OK is
        /// pressed.
        /// </summary>
        private DataSet oDsActiveUsers = null;
        DataSet oDsActiveGroupUsers = new DataSet();
        /// <summary>
        /// When true, Load ignores any rows the caller placed in oDsResourcePoolNotifiy and does
        /// not copy them into the fields.
        /// </summary>
        public bool bDoNotFillResourcePool = false;

        /// <summary>
        /// Document id set by the caller; a value above zero makes Load build the subject and
        /// message from a document template.
        /// </summary>
        public int iDocId =0 ;
        #endregion VARIABLES

        #region CONSTRUCTOR
        /// <summary>
        /// Designer-only construction: oTools stays null and both ids stay -1, so Load takes the
        /// general object-combo path.
        /// </summary>
        public FrmNotifications()
        {
            InitializeComponent();
        }

        //Called by Document module
        public FrmNotifications(ref Tools roTools,int iCallerId,NucleusEnumerators.Nucleus_Objects eObject)
        {
            InitializeComponent();
            oTools = roTools;
            // Stored for Load, where 26 switches the title to "Send Mail".
            iModuleId = iCallerId;
            // The enum is kept as its integer value because the workflow and mail helpers take an
            // int object type.
            iObjectType = (int)eObject;
        }

        // Called by WBS Module.
        public FrmNotifications(ref Tools roTools, int projectid, int GenoKey, NucleusEnumerators.Nucleus_Objects eObject)
        {
            InitializeComponent();
            oTools = roTools;
            // Together with projectID this selects which recipient query ShowResourcePool builds.
            Genoid = GenoKey;
            projectID = projectid;
            iObjectType = (int)eObject;
        }
        #endregion CONSTRUCTOR


        #region EVENTS

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Under ShowDialog, assigning DialogResult ends the dialog and raises FormClosing,
                // where bConfirmation is still false, so the keep-changes prompt can still appear.
                DialogResult = DialogResult.Cancel;
                this.Hide();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DataRow[] oDrs = null;
            DataTable oDataTable = new DataTable();
            String sLogIns = String.Empty;
            bool bValidated = false;
            String sError = String.Empty;
            // Helper whose MailMessageInterpreter is used below only to check that the subject and
            // message can be interpreted before anything is stored.
            Nucleus_GateWay.cUtilities oEdit = new Nucleus_GateWay.cUtilities(ref oTools);
            string[] oMsg;
            string sLogMessageErr = String.Empty;

            try
            {
                // Set first so that closing the form after any OK attempt, successful or not, no
                // longer asks about keeping changes.
                bConfirmation = true;
              
                // Splits the text on ';' and appends an "A" row to ODsResourcePoolCopy for each
                // name found among active users; the result is false when some entry matches no
                // user or the text is empty.
                bValidated = Get_SendUsers_List(txtToUser.Text.Trim(), ref sLogIns, ref sError);

                if (!bValidated)
                {
                    // Some names matched: Yes goes on with only the matched recipients, No drops
                    // the working table and returns to the recipient box. Example: "Ann; Bob; Zed"
                    // with Zed unknown gives 2 rows against 3 entries, so the question is asked.
                    if (ODsResourcePoolCopy != null && ODsResourcePoolCopy.Tables[0].Rows.Count > 0)
                    {
                        DialogResult oDR = MessageBox.Show(MsgManager.GetMessage("M_17463"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (oDR == DialogResult.No)
                        {
                            ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                            txtToUser.Focus();
                            return;
                        }
                    }
                    else
                    {
                        // No name matched at all, so there is nothing to offer; the working table
                        // is dropped so the next attempt starts empty.
                        MessageBox.Show(MsgManager.GetMessage("M_17464"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                        txtToUser.Focus();
                        return;
                    }
                }
                // The validated recipients replace whatever the caller supplied; AcceptChanges
                // marks the copied rows unchanged so later row states start clean.
                if (ODsResourcePoolCopy != null && ODsResourcePoolCopy.Tables.Count > 0)
                {
                    oDsResourcePoolNotifiy = ODsResourcePoolCopy.Copy();
                    oDsResourcePoolNotifiy.AcceptChanges();
                }
                if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0 && oDsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                {
                    // Keeps only rows not marked "D"; the array is reused further down when
                    // SUBJECT and MESSGE are written.
                    oDrs = oDsResourcePoolNotifiy.Tables[0].Select("ROW_STATUS <> 'D'");
                    // When every row is marked "D", the form hides and returns here without the
                    // subject and message checks, without saving caches and without setting
                    // DialogResult to OK.
                    if (oDrs.Length == 0)
                    {
                        for (int i = 0; i < oDrs.Length; i++)
                        {
                            oDrs[i]["SUBJECT"] = txtSubject.Text.ToString();
                            oDrs[i]["MESSGE"] = oTools.ReplaceTags(lambEditor.DocumentText.ToString().Replace("\r\n", "\n"), true,ref sError);
                        }
                        oDsResourcePoolNotifiy.AcceptChanges();
                        this.Hide();
                        return;
                    }
                }

                // Subject is required; like each check below, a failure drops the working table
                // before returning so the next OK rebuilds it.
                if (txtSubject.Text.ToString().Trim() == string.Empty)
                {
                    MessageBox.Show(MsgManager.GetMessage("M_953"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                    txtSubject.Focus();
                    return;
                }

                // Message is required; the editor text is trimmed first, so whitespace alone
                // counts as empty.
                if (lambEditor.DocumentText.Trim() == string.Empty)
                {
                    MessageBox.Show(MsgManager.GetMessage("M_949"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                    return;
                }
                
                NucleusEnumerators.ReturnCode_Nucleus ReturnCode = NucleusEnumerators.ReturnCode_Nucleus.Failed;
                // Index 0 carries the subject and index 1 the tag-replaced message; only the
                // return code and sLogMessageErr are read afterwards, and the stored values below
                // come from the controls again.
                oMsg = new String[2];
                oMsg[0] = txtSubject.Text.Trim();
                oMsg[1] = oTools.ReplaceTags(lambEditor.DocumentText.Trim(), true, ref sError);
                ReturnCode = oEdit.MailMessageInterpreter(ref oMsg,iObjectType, -1, ref sLogMessageErr,0,0,0);
                // Warning is accepted the same as Success; any other code shows the interpreter's
                // error text and stops.
                if (ReturnCode != NucleusEnumerators.ReturnCode_Nucleus.Success && ReturnCode != NucleusEnumerators.ReturnCode_Nucleus.Warning)
                {
                    MessageBox.Show(sLogMessageErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                    return;
                }

              

                // Recipients built from typed text have only ROW_STATUS, LOGIN_NAME and USER_NAME,
                // so SUBJECT and MESSGE are added here before they are filled.
                if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0 && oDsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                {
                    if (!(oDsResourcePoolNotifiy.Tables[0].Columns.Contains("SUBJECT")))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("SUBJECT");
                    }
                    if (!(oDsResourcePoolNotifiy.Tables[0].Columns.Contains("MESSGE")))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("MESSGE");
                    }
                    // Writes through the oDrs array selected above; the message has CRLF turned
                    // into LF before ReplaceTags, unlike FormClosing which passes the editor text
                    // unchanged.
                    for (int i = 0; i < oDsResourcePoolNotifiy.Tables[0].Rows.Count; i++)
                    {
                        oDrs[i]["SUBJECT"] = txtSubject.Text.ToString();
                        oDrs[i]["MESSGE"] = oTools.ReplaceTags(lambEditor.DocumentText.ToString().Replace("\r\n", "\n"), true,ref sError);
                    }

                    // Order on success: accept the stamped rows, save the per-object template
                    // file, save the recipient cache on the server, hide, then report OK; this is
                    // the only path in this method that sets DialogResult to OK.
                    oDsResourcePoolNotifiy.AcceptChanges();
                    SaveToCacheFile();
                    CacheResources();
                    this.Hide();

                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above is shown and logged, and the form stays as it
                // is; the working table is not dropped on this path.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Restores remembered recipients from the server cache entry written by CacheResources. A
        /// value other than "No" is read as a list stored with commas, turned back into semicolons
        /// and put in txtToUser, and the remember box is checked. Example: a cached "Ann,Bob"
        /// becomes "Ann;Bob". Load calls it after the resource pool fill, so a cached list replaces
        /// names filled from the pool.
        /// </summary>
        private void GetResourcesFromCache()
        {
            int oCacheType = -1;
            int oCacheItemType = -1;
            string oCacheItemCode = string.Empty;
            string sCacheValue = string.Empty;
            string sError = string.Empty;
            DataSet oDsMessageSettingCache = new DataSet();
            // Type 72 with item type 0 is the same key CacheResources writes, so the two methods
            // must keep these values in step.
            oCacheType = 72;
            oCacheItemType = 0;

            Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
            NucleusEnumerators.ReturnCode_Nucleus ReturnCode = NucleusEnumerators.ReturnCode_Nucleus.Failed;

            try
            {
                // Non-success return codes and missing or null values leave txtToUser and the
                // remember box as they were.
                ReturnCode = oUtilities.GetCacheDetails(ref oDsMessageSettingCache, oCacheType, oCacheItemType, oCacheItemCode,ref sError);
                if (ReturnCode == NucleusEnumerators.ReturnCode_Nucleus.Success)
                {
                    if (oDsMessageSettingCache != null && oDsMessageSettingCache.Tables.Count > 0 && oDsMessageSettingCache.Tables[0].Rows.Count > 0 && oDsMessageSettingCache.Tables[0].Rows[0]["CACHE_VALUE"] != DBNull.Value)
                    {
                        if (oDsMessageSettingCache.Tables[0].Rows[0]["CACHE_VALUE"].ToString() != "No")
                        {
                            sCacheValue = oDsMessageSettingCache.Tables[0].Rows[0]["CACHE_VALUE"].ToString();
                            txtToUser.Text = sCacheValue.Replace(',', ';');
                            this.chkRememberRecipients.Checked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "GetResourcesFromCache", "FrmNotification", "Workflow");
                }
                catch
                {
                }
            }
        }
        
        /// <summary>
        /// Writes the recipient cache entry on every successful OK. With the remember box checked
        /// the current recipient text is stored with ';' turned into ','; unchecked, the enum value
        /// for not remembering is stored instead. A schema failure is shown and stops; a
        /// CreateCache failure is thrown into the catch, which only logs it.
        /// </summary>
        private void CacheResources()
        {
            DataSet ds = null;
            DataRow oDrInputMain = null;
            string oError = string.Empty;
            Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);
            NucleusEnumerators.ReturnCode_Nucleus ReturnCode = NucleusEnumerators.ReturnCode_Nucleus.Failed;
            string sResource = string.Empty;

            try
            {
                // Example: "Ann; Bob; " is stored as "Ann, Bob, ", which GetResourcesFromCache
                // turns back into the semicolon form.
                sResource = txtToUser.Text.ToString().Replace(';', ',');
                if (chkRememberRecipients.Checked == true)
                {
                    ds = new DataSet();
                    // GetSchemaCreateCache supplies the DataSet with the INPUT_MAIN table whose
                    // columns are filled below.
                    if (oUtilities.GetSchemaCreateCache(ref ds, ref oError) == NucleusEnumerators.ReturnCode_Nucleus.Failed)
                    {
                        MessageBox.Show(oError, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    oDrInputMain = ds.Tables["INPUT_MAIN"].NewRow();
                    oDrInputMain["PROCESS_ID"] = 1;
                    // Same key pair as GetResourcesFromCache reads, so the saved value is what
                    // Load restores next time.
                    oDrInputMain["CACHE_TYPE"] = 72;
                    oDrInputMain["CACHE_ITEM_TYPE"] = 0;
                    oDrInputMain["CACHE_VALUE"] = sResource;
                    ds.Tables["INPUT_MAIN"].Rows.Add(oDrInputMain);
                    // Rows are accepted before CreateCache runs, so the call receives the row in
                    // unchanged state.
                    ds.AcceptChanges();
                    ReturnCode = oUtilities.CreateCache(ref ds, ref oError);
                    if (ReturnCode == NucleusEnumerators.ReturnCode_Nucleus.Failed)
                    {
                        // Thrown only to reach the logging catch; the user gets no message for
                        // this failure.
                        throw new Exception(oError);
                    }
                }
                else
                {
                    ds = new DataSet();
                    if (oUtilities.GetSchemaCreateCache(ref ds, ref oError) == NucleusEnumerators.ReturnCode_Nucleus.Failed)
                    {
                        MessageBox.Show(oError, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    oDrInputMain = ds.Tables["INPUT_MAIN"].NewRow();
                    oDrInputMain["PROCESS_ID"] = 1;
                    oDrInputMain["CACHE_TYPE"] = 72;
                    oDrInputMain["CACHE_ITEM_TYPE"] = 0;
                    // Stored in place of a recipient list; the same key is written, so the earlier
                    // remembered list is overwritten.
                    oDrInputMain["CACHE_VALUE"] = NucleusEnumerators.Utilities.MessageSetting.Do_Not_Remember_My_Previous_Resource_List; 
                    ds.Tables["INPUT_MAIN"].Rows.Add(oDrInputMain);
                    ds.AcceptChanges();
                    ReturnCode = oUtilities.CreateCache(ref ds, ref oError);
                    if (ReturnCode == NucleusEnumerators.ReturnCode_Nucleus.Failed)
                    {
                        throw new Exception(oError);
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "CacheResources", "FrmNotification", "Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Maintains the per-user template file. With chkRemember checked, rows for other object
        /// types are read back, a new row with the current subject, message and cboObject text is
        /// added, and the file is rewritten; unchecked, the whole file is deleted, which also drops
        /// saved templates of every other object type.
        /// </summary>
        private void SaveToCacheFile()
        {
            DataSet oDsCachedMessage = new DataSet();
            DataRow[] oDrs = null;
            string sLogMessageErr = String.Empty;

            try
            {
                if (chkRemember.Checked)
                {
                    if (File.Exists(sCachedFileName))
                    {
                        // Reading the old file is needed so templates saved for other object types
                        // survive the rewrite below.
                        oDsCachedMessage.ReadXml(sCachedFileName);
                        if (oDsCachedMessage != null && oDsCachedMessage.Tables.Count > 0)
                        {
                            if (oDsCachedMessage.Tables[0].Columns.Contains("OBJECT_TYPE"))
                            {
                                // Keeps rows whose OBJECT_TYPE differs from the current selection,
                                // so the current type's old row is replaced by the new one.
                                oDrs = oDsCachedMessage.Tables[0].Select("OBJECT_TYPE<>'" + cboObject.Text + "'");
                            }
                        }
                    }
                    // With both subject and message empty, the file is left exactly as it was,
                    // including the current type's old row.
                    if (txtSubject.Text.Length > 0 || lambEditor.DocumentText.Length > 0)
                    {
                        DataSet oDsMessages = new DataSet();
                        DataTable oDTable = new DataTable();

                        oDTable.Columns.Add("MAIL_SUBJECT", typeof(string));
                        oDTable.Columns.Add("MAIL_MESSAGE", typeof(string));
                        oDTable.Columns.Add("OBJECT_TYPE", typeof(string));

                        DataRow oDR = oDTable.NewRow();
                        oDR["MAIL_SUBJECT"] = txtSubject.Text;
                        // The message is stored in the form produced by ReplaceTags with true;
                        // Load later passes it through ReplaceTags with false before writing it
                        // for the editor.
                        oDR["MAIL_MESSAGE"] = oTools.ReplaceTags(lambEditor.DocumentText, true, ref sLogMessageErr);
                        oDR["OBJECT_TYPE"] = cboObject.Text;

                        oDTable.Rows.Add(oDR);

                        oDsMessages.Tables.Add(oDTable);
                        if ((oDrs != null) && oDrs.Length > 0)
                        {
                            // The kept rows of other object types are merged in beside the new row
                            // before writing.
                            oDsMessages.Merge(oDrs);
                        }
                        // IgnoreSchema writes data only, so on the next read every column comes
                        // back as a string.
                        oDsMessages.WriteXml(sCachedFileName, XmlWriteMode.IgnoreSchema);
                    }
                }
                else
                {
                        if (File.Exists(sCachedFileName))  File.Delete(sCachedFileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds the recipient list from the database: counts pool entries for Genoid, picks a
        /// query by projectID and Genoid, merges the first non-empty result into
        /// oDsResourcePoolNotifiy, marks those rows "O", adds SUBJECT and MESSGE columns and writes
        /// the display names into txtToUser. Failures are shown and logged.
        /// </summary>
        private void ShowResourcePool()
        {
            DataSet oDsResourcePool = new DataSet();
            // The public set is reset first, so every early return leaves it empty rather than
            // holding the caller's rows.
            oDsResourcePoolNotifiy = new DataSet();
            string[] sSql = null;
            string sLogMessageErr = string.Empty;
            int iRetVal = -1;
            int iNew = 1;
            try
            {
                #region Checking All the Users are Active or NOT
                sSql = new string[2];
                sSql[0] = "*,SELECT COUNT(*) AS COUNT FROM DP_LEVEL_DOC_NOTIFICATION_RESOURCE_POOL WHERE FILTER_PROJECTS=1 AND GENO_KEY =" + Genoid + "";
                sSql[1] = "*,SELECT COUNT(*) AS COUNT FROM DP_LEVEL_DOC_NOTIFICATION_GROUP_POOL WHERE FILTER_PROJECTS=1 AND GENO_KEY =" + Genoid + "";
                iRetVal = oTools.GetData(oTools.Native, sSql, ref oDsResourcePool, ref sLogMessageErr);
                // iNew stays 1 unless both counts come back as zero. Example: counts 0 and 3 give
                // 1; counts 0 and 0 give 0. A failed count query also leaves it at 1.
                if (iRetVal == 1)
                {
                    if (oDsResourcePool != null && oDsResourcePool.Tables.Count > 0 && oDsResourcePool.Tables[0].Rows.Count > 0 && oDsResourcePool.Tables[1].Rows.Count > 0)
                    {
                        if (Convert.ToInt32(oDsResourcePool.Tables[0].Rows[0][0].ToString()) > 0)
                            iNew = 1;
                        else if (Convert.ToInt32(oDsResourcePool.Tables[1].Rows[0][0].ToString()) > 0)
                            iNew = 1;
                        else
                            iNew = 0;
                    }
                }
                #endregion
                // With both ids above zero three queries run; with only the project id, one query
                // of all project resources; with only Genoid, one query of the pool view; with
                // neither, the method returns with nothing loaded.
                if (projectID > 0)
                {
                    if (Genoid > 0)
                    {
                        sSql = new string[3];
                        // With iNew 1 the pool's users and group members are joined to
                        // ORDER_RESOURCES and ORDER_RES_GROUP for this project; with iNew 0 all
                        // users and group members in the pool for this key are taken without the
                        // project join.
                        if (iNew == 1)
                        {
                            sSql[0] = "*, SELECT DISTINCT UM.LOGIN_NAME, UM.USER_NAME "
                                    + " FROM DP_LEVEL_DOC_NOTIFICATION_RESOURCE_POOL DPNR "
                                    + " INNER JOIN ORDER_RESOURCES ORS ON DPNR.LOGIN_NAME = ORS.LOGIN_NAME "
                                    + " INNER JOIN USER_MSTR UM ON ORS.LOGIN_NAME = UM.LOGIN_NAME "
                                    + "WHERE (ORS.ORDER_ID =" + projectID + ") AND (DPNR.GENO_KEY =" + Genoid + ") UNION "
                                    + " SELECT DISTINCT UM.LOGIN_NAME, UM.USER_NAME "
                                    + "FROM DP_LEVEL_DOC_NOTIFICATION_GROUP_POOL DPNR "
                                    + " INNER JOIN USERS_IN_GROUP UIG ON DPNR.GROUP_CODE = UIG.GROUP_CODE "
                                    + " INNER JOIN ORDER_RES_GROUP ORG ON ORG.USER_GROUP_ID = DPNR.GROUP_CODE AND "
                                    + " ORG.LOGIN_NAME=UIG.LOGIN_NAME "
                                    + " INNER JOIN USER_MSTR UM ON UM.LOGIN_NAME=UIG.LOGIN_NAME "
                                    + " WHERE (ORG.ORDER_ID =" + projectID + ") AND (DPNR.GENO_KEY =" + Genoid + ")";
                        }
                        else
                        {
                            sSql[0] = "*, SELECT DISTINCT UM.LOGIN_NAME, UM.USER_NAME "
                                    + " FROM DP_LEVEL_DOC_NOTIFICATION_RESOURCE_POOL DPNR "
                                    + " INNER JOIN USER_MSTR UM "
                                    + " ON DPNR.LOGIN_NAME = UM.LOGIN_NAME "
                                    + "WHERE (DPNR.GENO_KEY =" + Genoid + ") "
                                    + " UNION "
                                    + " SELECT DISTINCT UM.LOGIN_NAME, UM.USER_NAME "
                                    + " FROM DP_LEVEL_DOC_NOTIFICATION_GROUP_POOL DPNR "
                                    + "  INNER JOIN USERS_IN_GROUP UIG ON DPNR.GROUP_CODE = UIG.GROUP_CODE "
                                    + " INNER JOIN USER_MSTR UM ON UM.LOGIN_NAME=UIG.LOGIN_NAME "
                                    + " WHERE  (DPNR.GENO_KEY =" + Genoid + ")";
                        }

                        // Second choice: pool members from the view who are resources of this
                        // project; the third query is every resource of the project and serves as
                        // the last fallback.
                        sSql[1] = "*,SELECT DISTINCT ORDER_RESOURCES.LOGIN_NAME, USER_MSTR.USER_NAME FROM " +
                                  "VIEW_DP_LEVEL_DOC_RESOURCE_POOL INNER JOIN ORDER_RESOURCES ON VIEW_DP_LEVEL_DOC_RESOURCE_POOL.LOGIN_NAME " +
                                  "= ORDER_RESOURCES.LOGIN_NAME INNER JOIN USER_MSTR ON ORDER_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME " +
                                  "WHERE (ORDER_RESOURCES.ORDER_ID =" + projectID + ")AND (VIEW_DP_LEVEL_DOC_RESOURCE_POOL.GENO_KEY =" + Genoid + ")";
                        sSql[2] = "*,SELECT DISTINCT ORDER_RESOURCES.LOGIN_NAME, dbo.USER_MSTR.USER_NAME FROM ORDER_RESOURCES INNER JOIN " +
                                  "   USER_MSTR ON ORDER_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME WHERE (ORDER_RESOURCES.ORDER_ID =" + projectID + ")";
                    }
                    else
                    {
                        sSql = new string[1];
                        sSql[0] = "*, SELECT DISTINCT ORDER_RESOURCES.LOGIN_NAME, dbo.USER_MSTR.USER_NAME FROM ORDER_RESOURCES INNER JOIN " +
                                  "   USER_MSTR ON ORDER_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME WHERE (ORDER_RESOURCES.ORDER_ID =" + projectID + ")";
                    }
                }
                else if (Genoid > 0)
                {
                    sSql = new string[1];
                    sSql[0] = "*, SELECT DISTINCT USER_MSTR.LOGIN_NAME, USER_MSTR.USER_NAME "
                                + " FROM VIEW_DP_LEVEL_DOC_RESOURCE_POOL INNER JOIN USER_MSTR "
                                + " ON VIEW_DP_LEVEL_DOC_RESOURCE_POOL.LOGIN_NAME = USER_MSTR.LOGIN_NAME "
                                + " WHERE VIEW_DP_LEVEL_DOC_RESOURCE_POOL.GENO_KEY =" + Genoid + "";
                }
                else
                    return;
                if (sSql != null)
                {
                    // A return other than 1 is turned into an exception so the message is shown
                    // and logged.
                    iRetVal = oTools.GetData(oTools.Native, sSql, ref oDsResourcePool, ref sLogMessageErr);
                    if (iRetVal != 1)
                        throw new Exception(sLogMessageErr);
                }
                else
                {
                    return;
                }
                // Takes only the first non-empty table in query order. Example: Tables[0] empty
                // and Tables[1] with 4 rows merges those 4 rows and ignores Tables[2].
                if (sSql.Length == 3)
                {
                    if (oDsResourcePool != null && oDsResourcePool.Tables.Count > 2)
                    {
                        if (oDsResourcePool.Tables[0].Rows.Count > 0)
                            oDsResourcePoolNotifiy.Merge(oDsResourcePool.Tables[0]);
                        else if (oDsResourcePool.Tables[1].Rows.Count > 0)
                            oDsResourcePoolNotifiy.Merge(oDsResourcePool.Tables[1]);
                        else if (oDsResourcePool.Tables[2].Rows.Count > 0)
                            oDsResourcePoolNotifiy.Merge(oDsResourcePool.Tables[2]);
                    }
                }
                else
                {
                    // Single Query
                    if (oDsResourcePool != null && oDsResourcePool.Tables.Count > 0)
                    {
                        if (oDsResourcePool.Tables[0].Rows.Count > 0)
                            oDsResourcePoolNotifiy.Merge(oDsResourcePool.Tables[0]);
                    }
                }
                if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0 && oDsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                {
                    // Rows loaded from the pool are marked "O", apart from "A" rows added from
                    // typed text in Get_SendUsers_List and "D" rows filtered out in Load and
                    // btnOK_Click.
                    if (!(oDsResourcePoolNotifiy.Tables[0].Columns.Contains("ROW_STATUS")))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("ROW_STATUS");
                    }
                    foreach (DataRow row in oDsResourcePoolNotifiy.Tables[0].Rows)
                        row["ROW_STATUS"] = "O";

                    oDsResourcePoolNotifiy.AcceptChanges();
                    if (!(oDsResourcePoolNotifiy.Tables[0].Columns.Contains("SUBJECT")))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("SUBJECT");
                    }
                    if (!(oDsResourcePoolNotifiy.Tables[0].Columns.Contains("MESSGE")))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("MESSGE");
                    }

                    oDsResourcePoolNotifiy.AcceptChanges();
                   
                    // Field type 0 puts the display names into txtToUser.
                    FilltoTextBoxes(oDsResourcePoolNotifiy, 0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " Workflow");
                }
                catch
                {
                }
            }
        }

        private void FrmNotifications_Load(object sender, EventArgs e)
        {
           
            int i = 1;
            DataTable odttempfinal = new DataTable();
            DataSet oDsResourcePoolTemp = new DataSet();
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            string sLogMessageErr = string.Empty;
            object ofrmCall = null;
            ofrmCall = this;
            // The autocomplete box receives the form as its parent control before any text or
            // suggestions are set.
            txtToUser.ParentControl = ofrmCall;
            oContextMenu = txtToUser.ContextMenu;
            Utilities.DocumentTools oDocumentTools = null;
            oDocumentTools = new Utilities.DocumentTools(ref  oTools);
            // Loads the active users before the try block; the same set feeds suggestions here and
            // name lookups in Get_SendUsers_List.
            oDocumentTools.LoadActiveUser(ref oDsActiveUsers);
            string sOldMessageinfo = string.Empty;
            string sOldMessage = string.Empty;
            string[] oMail = new string[2];
            DataSet odstemp = new DataSet();
            Nucleus_GateWay.cUtilities oUtilities = new Nucleus_GateWay.cUtilities(ref oTools);

            string logErr = String.Empty;
            try
            {
                // Starts unchecked; GetResourcesFromCache checks it again later when the server
                // holds a remembered list.
                chkRememberRecipients.Checked = false;
                // to show color in row of selected recipients

                txtToUser.ValueMember = "LOGIN_NAME";
                // Suggestions are shown by DISPLAY_NAME, which is also the column
                // Get_SendUsers_List matches typed entries against.
                txtToUser.DisplayMember = "DISPLAY_NAME";
             
                // Document template: a subject and a body of labelled lines with <<...>> tags,
                // which MailMessageInterpreter fills for iDocId. Any result other than Success,
                // Warning included, throws, and the catch below then skips all remaining setup,
                // combos and autocomplete included.
                if (iDocId > 0)
                {
                    sOldMessage = "Document '<<Document Number>>' is send for your perusal.";
                    sOldMessageinfo = " DOCUMENT NUMBER         :     <<Document Number>> \r\n";
                    sOldMessageinfo += "SHEET NUMBER            :     <<Sheet Number>> \r\n";
                    sOldMessageinfo += "DOCUMENT DESCRIPTION    :     <<Document Description>>\r\n";
                    sOldMessageinfo += "PROJECT ID              :     <<Project ID>> \r\n";
                    sOldMessageinfo += "PROJECT DESCRIPTION     :     <<Project Description>> \r\n";
                    sOldMessageinfo += "SEND BY                 :     " + oTools.UserName + " \r\n";
                    oMail = new string[2];
                    oMail[0] = sOldMessage;
                    oMail[1] = oTools.CompileSQL(sOldMessageinfo);
                    string sInterpreter = string.Empty;
                    if (oUtilities.MailMessageInterpreter(ref oMail, 0, iDocId, ref logErr, oTools.ServerID, 0, 0) != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                    {
                        throw new Exception(logErr);
                    }
                    txtSubject.Text = oMail[0];
                    // The editor is loaded from a file: the content folder is emptied and removed,
                    // recreated, the html file is written with the ReplaceTags(false) text, and
                    // the editor URI points at it. The same sequence appears three more times
                    // below, so a path change has to be made in all four.
                    if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                    {
                        DirectoryInfo oDirect = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        foreach (FileInfo oFile in oDirect.GetFiles())
                        {
                            oFile.Delete();
                        }
                        System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                    }
                    if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                    if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                        System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                    System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(oMail[1],false,ref sLogMessageErr));
                    lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                }
                #region Auto complete

                // Suggestions are only attached when at least one active user row exists.
                if (oDsActiveUsers != null && oDsActiveUsers.Tables.Count > 0 && oDsActiveUsers.Tables[0].Rows.Count > 0)
                {
                    txtToUser.SuggestionData = oDsActiveUsers.Tables[0];
                }

                // Semicolon, Return and Tab end an entry; the ";" separator matches the split used
                // in Get_SendUsers_List.
                txtToUser.HookedKeys.Add(Keys.OemSemicolon);               
                txtToUser.HookedKeys.Add(Keys.Return);
                txtToUser.HookedKeys.Add(Keys.Tab);
                txtToUser.HookedKeys.Add(Keys.Return);
                txtToUser.KeySeparator = ";";
                #endregion Auto complete

                if (iModuleId == 26)
                {
                    // Called from Mail
                    this.Text = "Send Mail";
                }
                #region Resource pool Code Region
                // Copies caller-supplied recipients into the fields: a temporary set holds only
                // rows not marked "D" for the name list, while subject and message come from
                // Rows[0] of the unfiltered table.
                if (!bDoNotFillResourcePool)
                {
                    if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0 && oDsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                    {
                        // Clone copies the schema only; its empty table is swapped below for the
                        // filtered copy from the default view.
                        oDsResourcePoolTemp = oDsResourcePoolNotifiy.Clone();
                        // This RowFilter stays on the caller's table's default view after Load.
                        oDsResourcePoolNotifiy.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                        odttempfinal = oDsResourcePoolNotifiy.Tables[0].DefaultView.ToTable();
                        oDsResourcePoolTemp.Tables.Remove(oDsResourcePoolTemp.Tables[0]);
                        oDsResourcePoolTemp.Tables.Add(odttempfinal);
                        oDsResourcePoolTemp.AcceptChanges();
                        // A newly added SUBJECT column holds DBNull, so the subject box is set to
                        // an empty string in that branch.
                        if (!(oDsResourcePoolNotifiy.Tables[0].Columns.Contains("SUBJECT")))
                        {
                            oDsResourcePoolNotifiy.Tables[0].Columns.Add("SUBJECT");
                            txtSubject.Text =oDsResourcePoolNotifiy.Tables[0].Rows[0]["SUBJECT"].ToString();
                        }
                        else
                        {
                            txtSubject.Text = oDsResourcePoolNotifiy.Tables[0].Rows[0]["SUBJECT"].ToString();
                        }
                        // Both branches write the editor file; in the branch that adds MESSGE the
                        // value read is empty, so the editor starts blank.
                        if (!(oDsResourcePoolNotifiy.Tables[0].Columns.Contains("MESSGE")))
                        {
                            oDsResourcePoolNotifiy.Tables[0].Columns.Add("MESSGE");
                            
                            if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            {
                                DirectoryInfo oDirect = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                foreach (FileInfo oFile in oDirect.GetFiles())
                                {
                                    oFile.Delete();
                                }
                                System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            }
                            if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                                System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                            System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(oDsResourcePoolNotifiy.Tables[0].Rows[0]["MESSGE"].ToString(),false,ref sLogMessageErr));
                            lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                        }
                        else
                        {
                            if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            {
                                DirectoryInfo oDirect = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                foreach (FileInfo oFile in oDirect.GetFiles())
                                {
                                    oFile.Delete();
                                }
                                System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            }
                            if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                                System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                            System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(oDsResourcePoolNotifiy.Tables[0].Rows[0]["MESSGE"].ToString(), false, ref sLogMessageErr));
                            lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                        }

                        // fill textbox with logins names
                        oDsResourcePoolNotifiy.AcceptChanges();
                        // Only rows kept by the "D" filter reach the recipient box.
                        FilltoTextBoxes(oDsResourcePoolTemp, 0);
                    }
                }
                #endregion Fill ResourcePool in TextBox
                // A count below 1 from either fill shows the returned message, and Load continues
                // without binding the combos.
                if (iObjectType > -1)
                {
                    // if the module is WBS the Object Dropdown will specific to WBS Properties.
                    i = oWorkFlow.FillObjectCmbBoxForMailConfig(iObjectType, ref oDsObject, ref oDsProperties,ref sLogMessageErr);
                }
                else
                {
                    //Other wise it is general for all modules
                    i = oWorkFlow.FillObjectCmbBoxForMailConfig(ref oDsObject, ref oDsProperties,ref sLogMessageErr);
                }
                if (i < 1)
                {
                    MessageBox.Show(sLogMessageErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (oDsObject != null && oDsObject.Tables.Count > 0 && oDsObject.Tables[0].Rows.Count > 0)
                    {
                        // Display and value are both OBJECT_NAME, so cboObject.Text is the key
                        // used for the template file and for FilterCombo.
                        cboObject.DataSource = oDsObject.Tables[0].DefaultView;
                        cboObject.DisplayMember = "OBJECT_NAME";
                        cboObject.ValueMember = "OBJECT_NAME";
                    }
                    // Properties start bound to Tables[1]; FilterCombo later narrows that table by
                    // object, and its placeholder branch binds Tables[0] instead.
                    if (oDsProperties != null && oDsProperties.Tables.Count > 0 && oDsProperties.Tables[1].Rows.Count > 0)
                    {
                        cboProperties.DataSource = oDsProperties.Tables[1].DefaultView;
                        cboProperties.DisplayMember = "FIELD_DESCR";
                        cboProperties.ValueMember = "FIELD_DESCR";
                    }
                }
                #region Fron Cache file
                // Runs after the resource pool fill, so a saved template for the object shown
                // first in cboObject replaces the subject and message set above and checks
                // chkRemember.
                DataRow[] oDrFilter = null;
                if (System.IO.File.Exists(sCachedFileName))
                {
                    oDsCacheMessage.ReadXml(sCachedFileName);
                    if (oDsCacheMessage.Tables.Count > 0 && oDsCacheMessage.Tables[0].Rows.Count > 0)
                    {
                        if (oDsCacheMessage.Tables[0].Columns.Contains("OBJECT_TYPE"))
                        {
                            oDrFilter = oDsCacheMessage.Tables[0].Select("OBJECT_TYPE='" + cboObject.Text + "'");
                            if (oDrFilter != null && oDrFilter.Length > 0)
                            {
                                txtSubject.Text = oDrFilter[0]["MAIL_SUBJECT"].ToString();

                                if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                {
                                    DirectoryInfo oDirect = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                    foreach (FileInfo oFile in oDirect.GetFiles())
                                    {
                                        oFile.Delete();
                                    }
                                    System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                }
                                if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                    System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                                    System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                                System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(oDrFilter[0]["MAIL_MESSAGE"].ToString(),false,ref sLogMessageErr));
                                lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                                chkRemember.Checked = true;
                            }
                        }
                    }
                }
                #endregion
                // Runs last among the fill steps, so a remembered recipient list replaces names
                // filled from the resource pool.
                GetResourcesFromCache();

                // Shows the gray placeholder when no recipients have been filled in by now.
                RunningTextToUsers();
                Shared.CWEIManager oWEI = null;
                object oWEIForm;
                String sError;
                oWEI = new Shared.CWEIManager(ref oTools);
                oWEIForm = this;
                sError = String.Empty;

                // Hands this form and the executing module's name to CWEIManager after all fields
                // are set up.
                oWEI.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oWEIForm, ref sError);


            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Lines up "label:value" lines into columns and joins them with "\n". The label width is
        /// the longest text before the last separator in any line; each label is uppercased and
        /// padded to it, the separator padded to 5 and the value to 15. Lines without the separator
        /// are kept as they are if non-empty; empty ones are dropped. An empty list makes Max
        /// throw, which the empty catch turns into an empty result.
        /// </summary>
        public string AlignText(List<string> sMessage,string sSeperator =":")
        {
            string sResult = string.Empty;
            string sData=string.Empty;
            string[] arrMessage;
            int iMaxLength = 0;
            string sTemp = string.Empty;
            try
            {
                // Example: "Doc No: 12" and "Project Description: X" give widths 6 and 19, so
                // every label is padded to 19. With "Time: 10:30" the last separator counts,
                // giving a width of 8.
                iMaxLength = sMessage.Max(s => s.Substring(0, s.Contains(sSeperator) ? s.LastIndexOf(sSeperator) : 0).Length);
                for (int i = 0; i < sMessage.Count; i++)
                {
                    if (sMessage[i].Contains(sSeperator))
                    {
                        // Split uses each character of the separator, so a multi-character
                        // separator splits on any of its characters.
                        arrMessage = sMessage[i].Split(sSeperator.ToCharArray());
                        if (arrMessage != null && arrMessage.Length == 2)
                        {
                            sData = "{0,-" + iMaxLength + "} {1,-5} {2,-15}";
                            sResult = sResult.Length == 0 ? string.Format(sData, arrMessage[0].ToUpper().Trim(), sSeperator, arrMessage[1].Trim()) : sResult + "\n" + string.Format(sData, arrMessage[0].ToUpper().Trim(), sSeperator, arrMessage[1].Trim());
                        }
                        else if (arrMessage != null && arrMessage.Length>2)
                        {
                             sTemp = string.Empty; 
                             // Pieces after the first are joined again with ":", so "Time: 10:30"
                             // keeps its value as "10:30".
                             for (int j = 0; j < arrMessage.Length-1; j++)
                            {
                                if (sTemp.Length == 0)
                                    sTemp = arrMessage[j + 1];
                                else
                                    sTemp = sTemp + ":" + arrMessage[j + 1];
                            }
                             sData = "{0,-" + iMaxLength + "} {1,-5} {2,-15}";
                             sResult = sResult.Length == 0 ? string.Format(sData, arrMessage[0].ToUpper().Trim(), sSeperator, sTemp.Trim()) : sResult + "\n" + string.Format(sData, arrMessage[0].ToUpper().Trim(), sSeperator, sTemp.Trim());
                        }
                        else if ( arrMessage != null)
                            sResult = sResult.Length == 0 ? sMessage[i] : sResult + "\n" + sMessage[i];
                            
                    }
                    else if (sMessage[i].Length > 0)
                        sResult = sResult.Length == 0 ? sMessage[i] : sResult + "\n" + sMessage[i];
                }
            }
            catch
            {
            }
            finally
            {
                arrMessage = null;
            }
           return sResult;
        }
      
        private void txtSubject_Click(object sender, EventArgs e)
        {
            try
            {
                // Makes the subject the target for the next property insert.
                oTextBox1 = txtSubject;
            }
            catch (System.Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        private void txtMessage_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// function to filter the combo box based on the object selected
        /// </summary>
        private void FilterCombo(String sObject)
        {
            DataSet oDsProperty = new DataSet();
            string sFilter = string.Empty;
            try
            {
                // Matching properties are sorted by object name in ascending order.
                sFilter = "OBJECT_NAME ASC";

                // The placeholder entry shows the full property list from Tables[0] instead of a
                // filtered one.
                if (sObject == "<< Select from List >>")
                {
                    cboProperties.DataSource = oDsProperties.Tables[0].DefaultView;
                    cboProperties.DisplayMember = "FIELD_DESCR";
                    cboProperties.ValueMember = "FIELD_DESCR";

                }
                else
                {
                    // Rows whose OBJECT_NAME is '1' are included along with the selected object's
                    // rows.
                    DataRow[] oDr = oDsProperties.Tables[1].Select("OBJECT_NAME='1' or OBJECT_NAME='" + sObject + "'", sFilter);
                    if (oDr != null && oDr.Length > 0)
                    {
                        oDsProperty.Merge(oDr);
                    }
                    // Unbinding first clears the old list; when no rows match, the combo is left
                    // empty and unbound.
                    cboProperties.DataSource = null;
                    if (oDr.Length > 0)
                    {
                        cboProperties.DataSource = oDsProperty.Tables[0].DefaultView;
                        cboProperties.DisplayMember = "FIELD_DESCR";
                        cboProperties.ValueMember = "FIELD_DESCR";
                    }

                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        private void cboObject_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string sObject = string.Empty;
           
                // Only user-committed changes refilter the properties; the data binding in Load
                // does not raise this event.
                sObject = cboObject.Text;
                FilterCombo(sObject);
           
        }
        /// <summary>
        /// Button to insert the additional properties to the subject or message body
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {

            try
            {
                string sMergeString = string.Empty;
                string sCachedFileName = string.Empty;

                if (cboProperties.Text != "<< Select from List >>")
                {
                    // The detached "txtMessage" box means the editor was clicked last; the tag is
                    // then written with escaped brackets and placed at the editor caret, while the
                    // subject gets plain brackets at its selection start.
                    if (oTextBox1 != null && oTextBox1.Name == "txtMessage")
                    {
                        
                        sMergeString = "&lt&lt" + cboProperties.Text + "&gt&gt";
                        if (oTextBox1 != null)
                        {
                            // An insert that would pass MaxLength is dropped without a message.
                            // For the detached copy the default is 32767; with 32760 characters of
                            // editor text, inserting "&lt&ltX&gt&gt" (13 characters) gives 32773
                            // and is dropped.
                            if (oTextBox1.Text.Length + sMergeString.Length > oTextBox1.MaxLength)
                                return;
                            lambEditor.InsertTextAtPosition(sMergeString);
                        }
                        else
                        {
                            MessageBox.Show(MsgManager.GetMessage("M_2843"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // Example: property "Project ID" inserts "<<Project ID>>" into the
                        // subject.
                        sMergeString = "<<" + cboProperties.Text + ">>";
                        if (oTextBox1 != null)
                        {
                            if (oTextBox1.Text.Length + sMergeString.Length > oTextBox1.MaxLength)
                                return;
                            // The whole text is reassigned with the tag inserted at the current
                            // selection start.
                            oTextBox1.Text = oTextBox1.Text.Insert(oTextBox1.SelectionStart, sMergeString);
                        }
                        else
                        {
                            // Shown when neither the subject nor the editor has been clicked yet,
                            // so there is no target.
                            MessageBox.Show(MsgManager.GetMessage("M_2843"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        private void lblproperties_Click(object sender, EventArgs e)
        {

        }
        private void cboProperties_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }
        private void cboObject_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }

        private void lblObject_Click(object sender, EventArgs e)
        {

        }

        private void chkRemember_CheckedChanged(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// Runs only when OK was never pressed. If recipients exist, the user is asked, with No as
        /// the default, whether to keep changes: Yes writes the current subject and message on
        /// every row, and No with iCallForSendNotificationforCC equal to 1 empties the rows.
        /// Closing is not cancelled in any case.
        /// </summary>
        private void FrmNotifications_FormClosing(object sender, FormClosingEventArgs e)
        {
            string sLogMessageErr = string.Empty;;
            try
            {
                if (!bConfirmation)
                {

                    if (ODsResourcePoolCopy != null && ODsResourcePoolCopy.Tables.Count > 0)
                    {
                        oDsResourcePoolNotifiy = ODsResourcePoolCopy.Copy();
                        oDsResourcePoolNotifiy.AcceptChanges();
                    }
                    if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0 && oDsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                    {
                        // Button2 makes No the default answer, so pressing Enter discards the
                        // edits.
                        if (MessageBox.Show(oTools.GetMessage((MsgManager.GetMessage("M_803")), 702000, true), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                        {
                            if (!(oDsResourcePoolNotifiy.Tables[0].Columns.Contains("SUBJECT")))
                            {
                                oDsResourcePoolNotifiy.Tables[0].Columns.Add("SUBJECT");
                            }
                            if (!(oDsResourcePoolNotifiy.Tables[0].Columns.Contains("MESSGE")))
                            {
                                oDsResourcePoolNotifiy.Tables[0].Columns.Add("MESSGE");
                            }
                            try
                            {
                                foreach (DataRow row in oDsResourcePoolNotifiy.Tables[0].Rows)
                                    row["SUBJECT"] = this.txtSubject.Text.ToString();
                                // Unlike btnOK_Click, the editor text goes to ReplaceTags without
                                // turning CRLF into LF, and every row is written, including rows
                                // marked "D".
                                foreach (DataRow row in oDsResourcePoolNotifiy.Tables[0].Rows)
                                    row["MESSGE"] = oTools.ReplaceTags(lambEditor.DocumentText.ToString(), true, ref sLogMessageErr);
                                oDsResourcePoolNotifiy.AcceptChanges();
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            if (iCallForSendNotificationforCC == 1)
                            {
                                if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0)
                                    oDsResourcePoolNotifiy.Tables[0].Rows.Clear();
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "Notification formclosing", this.Name, "Workflows");
                }
                catch
                {

                }
            }
            finally
            {
            }
            
        }

        /// <summary>
        /// Turns the typed list into rows of ODsResourcePoolCopy and reports whether every entry
        /// was accounted for. Each trimmed entry is matched by DISPLAY_NAME among active users
        /// whose USER_NAME is not '1'; a new login adds an "A" row, a login already present counts
        /// as a duplicate. The result is true when rows plus duplicates equal the number of
        /// entries; srErr is set only when an exception occurs.
        /// </summary>
        private bool Get_SendUsers_List(string sTextBox,ref string sLoginNames,ref string srErr)
        {
            string strToUsers = sTextBox;
            ArrayList alRecipients = new ArrayList();
            string sLoginName = string.Empty;
            string sError = string.Empty;
            string sMobile = String.Empty;
            string sUserName = string.Empty;
            DataRow[] oDr = null;
            Boolean oValid = false;

            string[] alRecipientsList;
            int duplicated = 0;
            // RemoveEmptyEntries drops empty pieces, so "Ann;;Bob" gives two entries; text with no
            // entries returns false.
            alRecipientsList = strToUsers.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (ODsResourcePoolCopy == null || ODsResourcePoolCopy.Tables.Count == 0)
                {
                    // The working table is created with only these three columns; btnOK_Click adds
                    // SUBJECT and MESSGE later.
                    ODsResourcePoolCopy = new DataSet();
                    ODsResourcePoolCopy.Tables.Add();
                    ODsResourcePoolCopy.Tables[0].Columns.Add("ROW_STATUS", typeof(string));
                    ODsResourcePoolCopy.Tables[0].Columns.Add("LOGIN_NAME", typeof(string));
                    ODsResourcePoolCopy.Tables[0].Columns.Add("USER_NAME", typeof(string));
                }
                if (alRecipientsList.Length > 0)
                {
                    DataRow[] orow = null;
                    DataRow oDr1;
                    for (int i = 0; i < alRecipientsList.Length; i++)
                    {
                        orow = null;
                        // Each name goes through CompileSQL before it is placed in the Select
                        // filter.
                        oDr = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME ='" + oTools.CompileSQL(alRecipientsList[i].Trim().ToString()) + "' AND USER_NAME <>'1'");
                        if (oDr.Length > 0)
                        {
                            orow = ODsResourcePoolCopy.Tables[0].Select("LOGIN_NAME='" + oTools.CompileSQL(oDr[0]["LOGIN_NAME"].ToString()) + "'");
                        }
                        if (orow == null || orow.Length == 0)
                        {
                            if (oDr.Length > 0)
                            {
                                oDr1 = ODsResourcePoolCopy.Tables[0].NewRow();
                                oDr1["ROW_STATUS"] = "A";
                                oDr1["LOGIN_NAME"] = oDr[0]["LOGIN_NAME"];
                                oDr1["USER_NAME"] = oDr[0]["USER_NAME"];
                                ODsResourcePoolCopy.Tables[0].Rows.Add(oDr1);
                            }
                        }
                        else
                        {
                            duplicated++;
                        }
                    }
                    // Rows already in the table from an earlier call count too. Example: "Ann;
                    // Bob; Ann" adds Ann and Bob and counts one duplicate, so 2 + 1 = 3 entries
                    // and the list is valid.
                    if (ODsResourcePoolCopy.Tables[0].Rows.Count + duplicated == alRecipientsList.Length)
                    {
                        oValid = true;
                    }
                }
            }

            catch (Exception ex)
            {
                srErr = ex.Message;
                oValid = false;
            }
            return oValid;
        }
        
        /// <summary>
        /// Fill the Resource pool to the specified textbox
        /// </summary>
        /// <param name="oDsMail">DataSet with users login names</param>
        /// <param name="iFieldType">The textbox to fill</param>
        private void FilltoTextBoxes(DataSet oDsMail, int iFieldType)
        {
            // Writes the display names of the given rows into the recipient box. Active users are
            // loaded again on each call; every LOGIN_NAME found among them is written as "Name; ",
            // so the text ends with "; ", and logins with no active user are skipped without a
            // message.
            Utilities.DocumentTools oDocumentTools = null;
            StringBuilder oSbToUser = new StringBuilder();
            String sUserName = String.Empty;
            String sLoginName = String.Empty;
            DataSet oDsUsers = new DataSet();
            DataRow[] oDr = null;
            try
            {
                oDocumentTools = new Utilities.DocumentTools(ref  oTools);
                oDocumentTools.LoadActiveUser(ref oDsUsers);
                foreach (DataRow oDRow in oDsMail.Tables[0].Rows)
                {
                    sLoginName = oDRow["LOGIN_NAME"].ToString();
                    oDr = oDsUsers.Tables[0].Select("LOGIN_NAME='" + sLoginName + "'");
                    if (oDr.Length > 0)
                    {
                        sUserName = oDr[0]["DISPLAY_NAME"].ToString();
                        oSbToUser.Append(sUserName + "; ");
                    }
                }

                // Only field type 0 is handled; any other value builds the names and discards
                // them.
                if (iFieldType == 0)
                {
                    this.txtToUser.Text = oSbToUser.ToString();
                }
            }
            catch (Exception Ex)
            {
                // Errors here are shown but not logged.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #region UI Event Methods

     
        private void txtToUser_Click(object sender, EventArgs e)
        {
            try
            {
                String sTextValue = ((RichTextBox)sender).Text;
                // The Tag holds the placeholder caption; when the text still equals it, the box is
                // cleared and normal black text is restored before the user types.
                if (sTextValue == txtToUser.Tag.ToString())
                {
                    txtToUser.Text = string.Empty;
                    txtToUser.Tag = null;
                    txtToUser.Font = new Font("Tahoma", 8, FontStyle.Regular);
                    txtToUser.ForeColor = System.Drawing.Color.Black;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "txtToUser_Click ", this.Name, "Document");
                }
                catch
                {
                }
            }

        }

        private void txtToUser_Enter(object sender, EventArgs e)
        {
            try
            {
                // Only an empty box gets the placeholder on entry; existing names are left
                // untouched.
                if (txtToUser.Text.Equals(string.Empty))
                    RunningTextToUsers();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "txtToUser_Enter", this.Name, "Document");
                }
                catch
                {
                }
            }
            finally
            {

            }
        }

        private void txtToUser_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                String sTextValue = ((RichTextBox)sender).Text;
                // Same clearing as on click, so the first keystroke replaces the placeholder
                // instead of appending to it.
                if (txtToUser.Tag != null)
                {
                    if (sTextValue == txtToUser.Tag.ToString())
                    {
                        txtToUser.Text = string.Empty;
                        txtToUser.Tag = null;
                        txtToUser.Font = new Font("Tahoma", 8, FontStyle.Regular);
                        txtToUser.ForeColor = System.Drawing.Color.Black;
                    }
                }

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "txtToUser_KeyPress ", this.Name, " Document");
                }
                catch
                {
                }
            }
        }

        private void txtToUser_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Leaving the box empty puts back the gray italic placeholder and stores the same
                // caption in Tag, which lets Click and KeyPress recognise it.
                if (txtToUser.Text.ToString().Length == 0)
                {
                    txtToUser.Font = new Font("Tahama", 8, FontStyle.Italic);
                    txtToUser.ForeColor = Color.Gray;
                    txtToUser.Text = MsgManager.GetCaptions("M_8547");
                    txtToUser.Tag = (object)MsgManager.GetCaptions("M_8547");
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "txtToUser_Validating", this.Name, "Document");
                }
                catch
                {
                }

            }
        }

        private void RunningTextToUsers()
        {
            try
            {
                // The placeholder is only shown when the box is enabled and empty.
                if (txtToUser.Enabled == true)
                {
                    if (!(txtToUser.Text.ToString().Length > 0))
                    {
                        
                        txtToUser.Font = new Font("Tahama", 8, FontStyle.Italic);
                        txtToUser.ForeColor = Color.Gray;
                        txtToUser.Text = MsgManager.GetCaptions("M_8547");
                        txtToUser.Tag = MsgManager.GetCaptions("M_8547");
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.Message.ToString(), ex.Message.ToString(), "RunningTextToUsers", this.Name, "Document");
                }
                catch
                {
                }
            }
        }
        #endregion
        private void lambEditor_Click(object sender, EventArgs e)
        {
            try
            {

                // A new detached box named "txtMessage" is made on each click so btnInsert sends
                // the next tag to the editor; its Text is a copy of the editor content used only
                // for the length check there.
                oTextBox1 = new TextBox();
                oTextBox1.Name = "txtMessage";
                
                oTextBox1.Text = lambEditor.DocumentText.ToString();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    this.oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " WBS");
                }
                catch
                {
                }
            }
        }

            private void lambEditor_Validated(object sender, EventArgs e)
        {
            try
            {

                // Same as the click handler, so leaving the editor with the keyboard also makes it
                // the insert target with a fresh copy of its text.
                oTextBox1 = new TextBox();
                oTextBox1.Name = "txtMessage";
               // Set the content to the textbox control
                oTextBox1.Text = lambEditor.DocumentText.ToString();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    this.oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, " WBS");
                }
                catch
                {
                }
            }
        }

        #endregion EVENTS
    }
}
