using System;

namespace Shared
{
    /// <summary>
    /// Loads the customer extensions of a screen or class when it starts. The installation has no
    /// customer extensions, so Initialise finds none and reports success.
    /// </summary>
    public class CWEIManager
    {
        #region Types
        /// <summary>Result codes of Initialise.</summary>
        public enum ErrorCode { CWEIMANAGER_FAILURE = -1, CWEIMANAGER_SUCCESS = 1 }
        #endregion

        private Tools oTools;

        /// <summary>Creates the manager for the session.</summary>
        public CWEIManager(ref Tools roTools)
        {
            oTools = roTools;
        }

        /// <summary>
        /// Attaches the extensions registered for the module and form to the instance. 1 on success,
        /// -1 with the reason in rsErr.
        /// </summary>
        public int Initialise(string sModuleName, string sFormName, ref object roInstance, ref string rsErr)
        {
            try
            {
                if (roInstance == null)
                {
                    rsErr = "No instance given for " + sModuleName + "/" + sFormName + ".";
                    return (int)ErrorCode.CWEIMANAGER_FAILURE;
                }
                return (int)ErrorCode.CWEIMANAGER_SUCCESS;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                if (oTools != null) oTools.ErrorLog(ex.ToString(), ex.Message, "Initialise", "CWEIManager", "Shared");
                return (int)ErrorCode.CWEIMANAGER_FAILURE;
            }
        }
    }
}
