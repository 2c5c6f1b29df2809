using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Shared;
using WMsg;

namespace Workflow
{
    public partial class frmSendObject : Form
    {
        #region Enumerations

        /// <summary>
        /// Kind of document attached to a routing step from the attachment menu.
        /// </summary>
        private enum AssociatedDocTypes
        {
            Attachment = 1,
            Comments = 2,
            Markup = 3,
            ClntAttachment = 4,
            Specifications = 5,
            SquadCheck = 6
        }

        /// <summary>
        /// Attachment kind chosen in the send tab.
        /// </summary>
        private enum AttachLinkType
        {
            Attachment = 1,
            Comments = 2,
            MarkUp = 3,
            ClientComments = 4,
            Specter = 5,
            SquadCheck = 6
        }

        /// <summary>
        /// Attachment kind chosen in the ribbon.
        /// </summary>
        private enum DocumentAttachmentFromRibbon
        {
            eAttachment = 1,
            eClientComments = 2,
            eMarkUp = 3,
            ePreference = 4,
            eSpecter = 5,
            eSquadcheck = 6
        }

        /// <summary>
        /// Document type of a document created from a routing step.
        /// </summary>
        private enum CUSTOMER_DOC_TYPE
        {
            REGULAR_DOC = 0,
            CUSTOMER_SUBMITTAL = 1,
            TASKDELIVERABLE = 2
        }

        /// <summary>
        /// Association kind between a document and the routed object.
        /// </summary>
        private enum DOC_ASSO_TYPE
        {
            DOC_TASK_RELATION = 1,
            DOC_SUBMITTAL_RELATION = 2,
            GRAPHICSREFERENCEDOCS = 3
        }

        /// <summary>
        /// Order id of an object without an order.
        /// </summary>
        private enum WF_ORDER_NO_TEMPLATES
        {
            NO_ORDER_DEFINED = 0
        }

        /// <summary>
        /// Response of a step: the link type that leads to the next stages.
        /// </summary>
        private enum WF_RESPONSE
        {
            WF_APPROVE = 0,
            WF_REJECT = 1
        }

        /// <summary>
        /// What an unguided step of a document releases.
        /// </summary>
        private enum DOC_UNGUIDED_TRANS_REL_FINAL
        {
            DOC_UNGUIDED_NONE = 0,
            DOC_UNGUIDED_TRANSMITTAL = 1,
            DOC_UNGUIDED_FINAL = 2
        }

        #endregion

        #region Members

        private Tools oTools;
        private cWorkFlow oWF = null;
        private Utilities.MailTools oMT = null;
        private Nucleus_GateWay.cSecurity oNucSecurity = null;
        private Shared.NucleusEnumerators.ReturnCode_Nucleus eSuccess;
        private frmLogDetails ofLogDetails = null;
        private frmSendObjectAttachmentDetails ofSendObjAtt = null;
        private frmWorklfowPreview ofWfPreview = null;

        // What the form shows and how it was opened.
        private cWorkFlow.SendOption eSendOption = cWorkFlow.SendOption.Send;
        private cWorkFlow.SendUIOption eSendUIOtpion = cWorkFlow.SendUIOption.Send;
        private cWorkFlow.SendType eSendType = cWorkFlow.SendType.Routed;
        private cWorkFlow.WorkflowType eWFType = cWorkFlow.WorkflowType.SendGuided;
        private cWorkFlow.DefaultWorkflowTab eWorkflowTab = cWorkFlow.DefaultWorkflowTab.Send;
        private cWorkFlow.CalledFrom eCalledFrom = cWorkFlow.CalledFrom.Normal;
        private string msSObj = string.Empty;

        // Object and routing step.
        private int iObjectId = 0;
        private string sObjectType = string.Empty;
        private string sObjectName = string.Empty;
        private int iSelectedObjectId = 0;
        private int iObjectRevNo = 0;
        private int iRunId = 0;
        private int iRoutingId = 0;
        private int iRoutingSubId = 0;
        private int iWorkflowTeamId = 0;
        private int iObjectGuided = 0;
        private int iRHguided = 0;
        private int iIS_EXTERNAL = 0;
        private int iSiteWEI = 0;
        private int iCurrentSequence = 0;
        private int iFormOperation = 0;
        private int iTransQueued = 0;

