using System;
using System.Data;
using System.Windows.Forms;
using Shared;

namespace Workflow
{
    public partial class frmHost
    {
        #region Send jobs

        /// <summary>
        /// The send form (CommonSearch.ShowWorkFlow, SendOption), the workspace preview and the
        /// host's document functions (oTools.oIShowObj).
        /// </summary>
        private void RegisterSendJobs()
        {
            oTools.oIShowObj = new HostShowObjects(oTools);
            AddJob(mnuCalls, "ShowWorkFlow", true, (iObjectId, sObjectType) => ShowWorkFlow(iObjectId, sObjectType, cWorkFlow.DefaultWorkflowTab.Send));
            AddJob(mnuCalls, "SendOption", true, (iObjectId, sObjectType) => SendOption(iObjectId, sObjectType, cWorkFlow.SendOption.Forward));
            AddJob(mnuScreens, "frmWorkspacePreview", true, (iObjectId, sObjectType) =>
            {
                frmWorkspacePreview ofPreview = CreateWorkspacePreview(iObjectId, sObjectType);
                if (ofPreview == null)
                    return -1;
                ofPreview.Show();
                return ofPreview.LoadWF();
            });
        }

        /// <summary>
        /// CommonSearch.ShowWorkFlow for an object: opens the send form on eTab. 1 / -1 with the
        /// reason shown.
        /// </summary>
        public int ShowWorkFlow(int iObjectId, string sObjectType, cWorkFlow.DefaultWorkflowTab eTab)
        {
            string sErr = string.Empty;
            CommonSearch oCommon = new CommonSearch(ref oTools);
            int iRetVal = oCommon.ShowWorkFlow(eTab, iObjectId, sObjectType, ref sErr);
            if (iRetVal != 1 && sErr.Length > 0)
                MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return iRetVal;
        }

        /// <summary>
        /// CommonSearch.SendOption for the logged-in user's pending rows of an object (forward,
        /// reject, complete, close). 1 / -1 with the reason shown.
        /// </summary>
        public int SendOption(int iObjectId, string sObjectType, cWorkFlow.SendOption eOption)
        {
            string sErr = string.Empty;
            int iFormOperation = 0;
            DataSet oDsRouting = new DataSet();
            cWorkFlow oWF = new cWorkFlow(ref oTools);
            int iRetVal = oWF.GetWorkSpaceObj(ref oDsRouting, sObjectType, iObjectId, ref sErr);
            if (iRetVal == 1)
            {
                CommonSearch oCommon = new CommonSearch(ref oTools);
                iRetVal = oCommon.SendOption(oDsRouting, eOption, ref iFormOperation, ref sErr);
            }
            if (iRetVal != 1 && sErr.Length > 0)
                MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return iRetVal;
        }

