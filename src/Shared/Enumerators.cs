using System;

/// <summary>
/// Enumerations shared by the product modules. Values that are stored in or compared with the
/// database follow the codes the tables use.
/// </summary>
namespace Shared.Enumerators
{
        #region Return codes
        /// <summary>General return value of a call: 1 success, -1 failure.</summary>
        public enum RETVAL { Failure = -1, Success = 1 }
        /// <summary>Return code of a call: 1 success, -1 failure.</summary>
        public enum RetCode { FAILED = -1, SUCCESS = 1 }
        /// <summary>Return code of a data call: 1 passed, -1 failed.</summary>
        public enum ReturnCode { Failed = -1, Passed = 1 }
        /// <summary>Return value of a call: 1 success, -1 failure.</summary>
        public enum ReturnValue { Fail = -1, Success = 1 }
        /// <summary>Error state of a check; NONE means it passed.</summary>
        public enum Error { ERROR = -1, NONE = 1 }
        /// <summary>Result of a customisation (extension) load.</summary>
        public enum CWEIStatus { Failure = -1, Success = 1 }
        /// <summary>Error codes reported by the workflow calls.</summary>
        public enum ErrorTypes
        {
            NONE = 0,
            CombinedTransmittalNotSupportedForObjType = 1001,
            GetRoutingHistoryFailure = 1002,
            InvalidInputParamsForRoutingHistory = 1003,
            InvalidObjectTypeForRoutingHistory = 1004,
            MustChkBeCompNull = 1005,
            NullInTransNeeded = 1006,
            WFNullRoutingHistory = 1007
        }
        /// <summary>Database constants.</summary>
        public enum DBConstants { RecordIdCommencesOn = 1 }
        #endregion

        #region Database / controls
        /// <summary>Control data of the connection.</summary>
        public class ControlData
        {
            /// <summary>Database kind; Native is the product's own SQL Server database.</summary>
            public enum DatabaseType { Native = 0, Sql = 0, MSSQL = 0, MSSQLServer = 0, Oracle = 1 }
        }

        /// <summary>Viewer settings of the document preview.</summary>
        public class ControlSettings
        {
            /// <summary>Viewer used to show a file.</summary>
            public enum ViewerSettings { NONE = 0, AutoView = 1, AutoVue = 1, JViewLib = 2, JVue = 2, ONLYVIEWER = 3 }
            /// <summary>How the viewer is opened.</summary>
            public enum ViewMode { VIEW = 0, PREVIEW = 1 }
        }

        /// <summary>Viewer of the workspace preview.</summary>
        public enum PreviewViewer { NONE = 0, Autoview = 1, JVue = 2, AutoDesk = 3, Wrench = 4 }
        #endregion

        #region Objects
        /// <summary>Object types; the name is the OBJECT_TYPE code.</summary>
        public enum ObjectType
        {
            NONE = 0, Unknown, DOC, Doc, DOCUMENT, Document, GENERAL, GENERAL_DOCUMENT,
            TSK, TASK, Task, PRT, PART, Part, PARTNUMBER, BOM, Bom, PRODUCT, ProductStructure,
            DCN, ECN, ChangeNote, DCR, Dcr, CR, ChangeRequest, MOM, MOMReport, Minutes,
            Project, WF_TEAM, WfAlert, WorkFlow, Workflow,
            /// <summary>A routed task.</summary>
            Route = TSK
        }
        /// <summary>Short object type codes.</summary>
        public static class ObjType { public const string DOC = "DOC"; public const string TSK = "TSK"; public const string PRT = "PRT"; }
        /// <summary>Object codes of the operation log (OPERATION_LOG.OBJECT_TYPE).</summary>
        public enum Objects { Idoc = 0, Task = 1, TASK = 1, Part = 2, Style = 3, Transmittal = 13 }
        /// <summary>Workspace item kinds for the details configuration.</summary>
        public enum ConfigureDetail { Document = 0, Task = 1, Part = 2, BOM = 3, MyDocument = 4 }
        /// <summary>Kind of send of an object.</summary>
        public enum ObjectSendType { Send = 0, Promote = 1 }
        /// <summary>Customer workspace options.</summary>
        public enum Cust_Wrkspc_Option { CUST_WRKSPC_VIEW = 1 }
        /// <summary>Workflow or recent changes tab.</summary>
        public enum WorkFlowOrRecentChanges { WorkFlow = 0, RecentChanges = 1 }
        #endregion