        // Stages.
        private int iCurrentStageId = 0;
        private int iSelectedStageId = -1;
        private int iNextStageId = 0;
        private int iStageType = 0;
        private int iApprovalOfStage = 0;
        private int iConditionalStage = 0;
        private int iToUserStageId = 0;
        private int iCcUserStageId = 0;
        private int iParallelStageSelCount = 0;
        private int iUnguided_Next_Approval_Of_Stage = 0;
        private int iUnguided_Trans_Rel_Final = 0;
        private int iOverRidePlanDate = 0;
        private int iSendToProgMode = -1;
        private int vSelectedStageId = 0;
        private int ioDsNextStagesId = 0;
        private int ioDsSelectedStageId = 0;
        private int ioDsStageUsersIds = 0;
        private int ioDsToSelectedStageId = 0;
        private int ioDsCcSelectedStageId = 0;
        private int ioDsWSDetailsId = 0;
        private int ioDtDropDownNextsatgesId = 0;
        private decimal dTimeAllotNext = 0;
        private string sCurrentStageName = string.Empty;
        private string sNextStage = string.Empty;
        private string sNextStageName = string.Empty;

        /// <summary>
        /// Stage the object was in when the form closed, read back by the caller.
        /// </summary>
        public int iCurrStageId = 0;

        /// <summary>
        /// Stage picked in the form, read back by the caller.
        /// </summary>
        public int iSelStageId = 0;

        // Data of the form.
        private DataSet oDsWSDetails = new DataSet();
        private DataSet oDsRecallWSDetails = new DataSet();
        private DataSet oDsNextStages = new DataSet();
        private DataSet oDsNextStagesOriginal = new DataSet();
        private DataSet oDsSelectedStage = new DataSet();
        private DataSet oDsStageUsers = new DataSet();
        private DataSet oDsUnguideWFStages = new DataSet();
        private DataSet oDsActiveUsers = new DataSet();
        private DataSet oDsActiveGroupUsers = new DataSet();
        private DataSet oDsResponseDetails = new DataSet();
        private DataSet oDsCurAttachments = new DataSet();
        private DataSet oDsCache = new DataSet();
        private DataTable oDtToUser = new DataTable();
        private DataTable oDtCcUser = new DataTable();
        private DataTable oDtDropDownNextsatges = new DataTable();

        // Receivers, subject and mail.
        private string sToLoginNames = string.Empty;
        private string sCcLoginNames = string.Empty;
        private string sMailIdentifier = string.Empty;
        private string sOutlookSubject = string.Empty;
        private string sOutlookMessage = string.Empty;
        private string sActivateSubject = string.Empty;
        private string sActivateMessage = string.Empty;
        private string sResponseOK = string.Empty;
        private string sResponseRejected = string.Empty;
        private string sResponseMoreInfo = string.Empty;
        private string sSubjectOK = string.Empty;
        private string sSubjectRejected = string.Empty;
        private string sSubjectMoreInfo = string.Empty;
        private int iEnableOutlook = 0;
        private int iDefaultMailIntimation = 0;

        // Log and views.
        private int iActiveLogFileId = 0;
        private int iOldLogFileId = 0;
        private int imgIndex = -1;
        private string sViewId = string.Empty;
        private string sViewCache = string.Empty;
        private string sErr = string.Empty;

        // Flags.
        private bool bByPass = false;
        private bool bRecall = false;
        private bool bOnlyRecallOption = false;
        private bool bActivateDeactivate = false;
        private bool bCanCloseOnFailure = false;
        private bool bCheckToUser = true;
        private bool bCheckCc = true;
        private bool bStageSelectingFirstTime = true;
        private bool bToStageSelectingFirstTime = true;
        private bool bCcStageSelectingFirstTime = true;
        private bool bPlannedFDateChanged = false;
        private bool bRedirectRejectMoreInfo = false;
        private bool bRemoveAttachment = false;
        private bool bWFCompleted = false;

        /// <summary>
        /// Set by the caller when the form is opened from the document details page.
        /// </summary>
        public bool bIsCalledFromDocDetails = false;

        /// <summary>
        /// Set by the caller for an obsolete document.
        /// </summary>
        public bool bIsObsolette = false;

        /// <summary>
        /// Set by the caller for a revoked document without an active workflow.
        /// </summary>
        public bool bRevokedAndNoActiveWFlow = false;

        /// <summary>
        /// Whether the send tab is offered.
        /// </summary>
        public bool bShowSendTab = true;

        #endregion

        #region Properties

        /// <summary>
        /// Id of the object to send.
        /// </summary>
        public int ObjectID
        {
            get { return iObjectId; }
            set { iObjectId = value; }
        }

        /// <summary>
        /// Type of the object to send ("DOC", "TSK", ...).
        /// </summary>
        public string ObjectType
        {
            get { return sObjectType; }
            set { sObjectType = (value == null) ? string.Empty : value; }
        }

        /// <summary>
        /// What is being sent ("link", "Task" or empty), for the caption.
        /// </summary>
        public string SObj
        {
            get { return msSObj; }
            set { msSObj = (value == null) ? string.Empty : value; }
        }

        /// <summary>
        /// Workspace rows of the step being acted on; empty to load them by object id and type.
        /// </summary>
        public DataSet WSDetails
        {
            get { return oDsWSDetails; }
            set { oDsWSDetails = value; }
        }

