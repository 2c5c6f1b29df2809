using System;

namespace Shared.NucleusEnumerators
{
    #region Return codes
    /// <summary>
    /// Return code of an application server call. Success and its synonyms are 1, failures are -1,
    /// 0 means nothing was done (no data).
    /// </summary>
    public enum ReturnCode_Nucleus
    {
        Success = 1, SUCCESS = 1, Successful = 1, Succeed = 1, OK = 1, PASS = 1, PASSED = 1, Passed = 1,
        RetSuccess = 1, One = 1, TAK_SUCCESS = 1, Executed = 1, NO_ERRORS = 1, ERROR_NONE = 1, Succeeded = 1, Ready = 1,
        Zero = 0, NoRecord = 0, NoDataFound = 0, NA = 0,
        Failure = -1, Failed = -1, FAILED = -1, FAILURE = -1, Fail = -1, Error = -1, ERROR = -1,
        FuncFailed = -1, GENERAL_ERROR = -1, NotReady = -1, NegativeOne = -1, TAK_FAIL = -1, UnKnownFailure = -1, Unknown_Error = -1,
        Warning = 2, DataPresent = 3, Rollback = -2, AfxwTransactionBegun = -3, Others = -4,
        Invalid_Return_Code = -5, UnKnown = -6, Unknown = -6
    }

    /// <summary>Status of one processed object of a bulk call (PROCESS_STATUS column).</summary>
    public enum PROCESS_STATUS { Success = 1, SuccessWithWarnings = 2, Failed = 3 }
    #endregion

    #region Objects
    /// <summary>Objects known to the application server; the name is the object code.</summary>
    public enum Nucleus_Objects
    {
        Undefined = 0, DOC, Doc, DOCUMENT, Document, Documents, CLIENT_DOCUMENT, TASK, Task, Tasks,
        PART, Part, BOM, ProductStructure, ChangeNote, ChangeRequest, WORKFLOW, nucleusWorkflow,
        NUCLEUS_WORKFLOW_TEAMS, DOC_INFO, User, nucleusUserSpecificAccess, Project, Supplier, ManufacturerPart,
        ProdCode, ProductFile, Property, ExportParameterSet, General_Module
    }

    /// <summary>Secured object groups.</summary>
    public enum SecObject { Documents = 1, Tasks = 2, Parts = 3, BOMs = 4 }

    /// <summary>Secured operation kinds.</summary>
    public enum SecTypeDtls { Edit = 1, Move = 2, Completed = 3, AdminApprove = 4 }

    /// <summary>Access level of a user on an object.</summary>
    public enum SecurityAccess { None = 0, SECURITY_NONE = 0, NoAccess = 0, OnlyView = 1, FullAccess = 2, ChangePassword = 3 }

    /// <summary>Security management calls.</summary>
    public enum Nucleus_Enum_ManageSecurity { ReadWFSecurity = 1, WriteWFSecurity = 2 }

    /// <summary>Resource kinds.</summary>
    public enum ResourceTypes { Stage_Resources = 2 }

    /// <summary>Administration default settings groups.</summary>
    public enum AdminDefaultSettings { PROCESS_GENERAL = 1 }

    /// <summary>Stage approval (WF_TEAM_STAGE_DET.APPROVAL_OF_STAGE).</summary>
    public enum WF_STAGE_APPROVAL { APPROVE_BY_ANY = 0, APPROVE_BY_ALL = 1 }

    /// <summary>Stage kind of the application server.</summary>
    public enum WF_STAGE_TYPE { USER = 0, SYSTEM = 1 }

    #endregion

    #region Object classes
    /// <summary>Workflow calls of the application server.</summary>
    public class WorkFlow
    {
        /// <summary>Operations of the workflow process call.</summary>
        public enum Operations
        {
            ADD = 1, ADDMULTIPLERESOURCE_BY_LOGINNAME, ActivateBypassDeactivateBypassSetStageimmediateStage,
            ActivateStage, DeactivateStage, AddNewResources, AddResource, Change_Resource, Forward,
            Forward_Approve, Forward_Bypass, ReAssignStageResources, ReassignResource, ReassignResources,
            Reassignment, Recall, RemoveResource, RemoveRoutingHold, SetRoutingHold, WF_REPLACE_REASSIGN_RESOURCE,
            CompleteTask, SubmitForNext, WFPreview, WFProcess
        }
        /// <summary>When a robot (automatic stage) activates.</summary>
        public enum RobosActivateOn { None = 0, OnNext = 1, OnComplete = 2, Exit = 3, EnterOrExit = 4 }
        /// <summary>Add, update or delete.</summary>
        public enum AddUpdateDeleteValues { Add = 0, Update = 1, Delete = 2 }
        /// <summary>Resource action.</summary>
        public enum ResourceAction { R_ADD = 1, R_DELETE = 2 }
        /// <summary>Resource flag of a change.</summary>
        public enum ResourceFlag { ADD = 1, DELETE = 2 }
        /// <summary>Resource kind.</summary>
        public enum ResourceType { User = 2, REVIEW = 2, CC = 1 }
        /// <summary>Stage resource kind.</summary>
        public enum STAGE_RESOURCE_TYPE { USER = 0, CC = 1 }
    }

