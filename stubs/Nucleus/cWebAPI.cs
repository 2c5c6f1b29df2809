// Stands in for the application server's gateway (Nucleus_GateWay): its web API, answered from the database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Nucleus_GateWay.Masters;
using Nucleus_GateWay.Utilities;
using Shared;

namespace Nucleus_GateWay
{
    /// <summary>
    /// Web API of the application server. Requests carry the session token; a response with an
    /// empty token tells the caller that the session has expired.
    /// </summary>
    public class cWebAPI
    {
        #region Members

        private Tools oTools;
        private cNucleusData oData;

        #endregion

        #region Constructor

        /// <summary>
        /// Works with the logged-in Tools of the caller.
        /// </summary>
        public cWebAPI(ref Tools roTools)
        {
            oTools = roTools;
            oData = new cNucleusData(roTools);
        }

        #endregion

        #region Calls

        /// <summary>
        /// Sends a request to an API route ("Master/GetUnGuidedWorkflowStageDetails",
        /// "Master/RemoveUnGuidedWorkflowStage") and returns its response.
        /// </summary>
        public TRes Post<TReq, TRes>(string sRoute, TReq oRequest) where TRes : ResponseBase, new()
        {
            TRes oResponse = new TRes();
            oResponse.Token = string.Empty;
            oResponse.ProcessDetails = new List<ProcessDetail>();
            try
            {
                RequestBase oBase = oRequest as RequestBase;
                if (oBase == null || string.IsNullOrEmpty(oBase.Token) || string.IsNullOrEmpty(oTools.sToken) || oBase.Token != oTools.sToken)
                {
                    oResponse.ProcessDetails.Add(ProcessDetail.Failed(1, "The session has expired."));
                    return oResponse;
                }
                oResponse.Token = oTools.sToken;
                string sErr = string.Empty;
                switch ((sRoute ?? string.Empty).Trim().ToUpperInvariant())
                {
                    case "MASTER/GETUNGUIDEDWORKFLOWSTAGEDETAILS":
                        {
                            DataResponse oDataResponse = oResponse as DataResponse;
                            DataTable oDt = oData.Table("SELECT STAGE_ID, STAGE_NAME, APPROVAL_OF_STAGE, STAGE_TYPE FROM WF_UNGUIDED_STAGE_MSTR ORDER BY STAGE_NAME", ref sErr);
                            if (oDt == null || oDataResponse == null)
                            {
                                oResponse.ProcessDetails.Add(ProcessDetail.Failed(1, oDt == null ? sErr : "Wrong response type for " + sRoute + "."));
                                break;
                            }
                            oDataResponse.DataList = oDt.Rows.Cast<DataRow>()
                                .Select(r => oDt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => r[c] == DBNull.Value ? null : r[c]))
                                .ToList();
                            oResponse.ProcessDetails.Add(new ProcessDetail { PROCESS_ID = 1, ProcessStatus = 1 });
                            break;
                        }
                    case "MASTER/REMOVEUNGUIDEDWORKFLOWSTAGE":
                        {
                            UnGuidedWorkflowStageRequest oStages = oRequest as UnGuidedWorkflowStageRequest;
                            List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                            if (oStages != null && oStages.unGuidedWorkflowStages != null)
                                foreach (UnGuidedWorkflowStage oStage in oStages.unGuidedWorkflowStages)
                                    oSql.Add(cNucleusData.Sql("DELETE FROM WF_UNGUIDED_STAGE_MSTR WHERE STAGE_ID = $1", oStage.STAGE_ID));
                            if (oSql.Count == 0)
                                oResponse.ProcessDetails.Add(ProcessDetail.Failed(1, "No stage was given."));
                            else if (oData.Execute(oSql, ref sErr) != 1)
                                oResponse.ProcessDetails.Add(ProcessDetail.Failed(1, sErr));
                            else
                                oResponse.ProcessDetails.Add(new ProcessDetail { PROCESS_ID = 1, ProcessStatus = 1 });
                            break;
                        }
                    default:
                        oResponse.ProcessDetails.Add(ProcessDetail.Failed(1, "Unknown request " + sRoute + "."));
                        break;
                }
            }
            catch (Exception ex)
            {
                oResponse.ProcessDetails.Clear();
                oResponse.ProcessDetails.Add(ProcessDetail.Failed(1, ex.Message));
                oTools.ErrorLog(ex.ToString(), ex.Message, "Post", "cWebAPI", "Nucleus_GateWay");
            }
            return oResponse;
        }

