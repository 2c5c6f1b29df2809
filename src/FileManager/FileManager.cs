using System;
using System.Data;
using System.IO;
using Shared;

namespace FileManager
{
    /// <summary>
    /// File manager functions used by the workflow screens: which viewer shows a file.
    /// </summary>
    public class FileManager
    {
        #region Member Variables
        private Tools oTools;
        #endregion

        #region Constructor
        /// <summary>
        /// FileManager constructor.
        /// </summary>
        public FileManager(ref Tools roTools)
        {
            oTools = roTools;
        }
        #endregion

        #region GetViewer
        /// <summary>
        /// The viewer configured for eViewMode (SYS_CONFIG.PREVIEW_VIEWER / VIEW_VIEWER; the plain
        /// viewer when none is set) and the folder of the help files. The object and file ids
        /// (-1 = none) are not used: one viewer serves every file.
        /// </summary>
        /// <returns>1 success, -1 failure</returns>
        public int GetViewer(int iObjectId, int iObjectType, int iFileId, Shared.Enumerators.ControlSettings.ViewMode eViewMode,
            ref Shared.Enumerators.ControlSettings.ViewerSettings reViewerSettings, ref string rsHelpLocation)
        {
            int iRetVal = -1;
            string sErr = string.Empty;
            DataSet oDs = new DataSet();
            try
            {
                reViewerSettings = Shared.Enumerators.ControlSettings.ViewerSettings.ONLYVIEWER;
                rsHelpLocation = Path.Combine(oTools.ApplicationPath ?? string.Empty, "Help");
                if (oTools.GetData(oTools.Native, new string[] { "*,SELECT * FROM SYS_CONFIG" }, ref oDs, ref sErr) != 1)
                    throw new Exception(sErr);
                string sColumn = eViewMode == Shared.Enumerators.ControlSettings.ViewMode.PREVIEW ? "PREVIEW_VIEWER" : "VIEW_VIEWER";
                if (oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0 && oDs.Tables[0].Columns.Contains(sColumn)
                    && oDs.Tables[0].Rows[0][sColumn] != DBNull.Value)
                {
                    int iViewer = oTools.ConvertToInt(Convert.ToString(oDs.Tables[0].Rows[0][sColumn]));
                    if (Enum.IsDefined(typeof(Shared.Enumerators.ControlSettings.ViewerSettings), iViewer))
                        reViewerSettings = (Shared.Enumerators.ControlSettings.ViewerSettings)iViewer;
                }
                iRetVal = 1;
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetViewer", "FileManager", "FileManager"); }
                catch { }
            }
            return iRetVal;
        }
        #endregion
    }
}