    /// <summary>Workflow master settings.</summary>
    public class Nucleus_Workflow
    {
        /// <summary>Workflow status (WF_MST.STATUS).</summary>
        public enum WORKFLOW_STATUS { DRAFT = 0, APPROVED = 1, OBSOLETE = 2 }
    }

    /// <summary>Stage settings.</summary>
    public class Stage
    {
        /// <summary>Stage kinds.</summary>
        public enum StageType { Ordinary = 0, Approval = 1 }
    }

    /// <summary>Document rights and properties.</summary>
    public class Document
    {
        /// <summary>Document properties to read.</summary>
        public enum DocumentProperties { All = 0, IdocId = 1, ATTACHMENT = 2 }
        /// <summary>Document rights.</summary>
        public enum Security
        {
            Edit = 1, ViewDocuments, UpdateDocuments, ReplaceDocuments, Reassign_Resources,
            Document_Plan_Start_End_Dates, ViewAssociationTree, checkin
        }
    }

    /// <summary>Task rights and operations.</summary>
    public class Task
    {
        /// <summary>Task rights.</summary>
        public enum Security
        {
            update_task_status = 1, Reassign_Resources, AUTHORIZED_LINK_DOCUMENT, AUTHORIZED_REFERRED_DOCUMENT,
            linkDocForChecklistItem, linkDocForDeliverbls
        }
        /// <summary>Task operations.</summary>
        public enum Operations { MANAGE_RESOURCE = 1 }
        /// <summary>Start or complete.</summary>
        public enum Start_Complete { Start = 0, Complete = 1 }
    }

    /// <summary>Part rights.</summary>
    public class Part
    {
        /// <summary>Part rights.</summary>
        public enum Security { ApproveReject = 1, Reassign_Resources }
    }

    /// <summary>Product structure rights.</summary>
    public class ProductStructure
    {
        /// <summary>Product structure rights.</summary>
        public enum Security { update = 1, Assign_Substitute_Parts }
    }

    /// <summary>Change note rights.</summary>
    public class ChangeNote
    {
        /// <summary>Change note rights.</summary>
        public enum Security { Edit = 1, UpdateWithNonActiveWF }
    }

    /// <summary>Change request rights.</summary>
    public class ChangeRequest
    {
        /// <summary>Change request rights.</summary>
        public enum Security { Edit = 1, UpdateWithNonActiveWF }
    }

    /// <summary>Multi-row add/update/delete.</summary>
    public class MultiCRUD
    {
        /// <summary>Row action.</summary>
        public enum AddUpdateDelete { Add = 0, Update = 1, Delete = 2 }
    }

    /// <summary>Database codes of the application server.</summary>
    public class DbEnumerators
    {
        /// <summary>Association types (DOC_INFO_ASSO.ASSOCIATION_TYPE).</summary>
        public enum AssociationType { DOC_ATTACHED = 1 }
        /// <summary>Cache item kinds.</summary>
        public enum CacheItemType { USER = 1 }
        /// <summary>Cache process kinds.</summary>
        public enum CacheProcessType { INSERT = 0, UPDATE = 1 }
        /// <summary>Cache kinds.</summary>
        public enum CacheType { DEFAULT_COMMENT_OPTIONS = 1 }
        /// <summary>Language resources.</summary>
        public enum LanguageResource { RF_MSG_LABEL_EMAIL_TYPE = 1 }
    }

    /// <summary>Search constants.</summary>
    public class SearchConstants
    {
        /// <summary>Search result kinds.</summary>
        public enum SearchResultType { UserId = 1, PTL1 = 2 }
    }

    /// <summary>Utility settings of the application server.</summary>
    public class Utilities
    {
        /// <summary>Cache kinds.</summary>
        public enum CacheType { GENERAL_PREFERENCES = 1 }
        /// <summary>Application server cache kinds.</summary>
        public enum NucleusCacheType { EmailSettings = 1 }
        /// <summary>Form cache preferences.</summary>
        public enum FormCachePreferences { FORM_SETTING = 1, CONFIRM_DIRECT_FUSH_ON_ERROR = 2 }
        /// <summary>Remembered answers of message boxes.</summary>
        public enum MessageSetting { RETRY_ONCE = 1, RETRY_ALL = 2, RELEASE_ALL = 3, Do_Not_Remember_My_Previous_Resource_List = 4 }
        /// <summary>What is opened for commenting.</summary>
        public enum OpenForCommenting { OpenNeither = 0, OpenDocument = 1, OpenSpecter = 2 }
        /// <summary>Options for opening for commenting.</summary>
        public enum OpenForCommentingOptions { OpenNeither = 0, OpenDocument = 1, OpenSpecter = 2 }
        /// <summary>Result of a target.</summary>
        public enum TargetResultID { Accepted = 1, Rejected = 2, MoreInfo = 3 }
        /// <summary>Yes or no.</summary>
        public enum Yes_No { NO = 0, YES = 1 }
    }
    #endregion
}
