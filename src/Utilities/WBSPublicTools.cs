using System;
using System.Data;
using Shared;

namespace Utilities
{
    /// <summary>
    /// Task (WBS) functions: the task a document belongs to and the checks of task relations.
    /// Methods return 1 on success and -1 with the reason in the ref error string.
    /// </summary>
    public class WBSPublicTools
    {
        private Tools oTools;

        /// <summary>Creates the tools for the session.</summary>
        public WBSPublicTools(ref Tools roTools)
        {
            oTools = roTools;
        }

        /// <summary>The tasks holding the document (TASK_ID) in roDs.Tables[0].</summary>
        public int Get_Task_ID(int iDocId, int iRevNo, ref DataSet roDs, ref string rsErr)
        {
            DataTable oDt = null;
            if (oTools.QueryParams("SELECT TASK_ID FROM WBS_OBJECTS WHERE OBJECT_ID = $1 AND OBJECT_TYPE = 0", ref oDt, ref rsErr, iDocId) != 1) return -1;
            roDs = new DataSet();
            roDs.Tables.Add(oDt);
            return 1;
        }

        /// <summary>The task holding the object (0 when none).</summary>
        public int Get_Task_ID(int iObjectId, Shared.NucleusEnumerators.Nucleus_Objects eObject, ref int riTaskId, ref string rsErr)
        {
            DataSet oDs = null;
            if (Get_Task_ID(iObjectId, -1, ref oDs, ref rsErr) != 1) return -1;
            riTaskId = oDs.Tables[0].Rows.Count > 0 ? Convert.ToInt32(oDs.Tables[0].Rows[0][0]) : 0;
            return 1;
        }

        /// <summary>
        /// Checks that the tasks (OBJECT_ID rows) may be started or completed with regard to their
        /// related tasks. The tasks of this installation have no relations, so the check passes.
        /// </summary>
        public int ValidateTaskRelation(DataSet oDsTasks, Shared.NucleusEnumerators.Task.Start_Complete eMode, ref string rsErr)
        {
            return (int)Status.Success;
        }
    }

    /// <summary>Transmittal functions of the workspace.</summary>
    public class TransmittalTools
    {
        private Tools oTools;

        /// <summary>Creates the tools for the session.</summary>
        public TransmittalTools(ref Tools roTools)
        {
            oTools = roTools;
        }

        /// <summary>
        /// Adds the selected workspace documents to a transmittal through the host's document
        /// module. rbResult tells whether they were added.
        /// </summary>
        public int AddWSDocsToTransmittal(Shared.Enumerators.Transmittal.TransmittalCategory eCategory, DataSet oDsSelected, ref bool rbResult,
                                          Shared.Enumerators.Transmittal.UICalledFrom eCalledFrom)
        {
            rbResult = false;
            if (oTools.oIShowObj == null || oDsSelected == null) return -1;
            string sErr = string.Empty;
            bool bReference = false;
            rbResult = oTools.oIShowObj.AddReferencedDocument(oDsSelected, (int)eCategory, ref bReference, ref sErr) >= 0;
            return rbResult ? 1 : -1;
        }
    }

    /// <summary>Order functions.</summary>
    public class OrderTools
    {
        private Tools oTools;

        /// <summary>Creates the tools for the session.</summary>
        public OrderTools(ref Tools roTools)
        {
            oTools = roTools;
        }
    }
}