        #region Documents
        /// <summary>Association types of documents.</summary>
        public enum Association { Attached = 1, TaskLinked = 2 }
        /// <summary>Kinds of attachment.</summary>
        public enum AttachmentType
        {
            Attachment = 1, ClientComment = 2, Markup = 3, RevisionMarkup = 4, Link = 5, Reference = 6,
            Specification = 7, SquadCheckMarkup = 8, ReferenceDocument = 9
        }
        /// <summary>Document kinds of the associations.</summary>
        public enum DocumentType
        {
            Attachment = 1, ClientComments = 2, Markups = 3, Comments = 4, Specfication = 7, SquadCheckComments = 8
        }
        /// <summary>Document link kinds.</summary>
        public enum DocLinkTypes
        {
            Attachment = 1, Reference = 2, Checkout = 3, CopyOut = 4, Rejected = 5, Undone = 6,
            Evidence = 7, GPRAContainor = 8, GPRAReference = 9
        }
        /// <summary>Link kinds.</summary>
        public enum LinkType { Document = 0, Correspondence = 1 }
        /// <summary>File operations.</summary>
        public enum FileOperationType { Checkin = 0, CheckIn = 0, Checkout = 1, CheckOut = 1 }
        /// <summary>Document and task revision data passed when a document is added to a task.</summary>
        public enum DocumentTaskRevsionData { None = 0, Latest = 1, Released = 2 }
        /// <summary>Value of a user access column that grants the access.</summary>
        public enum UserAction { None = 0, Enum = 1 }
        /// <summary>User accessibility settings.</summary>
        public enum UserAccessibilitySettings
        {
            Attachment = 1, ClientComments, CommentMarkUp, Link, Refer, ReferDocument, Specter, SquadCheck,
            BOM, CheckIn_CheckOut, InternalApprovalCodeSelectionMandatory, TRPNCredEdit, TransmittalLogEdit, ViewDoc
        }
        #endregion

        #region Workflow
        /// <summary>Workflow operations of the screens.</summary>
        public enum Workflow_operation
        {
            NONE = 0, Send, SendWFObject, Update, ReAssign, Reassign = ReAssign, ReassignResources, FLUSH
        }
        /// <summary>Workflow constants.</summary>
        public class Workflow
        {
            /// <summary>Show the workflow for a send.</summary>
            public const int Send = 0;
            /// <summary>Show the workflow for a forward.</summary>
            public const int Forward = 1;
            /// <summary>Bypass operations.</summary>
            public enum WorkflowOperation { ByPass = 0, Recall = 1 }
        }
        /// <summary>Guided or manual workflow.</summary>
        public enum GuidedorManulaWF { Manual = 0, Guide = 1 }
        /// <summary>Stage types (WF_STAGE_DET.STAGE_TYPE).</summary>
        public enum StageType { Ordinary = 0, Start = 1, Transmittal = 2, External = 3, Release = 4 }
        /// <summary>Stage approval types.</summary>
        public enum StageApprovalType { Mandatory = 0, Optional = 1, AdminApproval = 2 }
        /// <summary>Routing kinds (WF_RUN_ROUTING_HISTORY.ROUTE_SUB_TYPE).</summary>
        public enum RoutingType { Forward = 0, CC = 1, Task = 2 }
        /// <summary>Routing status (WF_RUN_ROUTING_HISTORY.STATUS).</summary>
        public enum RoutingStatus { InProgress = 0, Completed = 1 }
        /// <summary>Workflow routing status.</summary>
        public enum WFRoutingStatus { InProgress = 0, Completed = 1 }
        /// <summary>Task status (TASK STATUS column).</summary>
        public enum TaskStatus { NotStarted = 0, Inprogress = 1, Completed = 2, Blocked = 3 }
        #endregion

        #region Logging
        /// <summary>Operation codes of the operation log (OPERATION_LOG.OPERATION_TYPE).</summary>
        public enum LogOperations
        {
            IDOC_VIEW_TRANSMITTAL = 120,
            DELETE_TASK_WORKFLOW = 250,
            TASKBINDER_ADD_DOC = 301,
            TASKBINDER_CHECKIN_DOC = 302,
            TASKBINDER_CHECKOUT_DOC = 303,
            TASKBINDER_TRANSMIT_DOCUMENT = 304,
            TASKBINDER_DELETE_TRANSMITTAL = 305,
            TASKBINDER_ADD_ATTACH = 306,
            TASKBINDER_REPLACE_ATTACH = 307,
            TASKBINDER_ADD_CORP_LINK = 308,
            TASKBINDER_MARK_MAIN_ATTACHMENT = 309,
            TASKBINDER_DELETE_CORP_LINK = 310,
            TASKBINDER_DELETE_ATTACH = 311,
            TASKBINDER_RESPOND = 312,
            TASKBINDER_ADD_POST = 313,
            TASKBINDER_ASSIGN = 314,
            TASKBINDER_EDIT = 315,
            TASKBINDER_MOVE_DOC = 316,
            TASKBINDER_TASK_MOVE = 317,
            TASKBINDER_TEMPLATE_PROPS_UPDATE = 318,
            TASKBINDER_TEMPLATE_UPDATE = 319,
            TASKBINDER_WORK_ASSIGN = 320
        }
        #endregion

        #region Forms / mail / transmittal
        /// <summary>Form ids used for localisation.</summary>
        public enum FormID
        {
            WorkFlow = 2200, WFDesign, MailConfiguration, NewStage, Route, WfByPass,
            WorkFlow_frmSelectActiveState, frmAssignWF, frmWFUsers
        }
        /// <summary>Mail settings.</summary>
        public class Mail
        {
            /// <summary>External mail lists.</summary>
            public enum ExternalMailList { External_Notification = 1 }
        }
        /// <summary>Transmittal settings.</summary>
        public class Transmittal
        {
            /// <summary>Transmittal categories.</summary>
            public enum TransmittalCategory { General = 0, Workflow = 1 }
            /// <summary>Where the transmittal screen is called from.</summary>
            public enum UICalledFrom { Workspace = 0, Workflow = 1 }
        }
        #endregion
}
