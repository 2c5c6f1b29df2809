using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SqlServerStandIn;

namespace Shared
{
    /// <summary>
    /// The session of the logged-in user: login data, application paths, messages, error log and
    /// the functions the host program hands in. The data calls are in Tools.Data.cs.
    /// </summary>
    public partial class Tools
    {
        #region Types

        /// <summary>Columns of SYS_CONFIG read through get_SysConfigData.</summary>
        public enum SysConfig_FieldName
        {
            /// <summary>Rows shown in a selection window (SYS_CONFIG.NO_OF_REC_SHOWN_ON_SEL_WIN).</summary>
            No_of_Rec_Shown_on_Sel_Win
        }

        /// <summary>External applications the module may start.</summary>
        public enum ExternalApplication { AutoVew, AutoDesk }

        /// <summary>Reason of a workspace refresh.</summary>
        public enum RefreshWS { Send, Update, Delete }

        /// <summary>Called when the check-out state of documents changed.</summary>
        public delegate void RefreshCheckOutStatus(DataTable oDtDocuments);

        /// <summary>Shows the help of the current screen.</summary>
        public delegate void ShowHelpHandler();

        /// <summary>Refreshes the host's workspace.</summary>
        public delegate void RefreshWorkspaceHandler(RefreshWS eRefresh, int iObjectId, int iObjectType, int iParentId, bool bSelect);

        /// <summary>Shows a status text (empty clears it).</summary>
        public delegate void StatusMessageHandler(string sMessage);

        /// <summary>Shows or hides the progress bar.</summary>
        public delegate void ProgressBarHandler(bool bShow);

        #endregion

        #region Fields

        private string m_sApplicationName = "Workflow";
        private string m_sLocalUserAppDataPath;
        private bool m_bShowProgressBar;
        private DataTable m_oDtSysConfig;

        #endregion

        #region Constructor and login

        /// <summary>Creates an empty session; call Login before any data call.</summary>
        public Tools()
        {
            Native = "Native";
            DB_Type = Enumerators.ControlData.DatabaseType.Native;
            ServerID = 1;
            LoginName = string.Empty;
            UserName = string.Empty;
            SloginID = string.Empty;
            sToken = string.Empty;
            sLocalDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            string sName = ConfigurationManager.AppSettings["ApplicationName"];
            if (!string.IsNullOrEmpty(sName)) m_sApplicationName = sName;
            int iServer;
            if (int.TryParse(ConfigurationManager.AppSettings["ServerID"], out iServer) && iServer > 0) ServerID = iServer;
        }