        /// <summary>
        /// Tab shown first.
        /// </summary>
        public cWorkFlow.DefaultWorkflowTab DefaultTab
        {
            get { return eWorkflowTab; }
            set { eWorkflowTab = value; }
        }

        /// <summary>
        /// Whether the form sends or only shows the details.
        /// </summary>
        public cWorkFlow.SendUIOption SendUIOption
        {
            get { return eSendUIOtpion; }
            set { eSendUIOtpion = value; }
        }

        /// <summary>
        /// Operation of the form (send, forward, approve, bypass, recall ...).
        /// </summary>
        public cWorkFlow.SendOption SendOption
        {
            get { return eSendOption; }
            set { eSendOption = value; }
        }

        /// <summary>
        /// Screen the form was opened from.
        /// </summary>
        public cWorkFlow.CalledFrom CalledFrom
        {
            get { return eCalledFrom; }
            set { eCalledFrom = value; }
        }

        /// <summary>
        /// Sequence of the logged-in user in the current stage.
        /// </summary>
        public int CurrentSequence
        {
            get { return iCurrentSequence; }
            set { iCurrentSequence = value; }
        }

        /// <summary>
        /// What the form did: 0 normal, 1 forward, 2 workflow team.
        /// </summary>
        public int FormOperation
        {
            get { return iFormOperation; }
        }

        #endregion

        #region Ribbon and child screens

        /// <summary>
        /// Applies the cached choice of optional ribbon buttons (sendUICache.xml); without a cache
        /// an empty one is made so later choices are kept.
        /// </summary>
        private void EnableDisableRibbonItems()
        {
            try
            {
                string sCacheFile = Path.Combine(oTools.ApplicationPath, "sendUICache.xml");
                oDsCache = new DataSet();
                if (File.Exists(sCacheFile))
                {
                    oDsCache.ReadXml(sCacheFile);
                }
                if (!oDsCache.Tables.Contains("Tblcache"))
                {
                    DataTable oDt = new DataTable("Tblcache");
                    oDt.Columns.Add("GROUP_NAME", typeof(string));
                    oDt.Columns.Add("BUTTON_NAME", typeof(string));
                    oDsCache.Tables.Add(oDt);
                    if (!File.Exists(sCacheFile))
                        oDsCache.WriteXml(sCacheFile, XmlWriteMode.WriteSchema);
                }
                initialVisibilityOfRibbonItems();
                visibilityFn();
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "EnableDisableRibbonItems", this.Name, "Workflow"); } catch { }
            }
        }

        /// <summary>
        /// Closes the screens shown inside the form (log, attachments, workflow preview).
        /// </summary>
        private void CloseAllObjects()
        {
            try
            {
                if (ofLogDetails != null)
                {
                    ofLogDetails.Close();
                    ofLogDetails = null;
                }
                if (ofSendObjAtt != null)
                {
                    ofSendObjAtt.Close();
                    ofSendObjAtt = null;
                }
                if (ofWfPreview != null)
                {
                    ofWfPreview.Close();
                    ofWfPreview = null;
                }
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "CloseAllObjects", this.Name, "Workflow"); } catch { }
            }
        }

        /// <summary>
        /// Shows the details screen of the routed document or task.
        /// </summary>
        private void tsmShowDetails_Click(object sender, EventArgs e)
        {
            try
            {
                if (sObjectType == "DOC")
                    oTools.ShowDocDetails(iObjectId);
                else if (sObjectType == "TSK")
                    oTools.Show_TaskDetails(iObjectId);
            }
            catch (Exception ex)
            {
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "tsmShowDetails_Click", this.Name, "Workflow"); } catch { }
            }
        }

        /// <summary>
        /// 1 when the step (run, routing) is still open for the logged-in user and may be
        /// approved, -1 with the reason otherwise.
        /// </summary>
        private int ValidateBeforeApproval(int viRunId, int viRoutingId, ref string rsErr)
        {
            try
            {
                DataTable oDt = null;
                if (oTools.QueryParams("SELECT COUNT(*) AS CNT FROM WF_RUN_ROUTING_HISTORY WHERE RUN_ID = $1 AND ROUTING_ID = $2 AND STATUS = 0 AND SENT_TO = $3",
                    ref oDt, ref rsErr, viRunId, viRoutingId, oTools.LoginName) != 1)
                    return -1;
                if (oDt.Rows.Count == 0 || Convert.ToInt32(oDt.Rows[0]["CNT"]) == 0)
                {
                    rsErr = MsgManager.GetMessage("M_7466");
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ValidateBeforeApproval", this.Name, "Workflow"); } catch { }
                return -1;
            }
        }

        #endregion
    }
}
