/*
 * Runs a dialog that collects notification recipients, a subject and an HTML message body, and
 * hands them back through the public data set oDsResourcePoolNotifiy. On load the form reads the
 * active user list and may build a table of documents from iDocId, which it writes to a temporary
 * HTML file shown in the editor. Unless bDoNotFillResourcePool is set, it also pre-fills the To
 * box, subject and message from rows already placed in oDsResourcePoolNotifiy. The To box holds
 * display names separated by semicolons, and Get_SendUsers_List maps them back to login names in
 * ODsResourcePoolCopy when Send is pressed. btnOK_Click then validates the fields, runs the
 * message interpreter, writes subject and message onto the recipient rows and closes with
 * DialogResult.OK, while placeholder text in the To box is tracked through its Tag.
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
using Nucleus_GateWay;

namespace Workflow
{
    public partial class FrmNotificationMultiple : Form
    {
        #region Variables
        private Tools oTools;
        private TextBox oTextBox1;
        private DataSet oDsUsers = new DataSet();
        private int iMailId = -1;
        private bool blEditMode = false;
        private string Genoid = string.Empty;
        private string projectID = string.Empty;
        /// <summary>
        /// Recipient rows going into and out of the dialog: a caller may fill it before Load to
        /// pre-populate the form, ShowResourcePool fills it from the database, and btnOK_Click
        /// replaces it with the resolved To list plus SUBJECT and MESSGE columns.
        /// </summary>
        public DataSet oDsResourcePoolNotifiy = new DataSet();
        /// <summary>
        /// Working table of recipients resolved from the To box, with columns ROW_STATUS,
        /// LOGIN_NAME and USER_NAME; btnOK_Click removes its table after a failed check so the next
        /// send rebuilds it from scratch.
        /// </summary>
        private DataSet ODsResourcePoolCopy = new DataSet();
        private DataSet oDsObject = new DataSet();
        private DataSet oDsProperties = new DataSet();
        private DataSet oDsCacheMessage = new DataSet();
        /// <summary>
        /// Points to NotificationMailing.xml in a Cache folder under the per-user application data
        /// path.
        /// </summary>
        private string sCachedFileName = System.Windows.Forms.Application.LocalUserAppDataPath + "\\Cache\\" + "NotificationMailing.xml";
        private bool bConfirmation = false;
        private int iModuleId = -1;
        private int iObjectType = -1;
        DataSet oDsMail = new DataSet();

        public int iCallForSendNotificationforCC = -1;

        private ContextMenu oContextMenu = new ContextMenu();

        /// <summary>
        /// Filled in Load and read by Get_SendUsers_List to turn display names into login names; it
        /// stays null until Load has run.
        /// </summary>
        DataSet oDsActiveUsers = null;

        private DataSet oDsActiveGroupUsers = new DataSet();
        /// <summary>
        /// When true, Load skips pre-filling subject, message and To box from
        /// oDsResourcePoolNotifiy.
        /// </summary>
        public bool bDoNotFillResourcePool = false;
        /// <summary>
        /// Holds a comma-separated list of numeric document ids; each piece goes through int.Parse
        /// in Load, so any non-numeric piece aborts the rest of Load.
        /// </summary>
        public string iDocId=string.Empty;
        #endregion

        #region Constructors
        public FrmNotificationMultiple()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the caller's Tools reference plus the project id and key used by
        /// ShowResourcePool's queries, and stores the object enum as an int for
        /// FillObjectCmbBoxForMailConfig and MailMessageInterpreter.
        /// </summary>
        public FrmNotificationMultiple(ref Tools roTools, string projectid, string GenoKey,Shared.NucleusEnumerators.Nucleus_Objects eObject)
        {
            InitializeComponent();
            oTools = roTools;
            this.Genoid = GenoKey;
            this.projectID = projectid;
            iObjectType = (int)eObject;
        }


        #endregion
      /// <summary>
      /// Subject and message shared between Load, which seeds them for document notifications, and
      /// btnOK_Click, which overwrites them with the edited values before writing them to the
      /// recipient rows.
      /// </summary>
      string sMessage = string.Empty;
      string sSub = string.Empty;
       
        #region Fill ResourcePool
        /// <summary>
        /// Loads the default recipients for the stored project and key into oDsResourcePoolNotifiy
        /// and shows them in the To box. It returns quietly when neither a project nor a key is
        /// set, and shows and logs any query failure.
        /// </summary>
        private void ShowResourcePool()
        {
            DataSet objDataset = new DataSet();
            oDsResourcePoolNotifiy = new DataSet();
            string[] sQuery = null;
            string srErr = string.Empty;
            int iRetVal = -1;
            int iDefaultVal = 1;


            try
            {
                // Both values go through CompileSQL before being embedded in the quoted N''
                // literals of every query below.
                string sGenoKey = oTools.CompileSQL(this.Genoid);
                string sProjectId = oTools.CompileSQL(this.projectID);
                sQuery = new string[2];
                // The first round only counts project-filtered entries in the user pool and the
                // group pool, to decide whether the notification pool should be narrowed to
                // project members.
                sQuery[0] = "*,SELECT COUNT(*) AS COUNT FROM DP_LEVEL_DOC_NOTIFICATION_RESOURCE_POOL WHERE FILTER_PROJECTS=1 AND GENO_KEY  in ( N'" + sGenoKey + "')";
                sQuery[1] = "*,SELECT COUNT(*) AS COUNT FROM DP_LEVEL_DOC_NOTIFICATION_GROUP_POOL WHERE FILTER_PROJECTS=1 AND GENO_KEY in ( N'" + sGenoKey + "')";




                iRetVal = oTools.GetData(oTools.Native, sQuery, ref  objDataset, ref srErr);

                // If the count query fails or returns no rows, iDefaultVal keeps its starting
                // value of 1, so the project-filtered form is used.
                if (iRetVal == (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                {
                    if (objDataset != null && objDataset.Tables.Count > 0 && objDataset.Tables[0].Rows.Count > 0 && objDataset.Tables[1].Rows.Count > 0)
                    {
                        // Either count above zero selects 1; only when both are zero is the
                        // unfiltered pool query chosen. Example: counts 0 and 3 give 1, counts 0
                        // and 0 give 0.
                        if (Convert.ToInt32(objDataset.Tables[0].Rows[0][0].ToString()) > 0)
                            iDefaultVal = 1;
                        else if (Convert.ToInt32(objDataset.Tables[1].Rows[0][0].ToString()) > 0)
                            iDefaultVal = 1;
                        else
                            iDefaultVal = 0;
                    }
                }

                // Which queries run depends on which of project and key are set: both gives three
                // candidate lists, only one gives a single list.
                if (projectID.Length > 0)
                {

                    if (Genoid.Length > 0)
                    {
                        // With both a project and a key, three candidate lists are fetched: the
                        // notification pool, the key's resource pool view narrowed to project
                        // members, and all resources of the project.
                        sQuery = new string[3];


                        if (iDefaultVal == 1)
                        {
                            // Union of users named directly in the pool and users reached through
                            // their groups, each kept only if they are resources on the project.
                            sQuery[0] = "*, SELECT DISTINCT UM.LOGIN_NAME, UM.USER_NAME " +
               " FROM DP_LEVEL_DOC_NOTIFICATION_RESOURCE_POOL DPNR " +
               " INNER JOIN ORDER_RESOURCES ORS ON DPNR.LOGIN_NAME = ORS.LOGIN_NAME " +
               " INNER JOIN USER_MSTR UM ON ORS.LOGIN_NAME = UM.LOGIN_NAME" +
               " WHERE (ORS.ORDER_ID in ( N'" + sProjectId + "')) AND (DPNR.GENO_KEY in ( N'" + sGenoKey + "'))" +
  " UNION " +
  " SELECT DISTINCT UM.LOGIN_NAME, UM.USER_NAME" +
               " FROM DP_LEVEL_DOC_NOTIFICATION_GROUP_POOL DPNR " +
               " INNER JOIN USERS_IN_GROUP UIG ON DPNR.GROUP_CODE = UIG.GROUP_CODE " +
               " INNER JOIN ORDER_RESOURCES ORS ON ORS.LOGIN_NAME = UIG.LOGIN_NAME " +
               " INNER JOIN USER_MSTR UM ON UM.LOGIN_NAME=ORS.LOGIN_NAME " +
               " WHERE (ORS.ORDER_ID in ( N'" + sProjectId + "')) AND (DPNR.GENO_KEY in ( N'" + sGenoKey + "'))";
                        }
                        else
                        {
                            // Same union without the ORDER_RESOURCES join, so pool members are
                            // taken whether or not they belong to the project.
                            sQuery[0] = "*, SELECT DISTINCT UM.LOGIN_NAME, UM.USER_NAME " +
             " FROM DP_LEVEL_DOC_NOTIFICATION_RESOURCE_POOL DPNR " +
             " INNER JOIN USER_MSTR UM " +
             " ON DPNR.LOGIN_NAME = UM.LOGIN_NAME" +
             " WHERE (DPNR.GENO_KEY in ( N'" + sGenoKey + "')) UNION " +
" SELECT DISTINCT UM.LOGIN_NAME, UM.USER_NAME " +
             " FROM DP_LEVEL_DOC_NOTIFICATION_GROUP_POOL DPNR " +
             "  INNER JOIN USERS_IN_GROUP UIG ON DPNR.GROUP_CODE = UIG.GROUP_CODE " +
             " INNER JOIN USER_MSTR UM ON UM.LOGIN_NAME=UIG.LOGIN_NAME " +
             " WHERE  (DPNR.GENO_KEY in ( N'" + sGenoKey + "'))";
                        }
                        sQuery[1] = "*,SELECT DISTINCT ORDER_RESOURCES.LOGIN_NAME, USER_MSTR.USER_NAME FROM VIEW_DP_LEVEL_DOC_RESOURCE_POOL " +
                       "INNER JOIN ORDER_RESOURCES ON VIEW_DP_LEVEL_DOC_RESOURCE_POOL.LOGIN_NAME = ORDER_RESOURCES.LOGIN_NAME " +
                       "INNER JOIN USER_MSTR ON ORDER_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME " +
                       "WHERE (ORDER_RESOURCES.ORDER_ID in ( N'" + sProjectId + "')) AND (VIEW_DP_LEVEL_DOC_RESOURCE_POOL.GENO_KEY in ( N'" + sGenoKey + "'))";
                        // Last fallback: every resource assigned to the project.
                        sQuery[2] = "*,SELECT DISTINCT ORDER_RESOURCES.LOGIN_NAME, dbo.USER_MSTR.USER_NAME FROM ORDER_RESOURCES " +
            "INNER JOIN    USER_MSTR ON ORDER_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME WHERE (ORDER_RESOURCES.ORDER_ID in ( N'" + sProjectId + "'))";


                    }
                    else
                    {
                        // Project without key: only the project's own resources.
                        sQuery = new string[1];
                        sQuery[0] = "*, SELECT DISTINCT ORDER_RESOURCES.LOGIN_NAME, dbo.USER_MSTR.USER_NAME FROM ORDER_RESOURCES INNER JOIN    " +
                            "USER_MSTR ON ORDER_RESOURCES.LOGIN_NAME = USER_MSTR.LOGIN_NAME WHERE (ORDER_RESOURCES.ORDER_ID in ( N'" + sProjectId + "'))";
                    }


                }
                else if (Genoid.Length > 0)
                {
                    // Key without project: the resource pool view for the key, not narrowed to any
                    // project.
                    sQuery = new string[1];
                    sQuery[0] = "*, SELECT DISTINCT USER_MSTR.LOGIN_NAME, USER_MSTR.USER_NAME " +
" FROM VIEW_DP_LEVEL_DOC_RESOURCE_POOL INNER JOIN USER_MSTR " +
" ON VIEW_DP_LEVEL_DOC_RESOURCE_POOL.LOGIN_NAME = USER_MSTR.LOGIN_NAME " +
" WHERE VIEW_DP_LEVEL_DOC_RESOURCE_POOL.GENO_KEY in ( N'" + sGenoKey + "')";

                }
                else
                    return;

                if (sQuery != null && sQuery.Length != 0)
                {
                    iRetVal = this.oTools.GetData(oTools.Native, sQuery, ref objDataset, ref srErr);

                    // A failed fetch is raised as an exception so the catch below shows srErr and
                    // logs it.
                    if (!(iRetVal == (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Success))
                        throw new Exception(srErr);
                }
                else
                {
                    return;
                }
                // With three queries the tables act as a fallback chain: the first non-empty one
                // in order 0, 1, 2 is merged and the rest are ignored. Example: pool empty, view
                // with 4 rows, project with 20 rows gives those 4 rows as recipients.
                if (sQuery.Length == 3)
                {
                    if (objDataset != null && objDataset.Tables.Count > 2)
                    {
                        if (objDataset.Tables[0].Rows.Count > 0)
                            oDsResourcePoolNotifiy.Merge(objDataset.Tables[0]);
                        else if (objDataset.Tables[1].Rows.Count > 0)
                            oDsResourcePoolNotifiy.Merge(objDataset.Tables[1]);
                        else if (objDataset.Tables[2].Rows.Count > 0)
                            oDsResourcePoolNotifiy.Merge(objDataset.Tables[2]);
                    }
                }
                else
                {
                    if (objDataset != null && objDataset.Tables.Count > 0)
                    {
                        if (objDataset.Tables[0].Rows.Count > 0)
                            oDsResourcePoolNotifiy.Merge(objDataset.Tables[0]);
                    }
                }
                if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0 && oDsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                {
                    // ROW_STATUS 'O' marks rows that came from the database; rows typed into the
                    // To box get 'A', and Load's filter drops rows marked 'D'.
                    if (!oDsResourcePoolNotifiy.Tables[0].Columns.Contains("ROW_STATUS"))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("ROW_STATUS");                                            
                    }

                    foreach (DataRow dr in oDsResourcePoolNotifiy.Tables[0].Rows)
                        dr["ROW_STATUS"] = "O";

                    // Accepting here turns the status edits into unchanged rows rather than
                    // pending modifications.
                    oDsResourcePoolNotifiy.AcceptChanges();
                    // SUBJECT and MESSGE are added empty so Load and btnOK_Click can read and
                    // write them by name.
                    if (!oDsResourcePoolNotifiy.Tables[0].Columns.Contains("SUBJECT"))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("SUBJECT");


                       
                    }
                    if (!oDsResourcePoolNotifiy.Tables[0].Columns.Contains("MESSGE"))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("MESSGE");

                    }
                    oDsResourcePoolNotifiy.AcceptChanges();
                    // Shows the loaded recipients in the To box as display names.
                    FilltoTextBoxes(oDsResourcePoolNotifiy, 0);

                }

           
       
            }

            catch (Exception Ex)
            {
                // Errors are shown and then logged; a failure while logging is ignored so the
                // dialog keeps running.
                MessageBox.Show(Ex.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                try
                {
                    this.oTools.ErrorLog(Ex.ToString(), Ex.Message, " ", this.Name, " Workflow");
                }

                catch
                {
                }
            }
        }
        #endregion


        /// <summary>
        /// Formats "key:value" lines into aligned columns joined by newlines: keys are trimmed,
        /// upper-cased and padded to a common width, followed by the separator padded to 5 and the
        /// value padded to 15. Lines without the separator are copied unchanged and empty lines are
        /// dropped.
        /// </summary>
        public string AlignText(List<string> sMessage, string sSeperator = ":")
        {
            string sMail = string.Empty;
            string sFormat = string.Empty;
            string[] ssTemp;
            int iColumnLength = 0;
            string sValue=string.Empty;

            try
            {

                // The width is the longest text before the last separator in any line, counting 0
                // for lines without one. Example: "Doc:A1" gives 3 and "Time:10:30" gives 7, so
                // every key is padded to 7.
                iColumnLength = sMessage.Max(w => w.Substring(0, w.Contains(sSeperator) ? w.LastIndexOf(sSeperator) : 0).Length);
                for (int i = 0; i < sMessage.Count; i++)
                {
                    if (sMessage[i].Contains(sSeperator))
                    {

                        // Split works on each character of the separator, so a value that itself
                        // contains the separator yields more than two parts.
                        ssTemp = sMessage[i].Split(sSeperator.ToCharArray());
                        if (ssTemp != null && ssTemp.Length == 2)
                        {

                            sFormat = "{0,-" + iColumnLength + "} {1,-5} {2,-15}";
                            // The first formatted line starts the result; later ones are appended
                            // after a newline.
                            sMail = sMail.Length == 0 ? string.Format(sFormat, ssTemp[0].ToUpper().Trim(), sSeperator, ssTemp[1].Trim()) :
                                sMail + "\n" + string.Format(sFormat, ssTemp[0].ToUpper().Trim(), sSeperator, ssTemp[1].Trim());
                        }
                        else if (ssTemp != null && ssTemp.Length > 2)
                        {
                            sValue = string.Empty;
                            // Parts after the key are joined back with ':' so "Time:10:30" keeps
                            // the value "10:30" under the key "TIME".
                            for (int j = 0; j < ssTemp.Length - 1; j++)
                            {
                                if (sValue.Length == 0)
                                    sValue = ssTemp[j + 1];
                                else
                                    sValue = sValue + ":" + ssTemp[j + 1];
                            }



                            sFormat = "{0,-" + iColumnLength + "} {1,-5} {2,-15}";
                            sMail = sMail.Length == 0 ? string.Format(sFormat, ssTemp[0].ToUpper().Trim(), sSeperator, sValue.Trim()) :
                                sMail + "\n" + string.Format(sFormat, ssTemp[0].ToUpper().Trim(), sSeperator, sValue.Trim());

                        }
                        else if (ssTemp != null)
                            sMail = sMail.Length == 0 ? sMessage[i] : sMail + "\n" + sMessage[i];
                    }
                    else if (sMessage[i].Length > 0)
                        sMail = sMail.Length == 0 ? sMessage[i] : sMail + "\n" + sMessage[i];

                }

            }
            catch
            {
                
            }
            finally
            {
                ssTemp = null;
            }

            // An exception, such as Max on an empty list, is swallowed and the lines built so far
            // are returned, which is an empty string in that case.
            return sMail;

        }
        #region Get Users
        /// <summary>
        /// Resolves the semicolon-separated display names in sTextBox into rows of
        /// ODsResourcePoolCopy and returns true only when every name was matched. A match not yet
        /// in the copy is added with ROW_STATUS 'A', a match already there counts as a duplicate,
        /// and an unmatched name adds nothing. Errors, including a null oDsActiveUsers, go to srErr
        /// and give false.
        /// </summary>
        private bool Get_SendUsers_List(string sTextBox, ref string sLoginNames, ref string srErr)
        {

            string strTxt = sTextBox;
            ArrayList arrIdx = new ArrayList();
            string sLive = string.Empty;
            string sNew = string.Empty;
            string sUserNames = string.Empty;
            string sDeletedUser = string.Empty;
            DataRow[] objDrs = null;
            string[] ssData;
            bool bRetVal = false;
            int iDuplicateCount = 0;
            // Empty entries are removed, so a trailing ';' adds no name; entries are trimmed only
            // at lookup time.
            ssData = strTxt.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Creates the three-column table when none exists, which happens on the first call
                // and after btnOK_Click has removed the table.
                if (ODsResourcePoolCopy == null || ODsResourcePoolCopy.Tables.Count==0)
                {
                    ODsResourcePoolCopy = new DataSet();
                    ODsResourcePoolCopy.Tables.Add();
                    ODsResourcePoolCopy.Tables[0].Columns.Add("ROW_STATUS", typeof(string));
                    ODsResourcePoolCopy.Tables[0].Columns.Add("LOGIN_NAME", typeof(string));
                    ODsResourcePoolCopy.Tables[0].Columns.Add("USER_NAME", typeof(string));


                }
                if (ssData.Length != 0)
                {
                    DataRow[] dRow = null;
                    DataRow drow;

                    for (int i = 0; i < ssData.Length; i++)
                    {

                        dRow = null;
                        // Matches on the trimmed display name and skips active-user rows whose
                        // USER_NAME is '1'; the name passes through CompileSQL before it enters
                        // the filter text.
                        objDrs = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME ='" + oTools.CompileSQL(ssData[i].Trim().ToString()) + "' AND USER_NAME <>'1'");

                        if (objDrs.Length != 0)
                        {
                            // Only the first matching active user is used, and the copy is
                            // searched by its login name.
                            dRow = ODsResourcePoolCopy.Tables[0].Select("LOGIN_NAME='" + oTools.CompileSQL(objDrs[0]["LOGIN_NAME"].ToString()) + "'");
                        }

                        if (dRow == null || dRow.Length == 0)
                        {
                            if (objDrs.Length != 0)
                            {
                                drow = ODsResourcePoolCopy.Tables[0].NewRow();
                                drow["ROW_STATUS"] = "A";
                                drow["LOGIN_NAME"] = objDrs[0]["LOGIN_NAME"];
                                drow["USER_NAME"] = objDrs[0]["USER_NAME"];
                                ODsResourcePoolCopy.Tables[0].Rows.Add(drow);
                            }

                        }
                        else
                        {
                            // A name already present in the copy still counts toward the total, so
                            // repeating a name does not fail the check.
                            iDuplicateCount++;

                        }


                    }
                    // Every name is accounted for when the rows in the table plus duplicates equal
                    // the number of names. Example: "Ann; Ann; Zed" on an empty table gives 1 row
                    // and 1 duplicate, 2 against 3 names, so the unknown Zed makes the result
                    // false.
                    if (ODsResourcePoolCopy.Tables[0].Rows.Count + iDuplicateCount == ssData.Length)
                    {
                        bRetVal = true;

                    }

                }
            }
            catch (Exception Ex)
            {
                srErr = Ex.Message;
                bRetVal = false;
            }
            return bRetVal;
        }

        #endregion


        #region Initial Fill
        /// <summary>
        /// Turns the LOGIN_NAME of each row in oDsMail's first table into a display name from a
        /// freshly loaded active-user list and, when iFieldType is 0, writes them to the To box as
        /// "Name; Name; ". Logins with no active user are left out, and the "; " separator matches
        /// what Get_SendUsers_List splits on.
        /// </summary>
        private void FilltoTextBoxes(DataSet oDsMail, int iFieldType)
        {
            Utilities.DocumentTools oDocTools = null;
            StringBuilder sbFromFrame = new StringBuilder();
            string sDisplayName = string.Empty;
            string sLoginName = string.Empty;
            // This local set hides the field of the same name, so the user list is loaded again on
            // each call.
            DataSet oDsActiveUsers = new DataSet();
            DataRow[] oDrActiveUsers = null;

            try
            {
                oDocTools = new Utilities.DocumentTools(ref oTools);
                oDocTools.LoadActiveUser(ref oDsActiveUsers);
                foreach (DataRow oDr in oDsMail.Tables[0].Rows)
                {
                    sLoginName = oDr["LOGIN_NAME"].ToString();
                    oDrActiveUsers = oDsActiveUsers.Tables[0].Select("LOGIN_NAME='" + sLoginName + "'");
                    if (oDrActiveUsers.Length != 0)
                    {
                        // Only the first matching user's DISPLAY_NAME is used.
                        sDisplayName = oDrActiveUsers[0]["DISPLAY_NAME"].ToString();
                        sbFromFrame.Append(sDisplayName + "; ");
                    }
                }
                if (iFieldType == 0)
                {
                    // Any other field type builds the list without writing it anywhere.
                    txtToUser.Text = sbFromFrame.ToString();
                    
                }

            }

            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion


        #region RunningTextToUsers
        /// <summary>
        /// Shows placeholder text in an enabled, empty To box in gray italic; storing the same
        /// caption in Tag lets the click and key handlers recognise the placeholder and clear it.
        /// </summary>
        private void RunningTextToUsers()
        {
            try
            {
                
                if (txtToUser.Enabled == true && !(txtToUser.Text.ToString().Length > 0))
                {
                    txtToUser.Font = new Font("Tahoma", 8f, FontStyle.Italic);
                    txtToUser.ForeColor = Color.Gray;
                    txtToUser.Text = WMsg.MsgManager.GetCaptions("M_8547");
                    txtToUser.Tag = WMsg.MsgManager.GetCaptions("M_8547");
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    this.oTools.ErrorLog(Ex.Message.ToString(), Ex.Message.ToString(), "RunningTextToUsers", this.Name, "Document");
                }
                catch
                {
                }
            }
        }
        #endregion
        #region form Events

        /// <summary>
        /// Prepares the dialog: loads active users, optionally builds the document notification
        /// body, sets up the To box suggestions, pre-fills from oDsResourcePoolNotifiy, loads the
        /// object lists, then registers the form with CWEIManager.
        /// </summary>
        private void FrmNotificationMultiple_Load(object sender, EventArgs e)
        {

            int iRetVal = (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Success;
            DataTable dtResourcePoolNotifiyTable = new DataTable();
            DataSet dsResourcePoolNotifiyTableFiltered = new DataSet();
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            string srErr = string.Empty;
            txtToUser.ParentControl = this;

            oContextMenu = txtToUser.ContextMenu;

            Utilities.DocumentTools oDocTools = null;
            oDocTools = new Utilities.DocumentTools(ref oTools);
            // Fills the field oDsActiveUsers, which Get_SendUsers_List needs on Send and which
            // also supplies the suggestions below.
            oDocTools.LoadActiveUser(ref oDsActiveUsers);

            string[] sQuery = new string[2];
            DataSet ds = new DataSet();
            Nucleus_GateWay.cDocument oCdocument = new Nucleus_GateWay.cDocument(ref oTools);
            string sGet = string.Empty;
            string[] sData;
            int[] iList;
            DataSet objDataset = new DataSet();


            DataSet dsDataHtmlTable = new DataSet("MyHTMLTable");
            try
            {
                #region Fill Document Info in HTML Table
                 // The WHERE 1=2 condition returns no rows, so this call only yields the column
                 // layout of the table the HTML message is built from.
                 sQuery[0] = "*,SELECT DI.DOC_NO,DI.DOC_DESCRIPTION,DI.REV_NO_VALUE,DI.SHEET_NO,OM.ORDER_NO,OM.ORDER_DESCRIPTION FROM DOC_INFO DI " +
"INNER JOIN ORDER_MASTER OM ON DI.ORDER_ID=OM.ORDER_id WHERE 1=2";

                 // GetData results below 1 are treated as failure here.
                 if (this.oTools.GetData(oTools.Native, sQuery, ref  dsDataHtmlTable, ref srErr) < 1)
                     throw new System.ApplicationException(srErr);
                 if (dsDataHtmlTable != null && dsDataHtmlTable.Tables.Count > 0)
                 {
                     // Columns are renamed by position to the headings shown in the HTML table;
                     // the new names are also the keys used when rows are added below.
                     if (@dsDataHtmlTable.Tables[0].Columns.Contains("DOC_NO"))
                         dsDataHtmlTable.Tables[0].Columns[0].ColumnName = "Document Number";
                     if (dsDataHtmlTable.Tables[0].Columns.Contains("DOC_DESCRIPTION"))
                         dsDataHtmlTable.Tables[0].Columns[1].ColumnName = "Document Description";
                     if (@dsDataHtmlTable.Tables[0].Columns.Contains("REV_NO_VALUE"))
                         dsDataHtmlTable.Tables[0].Columns[2].ColumnName = "Revision Number";
                     if (dsDataHtmlTable.Tables[0].Columns.Contains("SHEET_NO"))
                         dsDataHtmlTable.Tables[0].Columns[3].ColumnName = "Sheet Number";
                     if (@dsDataHtmlTable.Tables[0].Columns.Contains("ORDER_NO"))
                         dsDataHtmlTable.Tables[0].Columns[4].ColumnName = "Project ID";
                     if (dsDataHtmlTable.Tables[0].Columns.Contains("ORDER_DESCRIPTION"))
                         dsDataHtmlTable.Tables[0].Columns[5].ColumnName = "Project Description";

                 }
                #endregion
                txtToUser.ValueMember = @"LOGIN_NAME";
                txtToUser.DisplayMember = @"DISPLAY_NAME";

                if (iDocId.Length > 0)
                {
                    // Each comma-separated piece is parsed with int.Parse; a non-numeric piece
                    // throws into the outer catch, which logs and skips the rest of Load.
                    iList = Array.ConvertAll<string, int>(iDocId.Split(new char[] { ',' }), int.Parse);
                    sSub = "Documents are send for your perusal.";
                    sMessage = "Following Documents are send for your persual by" + " " + "'" + this.oTools.LoginName + "'" + " " + "on" + " " + "'" + DateTime.Now.ToLongDateString() + "'";
                   // Any return code other than Success is raised with its error text.
                   if(oCdocument.GetDocumentList(iList, ref ds, ref srErr) != (int)Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                   {
                       throw new System.ApplicationException(srErr);
                   }
                   if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count>0)
                   {
                       foreach (DataRow dtRow in ds.Tables[0].Rows)
                            {
                                DataRow dr = dsDataHtmlTable.Tables[0].NewRow();
                                dr["Document Number"] = dtRow["DOC_NO"].ToString();
                                dr["Document Description"] = dtRow["DOC_DESCRIPTION"].ToString();
                                // The revision heading is filled from USER_REV_NO_VALUE in the
                                // document list, not from the REV_NO_VALUE column of the layout
                                // query.
                                dr["Revision Number"] = dtRow["USER_REV_NO_VALUE"].ToString();
                                dr["Sheet Number"] = dtRow["SHEET_NO"].ToString();
                                dr["Project ID"] = dtRow["ORDER_NO"].ToString();
                                dr["Project Description"] = dtRow["ORDER_DESCRIPTION"].ToString();
                                dsDataHtmlTable.Tables[0].Rows.Add(dr);
                            }
                            dsDataHtmlTable.AcceptChanges();
                            DataTable dtExport = dsDataHtmlTable.Tables[0];
                            // The message becomes an HTML page holding the intro sentence, a
                            // newline and the table from CreateHTMLTable; with no document rows it
                            // stays plain text.
                            sMessage ="<HTML><BODY>"+ sMessage + "\n" + CreateHTMLTable(dtExport) +" </BODY></HTML>";
                                
                            
                       
                   }
                    sData = new string[2];
                    // Subject and message both pass through CompileSQL, and the subject box shows
                    // that processed text.
                    sData[0] = oTools.CompileSQL(sSub);
                    sData[1] = oTools.CompileSQL(sMessage);

                    string sReplace=string.Empty;
                    txtSubject.Text = sData[0];
                    this.lambEditor1.DocumentText = string.Empty;
                    
                    // The content folder is emptied and deleted before being recreated, so only
                    // the file written below remains; files go first because Directory.Delete
                    // without the recursive flag needs an empty folder.
                    if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlNotificationMailContent"))
                    {
                        System.IO.DirectoryInfo dr = new System.IO.DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlNotificationMailContent");
                        foreach (System.IO.FileInfo file in dr.GetFiles())
                        {
                            file.Delete();
                        }
                        System.IO.Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlNotificationMailContent");
                    }

                    if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlNotificationMailContent"))
                        System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlNotificationMailContent");

                    if (System.IO.File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlNotificationMailContent\\HtmlMailContent.html"))
                        System.IO.File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlNotificationMailContent\\HtmlMailContent.html");

     
                    // The editor loads the body from this file through its URI, after ReplaceTags
                    // has processed the message.
                    System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlNotificationMailContent\\HtmlMailContent.html", oTools.ReplaceTags(sMessage, true, ref srErr));                
                    lambEditor1.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlNotificationMailContent\\HtmlMailContent.html";

                }
            

               
                if (oDsActiveUsers != null && oDsActiveUsers.Tables.Count > 0 && oDsActiveUsers.Tables[0].Rows.Count > 0)
                {
                    // Active users feed the To box suggestions, shown by DISPLAY_NAME and valued
                    // by LOGIN_NAME as set above.
                    txtToUser.SuggestionData = oDsActiveUsers.Tables[0];
                }
                

                // Semicolon, Return and Tab are hooked with ';' as separator, the same character
                // Get_SendUsers_List splits on.
                txtToUser.HookedKeys.Add(Keys.OemSemicolon);
                txtToUser.HookedKeys.Add(Keys.Return);
                txtToUser.HookedKeys.Add(Keys.Tab);
                txtToUser.HookedKeys.Add(Keys.Return);
                txtToUser.KeySeparator = ";";

                // The title becomes "Send Mail" only when iModuleId equals the MAIL module.
                if (iModuleId == (int)Shared.NucleusModules.MAIL)
                {
                    this.Text = "Send Mail";
                }
                // A caller can preset oDsResourcePoolNotifiy with recipients plus SUBJECT and
                // MESSGE; rows marked 'D' are filtered out for the To box, while subject and
                // message come from the first row of the full table.
                if (!bDoNotFillResourcePool)
                {
                    if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0 && oDsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                    {
                        dsResourcePoolNotifiyTableFiltered = oDsResourcePoolNotifiy.Clone();
                        // The row filter stays on the table's default view after this call.
                        oDsResourcePoolNotifiy.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                        dtResourcePoolNotifiyTable = oDsResourcePoolNotifiy.Tables[0].DefaultView.ToTable();
                        // The cloned empty table is swapped for the filtered copy, so the set
                        // keeps its schema but holds only rows not marked 'D'.
                        dsResourcePoolNotifiyTableFiltered.Tables.Remove(dsResourcePoolNotifiyTableFiltered.Tables[0]);
                        dsResourcePoolNotifiyTableFiltered.Tables.Add(dtResourcePoolNotifiyTable);
                        dsResourcePoolNotifiyTableFiltered.AcceptChanges();

                        // Missing columns are added empty, so the boxes are then filled with empty
                        // text.
                        if (!oDsResourcePoolNotifiy.Tables[0].Columns.Contains("SUBJECT"))
                        {
                            oDsResourcePoolNotifiy.Tables[0].Columns.Add("SUBJECT");
                            txtSubject.Text = oDsResourcePoolNotifiy.Tables[0].Rows[0]["SUBJECT"].ToString();
                        }
                        else {
                            txtSubject.Text = oDsResourcePoolNotifiy.Tables[0].Rows[0]["SUBJECT"].ToString();
                        }
                        if (!oDsResourcePoolNotifiy.Tables[0].Columns.Contains("MESSGE"))
                        {
                            oDsResourcePoolNotifiy.Tables[0].Columns.Add("MESSGE");
                            txtMessage.Text = oDsResourcePoolNotifiy.Tables[0].Rows[0]["MESSGE"].ToString();
                        }

                        else
                        {
                            txtMessage.Text = oDsResourcePoolNotifiy.Tables[0].Rows[0]["MESSGE"].ToString();

                        }
                        // Accepting keeps the added columns from showing as pending changes.
                        oDsResourcePoolNotifiy.AcceptChanges();
                        FilltoTextBoxes(dsResourcePoolNotifiyTableFiltered, 0);

                    }
                }
                    // A known object type narrows the object lists; otherwise the overload without
                    // a type is used. Results land in oDsObject and oDsProperties.
                    if (this.iObjectType > -1)
                        iRetVal = oWorkFlow.FillObjectCmbBoxForMailConfig((int)iObjectType, ref this.oDsObject, ref this.oDsProperties, ref srErr);

                    else
                        iRetVal = oWorkFlow.FillObjectCmbBoxForMailConfig(ref this.oDsObject, ref this.oDsProperties, ref srErr);


                    // A failure here is shown but does not stop the load.
                    if (iRetVal < 1)
                    {
                        MessageBox.Show(srErr, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                    DataRow[] oDrs;
                    // The placeholder goes in after any pre-fill, so it appears only if the To box
                    // is still empty.
                    RunningTextToUsers();
                    
                    Shared.CWEIManager oEICManager = null;
                    Object oObjAtServerEnd = null;
                    string sMsg = string.Empty;
                    oEICManager = new Shared.CWEIManager(ref oTools);
                    oObjAtServerEnd = this;
                    string srErr1 = string.Empty;
                // Registers this form with CWEIManager under the executing module's name and the
                // form name.
                oEICManager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oObjAtServerEnd, ref srErr1);
            }
            catch (System.Exception Ex)
            {
                try
                {
                    // Load errors are only logged, not shown, so the form stays open with whatever
                    // was set before the failure.
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }

        }
        /// <summary>
        /// Renders a DataTable as an HTML table with inline borders: one header row from the column
        /// names, then one row per data row. Cell values are HTML-encoded while column names are
        /// inserted unchanged. Returns an empty string for a null or empty table; the finally has
        /// no catch, so exceptions reach the caller.
        /// </summary>
        public string CreateHTMLTable(DataTable oDtDetails)
        {
            string html = string.Empty;
            string sMessage = string.Empty;
            try
            {
                if (oDtDetails != null && oDtDetails.Rows.Count > 0)
                {

                    #region HTML Conversion
                    html = "<table style=' border: 1px solid black ;border-collapse: collapse;'>";
                    //add header row
                    html += "<tr>";
                    for (int i = 0; i < oDtDetails.Columns.Count; i++)
                    {
                        html = html + "<th  style = 'color : #000 ; background-color : #C0E4FF;padding:5px 10px; border: 1px solid black'><b> " + oDtDetails.Columns[i].ColumnName + " <b></th>";
                    }
                    html += "</tr>";
                    //add rows
                    for (int i = 0; i < oDtDetails.Rows.Count; i++)
                    {
                        html += "<tr>";
                        for (int j = 0; j < oDtDetails.Columns.Count; j++)
                        {
                            // Blank or whitespace-only cells get "<br>" so the bordered cell keeps
                            // its height.
                            if (oDtDetails.Rows[i][j].ToString().Trim().Length > 0)
                                sMessage = System.Net.WebUtility.HtmlEncode(oDtDetails.Rows[i][j].ToString());
                            else
                                sMessage = "<br>";
                            html = html + "<td style = 'padding:5px 10px; border: 1px solid black'>" + sMessage + "</td>";
                        }
                        html += "</tr>";
                    }
                    html += "</table>";


                    #endregion
                }
            }
            finally
            { 
            }
            return html;
        }
        #endregion form Events

        #region UI Events

        #region To TextBox
        /// <summary>
        /// When the text equals the placeholder stored in Tag, a click clears it and restores the
        /// regular black font; real text is left alone.
        /// </summary>
        private void txtToUser_Click(object sender, EventArgs e)
        {
            try
            {
                string s = ((RichTextBox)sender).Text;
                if (txtToUser.Tag != null && s == txtToUser.Tag.ToString())
                {
                    txtToUser.Text = string.Empty;
                    txtToUser.Tag = null;
                    txtToUser.Font = new Font("Tahoma", 8f, FontStyle.Regular);
                    txtToUser.ForeColor = Color.Black;
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "txtToUser_Click ", this.Name, "Document");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Entering an empty To box puts the placeholder back.
        /// </summary>
        private void txtToUser_Enter(object sender, EventArgs e)
        {


            try
            {
                if (txtToUser.Text.Equals(string.Empty))
                    RunningTextToUsers();
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.Message.ToString(), Ex.Message.ToString(), "txtToUser_Enter", this.Name, "Document");
                }
                catch
                {
                }
            }
            finally
            {
            }
        }

        #endregion

        #region User TextBox Events
        /// <summary>
        /// Same placeholder clearing as on click, for when the box is reached and typed in without
        /// a click.
        /// </summary>
        private void txtToUser_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                string s = ((RichTextBox)sender).Text;
                if (txtToUser.Tag != null && s == txtToUser.Tag.ToString())
                {
                    txtToUser.Text = string.Empty;
                    txtToUser.Tag = null;
                    txtToUser.Font = new Font("Tahoma", 8f, FontStyle.Regular);
                    txtToUser.ForeColor = Color.Black;
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "txtToUser_KeyPress ", this.Name, " Document");
                }
                catch
                {
                }
            }
        }
        #endregion
        #endregion UI Events

        #region Email Send

        /// <summary>
        /// Collects subject and editor HTML, resolves the To box, checks required fields and the
        /// interpreter, then writes subject and message onto the recipient rows and closes with
        /// DialogResult.OK. Each early return after resolution removes ODsResourcePoolCopy's table,
        /// so the next click starts from an empty recipient list instead of counting the old rows.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DataRow[] objDrs = null;
            DataTable dtResourcePool = new DataTable();
            string sLoginNames = string.Empty;
            bool bRetVal = false;
            string sErr = string.Empty;
            try
            {
                sSub = txtSubject.Text;

                string contents = string.Empty;

                // The body is the editor's HTML with its HTML 4.0 Transitional DOCTYPE line
                // removed.
                contents = lambEditor1.DocumentText.ToString().Replace(@"<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.0 Transitional//EN"">", "");

                sMessage = contents;

               
               
                // The flag is set before the recipient check and stays set even when the send is
                // abandoned below.
                bConfirmation = true;
                bRetVal = Get_SendUsers_List(txtToUser.Text.Trim(), ref sLoginNames, ref sErr);
                // When some names resolved and others did not, the user may continue with the
                // resolved subset; when none resolved, sending stops with a warning.
                if (!bRetVal)
                {
                    if (ODsResourcePoolCopy != null && ODsResourcePoolCopy.Tables[0].Rows.Count > 0)
                    {
                        if (MessageBox.Show(WMsg.MsgManager.GetMessage("M_17463"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                            txtToUser.Focus();
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_17464"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                        txtToUser.Focus();
                        return;
                    }
                }
                if (ODsResourcePoolCopy != null && ODsResourcePoolCopy.Tables.Count>0)
                {
                    // The resolved list replaces any preset or loaded recipients, so the result
                    // holds only rows from the To box marked 'A'.
                    oDsResourcePoolNotifiy = ODsResourcePoolCopy.Copy();
                    oDsResourcePoolNotifiy.AcceptChanges();
                }

                
                if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0 && oDsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                {
                    // When the set has rows but none outside status 'D', the form hides and
                    // returns without the subject, body and interpreter checks.
                    objDrs = oDsResourcePoolNotifiy.Tables[0].Select("ROW_STATUS <> 'D'");
                    if (objDrs.Length == 0)
                    {
                        for (int i = 0; i < objDrs.Length; i++)
                        {
                            objDrs[i]["SUBJECT"] = this.sSub;
                            objDrs[i]["MESSGE"] = this.sMessage;
                        }
                        oDsResourcePoolNotifiy.AcceptChanges();

                        this.Hide();
                        return;

                    }
                }

                // A subject is required; M_953 is shown and focus returns to the subject box.
                if (txtSubject.Text.Trim() == string.Empty)
                {
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_953"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                    txtSubject.Focus();
                    return;
                }
                // The required-body check reads the editor's raw text, DOCTYPE included.
                if (lambEditor1.DocumentText.Trim() == string.Empty)
                {
                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_949"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                    txtMessage.Focus();
                    return;
                }

                Shared.NucleusEnumerators.ReturnCode_Nucleus iRetVal = Shared.NucleusEnumerators.ReturnCode_Nucleus.Failure;

                cUtilities oUtilities = new cUtilities(ref oTools);
                string[] sFreeText=new string[2];
                sFreeText[0]=this.sSub;
                sFreeText[1]=this.sMessage;
                string sErrMsg=string.Empty;
                // MailMessageInterpreter receives subject and body by reference in sFreeText;
                // Success and NoDataFound both let sending continue, while any other code stops
                // with its message.
                iRetVal = oUtilities.MailMessageInterpreter(ref sFreeText, iObjectType, -1, ref sErrMsg, 0, 0, 0);
                if (iRetVal != Shared.NucleusEnumerators.ReturnCode_Nucleus.Success && iRetVal != Shared.NucleusEnumerators.ReturnCode_Nucleus.NoDataFound)
                {
                    MessageBox.Show(sErrMsg, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ODsResourcePoolCopy.Tables.Remove(ODsResourcePoolCopy.Tables[0]);
                    return;
                }

               
                if (oDsResourcePoolNotifiy != null && oDsResourcePoolNotifiy.Tables.Count > 0 && oDsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                {

                    // The copied table has only ROW_STATUS, LOGIN_NAME and USER_NAME, so SUBJECT
                    // and MESSGE are added here before being filled.
                    if (!oDsResourcePoolNotifiy.Tables[0].Columns.Contains("SUBJECT"))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("SUBJECT");
                        
                    }
                    if (!oDsResourcePoolNotifiy.Tables[0].Columns.Contains("MESSGE"))
                    {
                        oDsResourcePoolNotifiy.Tables[0].Columns.Add("MESSGE");
                    }

                    // Rows are written through objDrs, the rows selected above whose status is not
                    // 'D'.
                    for (int i = 0; i < oDsResourcePoolNotifiy.Tables[0].Rows.Count; i++)
                    {
                        objDrs[i]["SUBJECT"] = this.sSub;
                        objDrs[i]["MESSGE"] = this.sMessage;
                    }
                    oDsResourcePoolNotifiy.AcceptChanges();
                    // Hiding and then setting DialogResult ends a modal ShowDialog with OK; the
                    // recipients stay in the public oDsResourcePoolNotifiy.
                    this.Hide();
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception Ex)
            {
                // Errors are shown and logged, and the form stays open.
                MessageBox.Show(Ex.Message, this.oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, " ", this.Name, " Workflow");
                }
                catch
                {
                }
            }

        }


        #endregion Email Sending

        /// <summary>
        /// Leaving the To box empty restores the placeholder; e.Cancel is never set, so focus can
        /// always move on.
        /// </summary>
        private void txtToUser_Validating(object sender, CancelEventArgs e)
        {

            try
            {

                if (txtToUser.Text.ToString().Length == 0)
                {
                    txtToUser.Font = new Font("Tahoma", 8f, FontStyle.Italic);
                    txtToUser.ForeColor = Color.Gray;
                    txtToUser.Text = WMsg.MsgManager.GetCaptions("M_8547");
                    txtToUser.Tag = WMsg.MsgManager.GetCaptions("M_8547");
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.Message.ToString(), Ex.Message.ToString(), "txtToUser_Validating", this.Name, "Document");
                }
                catch
                {
                }
            }
        }

       


     
    }
}