        /// <summary>
        /// The preview of a workspace item: the object, its revision and the logged-in user's
        /// pending routing rows, with the send/forward buttons answered by the send form and
        /// complete/close by CompleteOrClose.
        /// </summary>
        public frmWorkspacePreview CreateWorkspacePreview(int iObjectId, string sObjectType)
        {
            string sErr = string.Empty;
            try
            {
                // The workspace row of the item (cWorkFlow.GetWorkSpaceObj, which the send form of
                // Show Workflow reads), with the document's numbers and who sent it (USER_NAME).
                DataSet oDsRouting = new DataSet();
                cWorkFlow oWF = new cWorkFlow(ref oTools);
                if (oWF.GetWorkSpaceObj(ref oDsRouting, sObjectType, iObjectId,
                    ", RH.STATUS, CASE WHEN RH.ROUTE_SUB_TYPE = 0 THEN 'Forwarded' ELSE 'Routed' END AS OPERATION_TYPE, RH.SENT_BY AS USER_NAME, " +
                    " DI.DOC_NO, DI.SHEET_NO, DI.ORDER_ID, DI.GENO_KEY AS DOC_GENO_KEY, '' AS CLIENT_DOC_NO, '' AS VENDOR_DOC_NO, 0 AS MIN_VALUE",
                    " LEFT OUTER JOIN DOC_INFO DI ON DI.IDOC_ID = WR.OBJECT_ID AND WR.OBJECT_TYPE = 'DOC' ", ref sErr) != 1)
                    throw new Exception(sErr);
                frmWorkspacePreview ofPreview = new frmWorkspacePreview(ref oTools);
                ofPreview.iObjId = iObjectId;
                ofPreview.sObjType = sObjectType;
                ofPreview.oDsWFRouting = oDsRouting;
                // Guided or manual as the preview's own callers read it: team above 1 guided, 1 manual.
                int iTeamId = 0;
                if (oWF.GetTeamId(iObjectId, sObjectType, ref iTeamId, ref sErr) != 1)
                    throw new Exception(sErr);
                ofPreview.isGuided = iTeamId > 1 ? 1 : (iTeamId == 1 ? 0 : -1);
                if (sObjectType == "DOC")
                {
                    DataSet oDsDoc = new DataSet();
                    if (oTools.QueryParams(new string[] { "SELECT INT_REV_NO, VERSION_NO, DOC_NO FROM DOC_INFO WHERE IDOC_ID = $1" }, ref oDsDoc, ref sErr, iObjectId) != 1)
                        throw new Exception(sErr);
                    if (oDsDoc.Tables.Count > 0 && oDsDoc.Tables[0].Rows.Count > 0)
                    {
                        ofPreview.sRefNo = oDsDoc.Tables[0].Rows[0]["DOC_NO"].ToString();
                        ofPreview.iObjRevNo = oTools.ConvertToInt(oDsDoc.Tables[0].Rows[0]["INT_REV_NO"].ToString());
                        ofPreview.iVersionNo = oTools.ConvertToInt(oDsDoc.Tables[0].Rows[0]["VERSION_NO"].ToString());
                    }
                }
                ofPreview.evtShowWorkflow += (iOperation) => PreviewShowWorkflow(iObjectId, sObjectType, iOperation);
                return ofPreview;
            }
            catch (Exception ex)
            {
                oTools.ErrorLog(ex.ToString(), ex.Message, "CreateWorkspacePreview", this.Name, "Workflow");
                MessageBox.Show(ex.Message, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
        }

        /// <summary>
        /// Answers the preview's buttons: 0 send, 1 forward, 3 complete, 4 close.
        /// </summary>
        public int PreviewShowWorkflow(int iObjectId, string sObjectType, int iOperation)
        {
            switch (iOperation)
            {
                case Enumerators.Workflow.Send:
                    return ShowWorkFlow(iObjectId, sObjectType, cWorkFlow.DefaultWorkflowTab.Send);
                case Enumerators.Workflow.Forward:
                    return SendOption(iObjectId, sObjectType, cWorkFlow.SendOption.Forward);
                case 3:
                    return CompleteOrClose(iObjectId, sObjectType, false);
                case 4:
                    return CompleteOrClose(iObjectId, sObjectType, true);
                default:
                    return -1;
            }
        }

        /// <summary>
        /// The preview's Complete (cSendObjects.ValidateOnComplete, then CompleteObject) or Close
        /// (cWorkFlow.CloseRoute) on the logged-in user's workspace rows of the item. 1 / -1 with
        /// the refusal shown.
        /// </summary>
        public int CompleteOrClose(int iObjectId, string sObjectType, bool bClose)
        {
            string sErr = string.Empty;
            DataSet oDsWS = new DataSet();
            cWorkFlow oWF = new cWorkFlow(ref oTools);
            int iRetVal = oWF.GetWorkSpaceObj(ref oDsWS, sObjectType, iObjectId, ref sErr);
            if (iRetVal == 1)
                iRetVal = oWF.CheckEntryStillThere(oDsWS, ref sErr);
            if (iRetVal == 1 && bClose)
                iRetVal = oWF.CloseRoute(oDsWS.Tables[0], ref sErr);
            else if (iRetVal == 1)
            {
                cSendObjects oSend = new cSendObjects(ref oTools);
                DataRow oDr = oDsWS.Tables[0].Rows[0];
                iRetVal = oSend.ValidateOnComplete(oDsWS, sObjectType + " " + iObjectId, sObjectType, ref sErr);
                if (iRetVal == 1)
                    iRetVal = oSend.CompleteObject(oTools.ConvertToInt(oDr["RUN_ID"].ToString()), oTools.ConvertToInt(oDr["ROUTING_ID"].ToString()),
                        oDr["GUIDED_UNGUIDED"].ToString() == "1" ? cWorkFlow.WorkflowType.SendGuided : cWorkFlow.WorkflowType.SendUnguided,
                        oDsWS, new DataTable(), new DataTable(), null, ref sErr);
            }
            if (iRetVal != 1 && sErr.Length > 0)
                MessageBox.Show(sErr, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return iRetVal;
        }

        #endregion
    }
}
