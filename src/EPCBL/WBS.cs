using System;
using System.Data;
using Shared;

namespace EPCBL
{
    /// <summary>
    /// Work breakdown structure functions used by the workflow screens.
    /// </summary>
    public class WBS
    {
        #region Member Variables
        private Tools oTools;
        #endregion

        #region Constructor
        /// <summary>
        /// WBS constructor.
        /// </summary>
        public WBS(ref Tools roTools)
        {
            oTools = roTools;
        }
        #endregion

        #region GetObjectDetails
        /// <summary>
        /// The objects linked to task iTaskId (WBS_OBJECTS): TASK_ID, OBJECT_ID, OBJECT_TYPE,
        /// LINK_TYPE, with the document number and sheet of linked documents (DOC_NO, SHEET_NO).
        /// </summary>
        /// <returns>1 success, -1 failure (rsErr)</returns>
        public int GetObjectDetails(int iTaskId, ref DataSet roDs, ref string rsErr)
        {
            int iRetVal = -1;
            try
            {
                string[] saSql = new string[1];
                saSql[0] = "SELECT WO.TASK_ID, WO.OBJECT_ID, WO.OBJECT_TYPE, WO.LINK_TYPE, D.IDOC_ID AS DOC_ID, D.DOC_NO, D.SHEET_NO"
                    + " FROM WBS_OBJECTS WO LEFT OUTER JOIN DOC_INFO D ON D.IDOC_ID = WO.OBJECT_ID AND WO.OBJECT_TYPE = 0"
                    + " WHERE WO.TASK_ID = $1";
                iRetVal = oTools.QueryParams(saSql, ref roDs, ref rsErr, iTaskId);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "GetObjectDetails", "WBS", "EPCBL"); }
                catch { }
            }
            return iRetVal;
        }
        #endregion
    }
}