        /// <summary>
        /// Logs the user in: connects to the database and reads the user from USER_MSTR.
        /// 1 on success; -1 with the reason in rsErr when the database cannot be reached or the
        /// login name is unknown or disabled.
        /// </summary>
        public int Login(string sConnectionString, string sLoginName, ref string rsErr)
        {
            try
            {
                if (string.IsNullOrEmpty(sLoginName) || sLoginName.Trim().Length == 0)
                {
                    rsErr = "No login name given.";
                    return -1;
                }
                sLoginName = sLoginName.Trim();
                ConnectionString = sConnectionString;

                object oLoginId, oUserName, oDisabled;
                try
                {
                    using (TSqlConnection oConn = OpenConnection())
                    {
                        object oCount = oConn.Scalar("SELECT COUNT(*) FROM USER_MSTR WHERE LOGIN_NAME = $1", sLoginName);
                        if (oCount == null || Convert.ToInt32(oCount, CultureInfo.InvariantCulture) == 0)
                        {
                            rsErr = "The login name '" + sLoginName + "' is not known.";
                            return -1;
                        }
                        oLoginId = oConn.Scalar("SELECT LOGIN_ID FROM USER_MSTR WHERE LOGIN_NAME = $1", sLoginName);
                        oUserName = oConn.Scalar("SELECT USER_NAME FROM USER_MSTR WHERE LOGIN_NAME = $1", sLoginName);
                        oDisabled = oConn.Scalar("SELECT USERDISABLED FROM USER_MSTR WHERE LOGIN_NAME = $1", sLoginName);
                    }
                }
                catch (Exception exDb)
                {
                    rsErr = "The database cannot be reached: " + DbMessage(exDb);
                    return -1;
                }

                string sDisabled = oDisabled == null ? string.Empty : Convert.ToString(oDisabled, CultureInfo.InvariantCulture).Trim();
                if (sDisabled.Equals("true", StringComparison.OrdinalIgnoreCase) || ConvertToInt(sDisabled) != 0)
                {
                    rsErr = "The login '" + sLoginName + "' is disabled.";
                    return -1;
                }

                LoginName = sLoginName;
                UserName = oUserName == null ? sLoginName : Convert.ToString(oUserName, CultureInfo.InvariantCulture);
                SloginID = oLoginId == null ? string.Empty : Convert.ToString(oLoginId, CultureInfo.InvariantCulture);
                sToken = Guid.NewGuid().ToString("N");
                m_oDtSysConfig = null;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Renews the session token used by the web calls. 1 on success with the new token in
        /// rsToken, -1 when nobody is logged in.
        /// </summary>
        public int Relogin(ref string rsToken)
        {
            if (string.IsNullOrEmpty(LoginName)) return -1;
            sToken = Guid.NewGuid().ToString("N");
            rsToken = sToken;
            return 1;
        }

        #endregion

        #region Session properties

        /// <summary>Login name of the user.</summary>
        public string LoginName { get; set; }
        /// <summary>Display name of the user.</summary>
        public string UserName { get; set; }
        /// <summary>Login id of the user (USER_MSTR.LOGIN_ID).</summary>
        public string SloginID { get; set; }
        /// <summary>Id of the file server this client works with.</summary>
        public int ServerID { get; set; }
        /// <summary>Name of the product database the data calls run on.</summary>
        public string Native { get; set; }
        /// <summary>Kind of the database.</summary>
        public Enumerators.ControlData.DatabaseType DB_Type { get; set; }
        /// <summary>Token of the web calls.</summary>
        public string sToken { get; set; }
        /// <summary>Date format of the user.</summary>
        public string sLocalDateFormat { get; set; }
        /// <summary>True when the user belongs to the administrators group.</summary>
        public bool bAdminGroupUser { get; set; }
        /// <summary>Non-zero when the BOM module is integrated.</summary>
        public int IntegrateBOM { get; set; }
        /// <summary>Whether the workspace shows attachments.</summary>
        public bool bShowAttachments { get; set; }
        /// <summary>1 while the send window is open.</summary>
        public int iFromSendWindow { get; set; }
        /// <summary>1 while a check-out from a template runs.</summary>
        public int iFromCheckoutTemp { get; set; }
        /// <summary>1 while a check-out template is used.</summary>
        public int iFromCheckoutTemplate { get; set; }
        /// <summary>Zoom level of the workflow diagram.</summary>
        public int WFZoomLevel { get; set; }

        /// <summary>Caption of message boxes.</summary>
        public string ApplicationName
        {
            get { return m_sApplicationName; }
            set { m_sApplicationName = value; }
        }

        /// <summary>Folder of the program.</summary>
        public string ApplicationPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }

        /// <summary>Folder of the user's local data of the program (created when missing).</summary>
        public string LocalUserAppDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(m_sLocalUserAppDataPath))
                {
                    string sBase = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(sBase)) sBase = Path.GetTempPath();
                    m_sLocalUserAppDataPath = Path.Combine(sBase, m_sApplicationName);
                }
                if (!Directory.Exists(m_sLocalUserAppDataPath)) Directory.CreateDirectory(m_sLocalUserAppDataPath);
                return m_sLocalUserAppDataPath;
            }
            set { m_sLocalUserAppDataPath = value; }
        }

        #endregion

        #region Host functions

        /// <summary>Document functions of the host; set by the host program.</summary>
        public IShowObjects oIShowObj { get; set; }

        /// <summary>Set by the host: shows the help.</summary>
        public ShowHelpHandler oShowHelp;
        /// <summary>Set by the host: refreshes the workspace.</summary>
        public RefreshWorkspaceHandler oRefreshWorkspace;
        /// <summary>Set by the host: shows status texts.</summary>
        public StatusMessageHandler oStatusMessage;
        /// <summary>Set by the host: shows or hides its progress bar.</summary>
        public ProgressBarHandler oProgressBar;
        /// <summary>Screens that show documents add themselves here to follow check-out changes.</summary>
        public RefreshCheckOutStatus oRefreshCheckOutStatus;

        /// <summary>Shows the help of the program.</summary>
        public void ShowHelp_Event()
        {
            if (oShowHelp != null) oShowHelp();
        }

        /// <summary>Asks the host to refresh its workspace.</summary>
        public void RefreshWorkspace_Event(RefreshWS eRefresh, int iObjectId, int iObjectType, int iParentId, bool bSelect)
        {
            if (oRefreshWorkspace != null) oRefreshWorkspace(eRefresh, iObjectId, iObjectType, iParentId, bSelect);
        }

        /// <summary>Shows or hides the host's progress bar.</summary>
        public bool ShowProgressBar
        {
            get { return m_bShowProgressBar; }
            set
            {
                m_bShowProgressBar = value;
                if (oProgressBar != null) oProgressBar(value);
            }
        }

        /// <summary>Shows a status text; without a text the status is cleared.</summary>
        public void Msg(string sMessage = "")
        {
            if (oStatusMessage != null) oStatusMessage(sMessage ?? string.Empty);
            else if (!string.IsNullOrEmpty(sMessage)) Trace.WriteLine(sMessage);
        }

        /// <summary>Shows the details of a document.</summary>
        public void ShowDocDetails(int iDocId)
        {
            if (oIShowObj != null) oIShowObj.ShowDocumentDetails(iDocId);
        }

        /// <summary>Shows the details of a task.</summary>
        public void Show_TaskDetails(int iTaskId)
        {
            if (oIShowObj != null) oIShowObj.ShowTaskDetails(iTaskId, 0);
        }

        /// <summary>Shows the details of a part.</summary>
        public void ShowPartDetails(int iPartId)
        {
            if (oIShowObj != null) oIShowObj.ShowPartDetails(iPartId);
        }

        /// <summary>Shows a transmittal.</summary>
        public void Show_Transmittal(int iTransmittalId, Enumerators.Objects eObject)
        {
            if (oIShowObj != null) oIShowObj.ShowTransmittal(iTransmittalId, eObject);
        }

        /// <summary>
        /// True when the external application is installed: its program path is set in the
        /// settings (AutoVewPath / AutoDeskPath) and the file exists.
        /// </summary>
        public bool Is_ApplicationExists(ExternalApplication eApplication)
        {
            string sPath = ConfigurationManager.AppSettings[eApplication.ToString() + "Path"];
            return !string.IsNullOrEmpty(sPath) && File.Exists(sPath);
        }

        /// <summary>Releases the controls of a closing form.</summary>
        public void DisposeDevExpressObjects(Form oForm)
        {
            // The grids and editors are plain WinForms controls: the form disposes them with itself.
        }

        #endregion

        #region Messages and localisation

        /// <summary>
        /// The text of a message by its number; the text given is the text of the default language,
        /// which is the only one configured.
        /// </summary>
        public string GetMessage(string sDefaultText, int iMessageId, bool bInformation)
        {
            return sDefaultText ?? string.Empty;
        }

        /// <summary>
        /// Applies the captions of the user's language to a form. The captions in the forms are the
        /// default language, which is the only one configured.
        /// </summary>
        public int Localize(Form oForm, Enumerators.FormID eFormId)
        {
            return 1;
        }

        #endregion

        #region Error log

        /// <summary>
        /// Writes an error to the log file (ErrorLog.txt under LocalUserAppDataPath) and to Trace.
        /// </summary>
        public void ErrorLog(string sDetail, string sMessage, string sFunction, string sForm, string sModule)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            sb.Append(" [").Append((sModule ?? string.Empty).Trim()).Append("] ");
            sb.Append((sForm ?? string.Empty).Trim()).Append('.').Append((sFunction ?? string.Empty).Trim());
            sb.Append(" (").Append(LoginName).Append("): ").Append(sMessage).AppendLine();
            if (!string.IsNullOrEmpty(sDetail) && sDetail != sMessage) sb.AppendLine(sDetail);
            Trace.Write(sb.ToString());
            try
            {
                File.AppendAllText(Path.Combine(LocalUserAppDataPath, "ErrorLog.txt"), sb.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes an operation to OPERATION_LOG. 1 on success, -1 with the error in rsErr.
        /// </summary>
        public int WriteLog(Enumerators.LogOperations eOperation, Enumerators.Objects eObject, int iObjectId, int iVersionId, int iRelatedObjectId, string sDescription, ref string rsErr)
        {
            try
            {
                using (TSqlConnection oConn = OpenConnection())
                {
                    oConn.BeginTransaction();
                    object oId = oConn.Scalar("SELECT COALESCE(MAX(OPERATION_ID), 0) + 1 FROM OPERATION_LOG");
                    oConn.NonQuery("INSERT INTO OPERATION_LOG (OPERATION_ID, OPERATION_TYPE, OBJECT_TYPE, OBJECT_ID, LOGIN_NAME, LOG_TIME, DESCRIPTION, RELATED_OBJ_ID, RELATED_OBJ_TYPE) " +
                        "VALUES ($1, $2, $3, $4, $5, LOCALTIMESTAMP, $6, $7, $8)",
                        Convert.ToInt32(oId, CultureInfo.InvariantCulture), (int)eOperation, (int)eObject, iObjectId, LoginName,
                        sDescription ?? string.Empty, iRelatedObjectId, (int)eObject);
                    oConn.Commit();
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = DbMessage(ex);
                return -1;
            }
        }

        #endregion

        #region Parameter queries

        /// <summary>
        /// Runs a PostgreSQL query with positional parameters ($1, $2 ...) and returns its rows with
        /// upper-case column names. 1 on success, -1 with the error in rsErr.
        /// </summary>
        internal int QueryParams(string sSql, ref DataTable roDt, ref string rsErr, params object[] aoParams)
        {
            try
            {
                using (Npgsql.NpgsqlConnection oConn = new Npgsql.NpgsqlConnection(ConnectionString))
                using (Npgsql.NpgsqlCommand oCmd = new Npgsql.NpgsqlCommand(sSql, oConn))
                {
                    if (aoParams != null)
                        foreach (object o in aoParams) oCmd.Parameters.Add(new Npgsql.NpgsqlParameter { Value = o ?? DBNull.Value });
                    oConn.Open();
                    using (Npgsql.NpgsqlDataReader oRdr = oCmd.ExecuteReader()) roDt = TSqlConnection.Fill(oRdr);
                    roDt.TableName = "Table";
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = DbMessage(ex);
                return -1;
            }
        }

        /// <summary>
        /// Runs a PostgreSQL statement with positional parameters ($1, $2 ...). The rows affected,
        /// or -1 with the error in rsErr.
        /// </summary>
        internal int ExecuteParams(string sSql, ref string rsErr, params object[] aoParams)
        {
            try
            {
                using (TSqlConnection oConn = OpenConnection())
                    return oConn.NonQuery(sSql, aoParams);
            }
            catch (Exception ex)
            {
                rsErr = DbMessage(ex);
                return -1;
            }
        }

        /// <summary>
        /// Runs the queries, each with the same positional parameters, into a new DataSet, one table
        /// per query (Table, Table1, ...). 1 on success, -1 with the error in rsErr.
        /// </summary>
        internal int QueryParams(string[] saSql, ref DataSet roDs, ref string rsErr, params object[] aoParams)
        {
            DataSet oDs = new DataSet();
            foreach (string sSql in saSql)
            {
                DataTable oDt = null;
                if (QueryParams(sSql, ref oDt, ref rsErr, aoParams) != 1) return -1;
                oDt.TableName = oDs.Tables.Count == 0 ? "Table" : "Table" + oDs.Tables.Count;
                oDs.Tables.Add(oDt);
            }
            roDs = oDs;
            return 1;
        }

        /// <summary>
        /// Runs the statements, each with its positional parameters, in one transaction. The rows
        /// affected, or -1 (all rolled back) with the error in rsErr.
        /// </summary>
        internal int ExecuteParams(List<KeyValuePair<string, object[]>> lstSql, ref string rsErr)
        {
            try
            {
                int iRows = 0;
                using (TSqlConnection oConn = OpenConnection())
                {
                    oConn.BeginTransaction();
                    foreach (KeyValuePair<string, object[]> oStatement in lstSql)
                        iRows += oConn.NonQuery(oStatement.Key, oStatement.Value);
                    oConn.Commit();
                }
                return iRows;
            }
            catch (Exception ex)
            {
                rsErr = DbMessage(ex);
                return -1;
            }
        }

        #endregion

        #region Conversions

        /// <summary>The integer value of a text; 0 when it is not a number.</summary>
        public int ConvertToInt(string sValue)
        {
            int iValue;
            if (sValue == null) return 0;
            if (int.TryParse(sValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue)) return iValue;
            decimal dValue;
            if (decimal.TryParse(sValue.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out dValue)) return (int)dValue;
            return 0;
        }

        /// <summary>True when the text is a number.</summary>
        public static bool IsNumeric(string sValue)
        {
            double dValue;
            return !string.IsNullOrEmpty(sValue) && double.TryParse(sValue.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out dValue);
        }

        /// <summary>
        /// Converts a mail text between the editor's HTML and the stored form. With bToStore the
        /// editor's HTML document is reduced to its body, escaped tags (&amp;lt;&amp;lt;TAG&amp;gt;&amp;gt;) become
        /// &lt;&lt;TAG&gt;&gt; again and a body without text gives "". Without bToStore the stored
        /// text is made into an HTML document for the editor, its tags escaped. oTagValues, when
        /// given (IDictionary of tag to value), fills the tags.
        /// </summary>
        public string ReplaceTags(string sText, bool bToStore, ref string rsErr, object oTagValues = null)
        {
            try
            {
                string s = sText ?? string.Empty;
                if (bToStore)
                {
                    Match m = Regex.Match(s, @"<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (m.Success) s = m.Groups[1].Value;
                    s = s.Replace("&lt;&lt;", "<<").Replace("&gt;&gt;", ">>").Trim();
                    string sPlain = Regex.Replace(s, @"<[^<>]*>|&nbsp;", string.Empty).Trim();
                    if (sPlain.Length == 0) s = string.Empty;
                }
                else
                {
                    bool bHtml = Regex.IsMatch(s, @"<(html|body|p|div|br|table|span|font)\b", RegexOptions.IgnoreCase);
                    if (!bHtml) s = s.Replace("&", "&amp;").Replace("\r\n", "\n").Replace("\n", "<br>");
                    s = Regex.Replace(s, @"<<([A-Za-z0-9_ ]+)>>", "&lt;&lt;$1&gt;&gt;");
                    if (!Regex.IsMatch(s, @"<html\b", RegexOptions.IgnoreCase)) s = "<html><body>" + s + "</body></html>";
                }
                IDictionary oValues = oTagValues as IDictionary;
                if (oValues != null)
                {
                    foreach (DictionaryEntry de in oValues)
                    {
                        string sTag = Convert.ToString(de.Key, CultureInfo.InvariantCulture);
                        string sVal = Convert.ToString(de.Value, CultureInfo.InvariantCulture);
                        s = s.Replace("<<" + sTag + ">>", sVal).Replace("&lt;&lt;" + sTag + "&gt;&gt;", sVal);
                    }
                }
                return s;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return sText ?? string.Empty;
            }
        }

        #endregion

        #region Configuration

        /// <summary>
        /// A value of the system configuration (SYS_CONFIG); "" when the column or row is missing.
        /// </summary>
        public object get_SysConfigData(SysConfig_FieldName eField)
        {
            try
            {
                if (m_oDtSysConfig == null)
                {
                    DataSet oDs = null;
                    string sErr = string.Empty;
                    if (GetData(Native, new string[] { "*,SELECT * FROM SYS_CONFIG" }, ref oDs, ref sErr) != 1)
                    {
                        ErrorLog(sErr, sErr, "get_SysConfigData", "Tools", "Shared");
                        return string.Empty;
                    }
                    if (oDs == null || oDs.Tables.Count == 0) return string.Empty;
                    m_oDtSysConfig = oDs.Tables[0];
                }
                string sColumn = eField.ToString().ToUpperInvariant();
                if (m_oDtSysConfig.Rows.Count == 0 || !m_oDtSysConfig.Columns.Contains(sColumn)) return string.Empty;
                object oValue = m_oDtSysConfig.Rows[0][sColumn];
                return oValue == DBNull.Value ? string.Empty : oValue;
            }
            catch (Exception ex)
            {
                ErrorLog(ex.ToString(), ex.Message, "get_SysConfigData", "Tools", "Shared");
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads (iMode 0) or saves (iMode 1) the user's zoom level of the workflow diagram, kept in
        /// UserSettings.xml under LocalUserAppDataPath. 1 on success, -1 with the error in rsErr.
        /// </summary>
        public int ReadWriteWFZoomLevel(int iMode, ref int riZoomLevel, ref string rsErr)
        {
            string sFile = Path.Combine(LocalUserAppDataPath, "UserSettings.xml");
            if (iMode == 0)
            {
                string sValue = string.Empty;
                if (File.Exists(sFile) && Manager.ReadData("WORKFLOW", "ZOOM_LEVEL", ref sValue, sFile, ref rsErr) != 1) return -1;
                int iZoom;
                if (int.TryParse(sValue, out iZoom) && iZoom > 0) riZoomLevel = iZoom;
                WFZoomLevel = riZoomLevel;
                return 1;
            }
            WFZoomLevel = riZoomLevel;
            return Manager.WriteData("WORKFLOW", "ZOOM_LEVEL", riZoomLevel.ToString(CultureInfo.InvariantCulture), sFile, ref rsErr);
        }

        #endregion

        #region Files

        /// <summary>
        /// Checks that the file is stored on this client's file server (FILE_INDEX) or replicated to
        /// it (FILE_REPLICA). 1 when it is, -1 with the reason in rsErr.
        /// </summary>
        public int CanCopyFileToLocalServer(int iFileId, ref string rsErr)
        {
            try
            {
                using (TSqlConnection oConn = OpenConnection())
                {
                    object oCount = oConn.Scalar("SELECT (SELECT COUNT(*) FROM FILE_INDEX WHERE FILE_ID = $1 AND SERVER_ID = $2) + " +
                        "(SELECT COUNT(*) FROM FILE_REPLICA WHERE FILE_ID = $1 AND SERVER_ID = $2)", iFileId, ServerID);
                    if (oCount != null && Convert.ToInt32(oCount, CultureInfo.InvariantCulture) > 0) return 1;
                }
                rsErr = "The file is not available on this file server.";
                return -1;
            }
            catch (Exception ex)
            {
                rsErr = DbMessage(ex);
                return -1;
            }
        }

        /// <summary>Extensions of the file icons, in the order of objIconArray.</summary>
        public ArrayList objAListIcon { get; set; }

        /// <summary>
        /// The file icons: [0, i, 0] index, [0, i, 1] extension, [0, i, 2] the Icon.
        /// </summary>
        public object[,,] objIconArray { get; set; }

        /// <summary>
        /// Builds the file icon tables (objAListIcon, objIconArray) and adds the icons to the image
        /// list given (an ImageList), in the same order.
        /// </summary>
        public void LoadFilesIcons(object oImageList)
        {
            string[] saExt = { ".DOC", ".DOCX", ".XLS", ".XLSX", ".PPT", ".PPTX", ".PDF", ".TXT", ".DWG", ".DXF",
                               ".TIF", ".TIFF", ".JPG", ".JPEG", ".PNG", ".BMP", ".GIF", ".ZIP", ".XML", ".HTM", ".HTML", ".MSG" };
            ArrayList aList = new ArrayList();
            object[,,] oArray = new object[1, saExt.Length, 3];
            for (int i = 0; i < saExt.Length; i++)
            {
                Icon oIcon = SystemIcons.WinLogo;
                aList.Add(saExt[i]);
                oArray[0, i, 0] = i;
                oArray[0, i, 1] = saExt[i];
                oArray[0, i, 2] = oIcon;
                ImageList oImages = oImageList as ImageList;
                if (oImages != null)
                {
                    oImages.Images.Add(saExt[i], oIcon);
                }
            }
            objAListIcon = aList;
            objIconArray = oArray;
        }

        #endregion
    }
}