        /// <summary>
        /// The rows of a response's data list as the first table of a DataSet; the column types
        /// follow the first value given for each column.
        /// </summary>
        public DataSet ConvertDataListToDataSet(List<Dictionary<string, object>> oDataList)
        {
            DataSet oDs = new DataSet();
            DataTable oDt = oDs.Tables.Add("DATA");
            if (oDataList == null)
                return oDs;
            foreach (Dictionary<string, object> oRow in oDataList)
                foreach (KeyValuePair<string, object> oField in oRow)
                {
                    if (!oDt.Columns.Contains(oField.Key))
                    {
                        object oFirst = oDataList.Select(r => r.ContainsKey(oField.Key) ? r[oField.Key] : null).FirstOrDefault(v => v != null);
                        oDt.Columns.Add(oField.Key, oFirst == null ? typeof(string) : oFirst.GetType());
                    }
                }
            foreach (Dictionary<string, object> oRow in oDataList)
            {
                DataRow oDr = oDt.NewRow();
                foreach (KeyValuePair<string, object> oField in oRow)
                    oDr[oField.Key] = oField.Value ?? DBNull.Value;
                oDt.Rows.Add(oDr);
            }
            oDs.AcceptChanges();
            return oDs;
        }

        #endregion
    }

    /// <summary>
    /// Return codes of the network layer.
    /// </summary>
    public class cNetworkConstants
    {
        /// <summary>Results of a call sent over the network.</summary>
        public enum ReturnCode { Success = 1, Error = -1, InterfaceError = -2, SendFailed = -3 }
    }

    /// <summary>
    /// Error log of the application server (the module logs through Tools.ErrorLog).
    /// </summary>
    public class cErrorLog
    {
    }
}

namespace Nucleus_GateWay.Utilities
{
    /// <summary>Status values of the web API.</summary>
    public static class Status
    {
        /// <summary>The call succeeded.</summary>
        public const int OK = 1;
    }

    /// <summary>Common part of every request: the session token.</summary>
    public class RequestBase
    {
        /// <summary>Session token of the caller.</summary>
        public string Token { get; set; } = string.Empty;
    }

    /// <summary>Common part of every response: the token (empty when the session expired) and the result of each process.</summary>
    public class ResponseBase
    {
        /// <summary>Session token; empty when the session has expired.</summary>
        public string Token { get; set; } = string.Empty;
        /// <summary>Result of each process of the request.</summary>
        public List<ProcessDetail> ProcessDetails { get; set; } = new List<ProcessDetail>();
    }

    /// <summary>A property filter of a data request.</summary>
    public class ObjectProperty
    {
        /// <summary>Name of the property.</summary>
        public string PROPERTY { get; set; }
        /// <summary>Value of the property.</summary>
        public object PROPERTY_VALUE { get; set; }
    }

    /// <summary>Request for master data.</summary>
    public class DataRequest : RequestBase
    {
        /// <summary>Property filters.</summary>
        public List<ObjectProperty> objectProperties { get; set; } = new List<ObjectProperty>();
    }

    /// <summary>Master data answer: the rows as name/value lists.</summary>
    public class DataResponse : ResponseBase
    {
        /// <summary>The rows.</summary>
        public List<Dictionary<string, object>> DataList { get; set; } = new List<Dictionary<string, object>>();
    }

    /// <summary>Answer of a request that changes data.</summary>
    public class ProcessResponse : ResponseBase
    {
    }

    /// <summary>Result of one process.</summary>
    public class ProcessDetail
    {
        /// <summary>Process of the request.</summary>
        public int PROCESS_ID { get; set; }
        /// <summary>1 done, -1 failed.</summary>
        public int ProcessStatus { get; set; }
        /// <summary>Why the process failed.</summary>
        public List<ErrorDetail> ErrorDetails { get; set; } = new List<ErrorDetail>();

        /// <summary>A failed process with its message.</summary>
        public static ProcessDetail Failed(int iProcessId, string sMessage)
        {
            ProcessDetail oDetail = new ProcessDetail { PROCESS_ID = iProcessId, ProcessStatus = -1 };
            oDetail.ErrorDetails.Add(new ErrorDetail { ErrorMsg = sMessage });
            return oDetail;
        }
    }

    /// <summary>One error of a process.</summary>
    public class ErrorDetail
    {
        /// <summary>The message.</summary>
        public string ErrorMsg { get; set; }
    }
}

namespace Nucleus_GateWay.Masters
{
    using Nucleus_GateWay.Utilities;

    /// <summary>A stage of manual (unguided) workflows.</summary>
    public class UnGuidedWorkflowStage
    {
        /// <summary>Process of the request.</summary>
        public int PROCESS_ID { get; set; }
        /// <summary>What is done with the stage (2 removes it).</summary>
        public int OPERATION_ID { get; set; }
        /// <summary>Stage id.</summary>
        public int STAGE_ID { get; set; }
    }

    /// <summary>Request that changes manual workflow stages.</summary>
    public class UnGuidedWorkflowStageRequest : RequestBase
    {
        /// <summary>The stages.</summary>
        public List<UnGuidedWorkflowStage> unGuidedWorkflowStages { get; set; } = new List<UnGuidedWorkflowStage>();
    }
}
