// Stands in for the application server's gateway (Nucleus_GateWay): file upload to the server's file store.
using System;
using System.IO;
using Shared;

namespace Nucleus_GateWay
{
    /// <summary>
    /// File calls of the application server.
    /// </summary>
    public class cFileManager
    {
        #region Members

        private Tools oTools;

        #endregion

        #region Constructor

        /// <summary>
        /// Works with the logged-in Tools of the caller.
        /// </summary>
        public cFileManager(ref Tools roTools)
        {
            oTools = roTools;
        }

        #endregion

        #region Upload

        /// <summary>
        /// Copies a local file into the server's file store (folder SERVER FILES of the
        /// application). rsServerPath receives the stored file, riFileExist 1 when a file of that
        /// name was already there (it is replaced). 1 on success, -1 with the reason in rsErr.
        /// </summary>
        public int UploadFile(string sLocalFile, ref string rsServerPath, ref int riFileExist, ref string rsErr, int iServerId, object oProgress)
        {
            try
            {
                if (string.IsNullOrEmpty(sLocalFile) || !File.Exists(sLocalFile))
                {
                    rsErr = "The file " + sLocalFile + " does not exist.";
                    return -1;
                }
                string sStore = Path.Combine(oTools.ApplicationPath, "SERVER FILES");
                if (!Directory.Exists(sStore))
                    Directory.CreateDirectory(sStore);
                rsServerPath = Path.Combine(sStore, Path.GetFileName(sLocalFile));
                riFileExist = File.Exists(rsServerPath) ? 1 : 0;
                File.Copy(sLocalFile, rsServerPath, true);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "UploadFile", "cFileManager", "Nucleus_GateWay");
                return -1;
            }
        }

        #endregion
    }
}
