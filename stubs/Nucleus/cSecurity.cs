// Stands in for the application server's gateway (Nucleus_GateWay): user rights read from the database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Shared;

namespace Nucleus_GateWay
{
    /// <summary>
    /// Rights of users on objects (SEC_RIGHTS) and the stage access rights of workflows
    /// (WF_STAGE_SECURITY).
    /// </summary>
    public class cSecurity
    {
        #region Members

        private Tools oTools;
        private cNucleusData oData;

        /// <summary>
        /// Stage columns that are access rights, in the order of their security field ids.
        /// </summary>
        private static readonly string[] saAccessFields = new string[]
        {
            "USR_ACCESS", "USER_ACCESS_LINK", "USER_ACCESS_REFER", "USER_ACCESS_SPECTER", "USER_ACCESS_ATTACHMENT",
            "USER_ACCESS_COMMENT_MARKUP", "USER_ACCESS_CLIENT_COMMENTS", "USER_ACCESS_SQUADCHECK", "USER_ACCESS_REFER_DOCUMENT",
            "USER_ACCESS_MARKUP"
        };

        #endregion

        #region Constructor

        /// <summary>
        /// Works with the logged-in Tools of the caller.
        /// </summary>
        public cSecurity(ref Tools roTools)
        {
            oTools = roTools;
            oData = new cNucleusData(roTools);
        }

        #endregion

        #region Check rights

        /// <summary>
        /// Checks one right (eRight, a member of the Security enum of an object class) of a user on
        /// an object. Full access: Success. View only: Success with OnlyView and a message. No
        /// access: Fail with the reason in rsErr.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus CheckSecurity<T>(int iObjectId, NucleusEnumerators.Nucleus_Objects eObject, T eRight, string sLoginName,
            ref NucleusEnumerators.SecurityAccess reAccess, ref string rsErr)
        {
            try
            {
                rsErr = string.Empty;
                string sObjectType = ObjectCode(eObject, typeof(T));
                string sRight = Convert.ToString(eRight);
                int iLevel = 0;
                if (AccessLevel(sLoginName, sObjectType, sRight, ref iLevel, ref rsErr) != 1)
                {
                    reAccess = NucleusEnumerators.SecurityAccess.None;
                    return NucleusEnumerators.ReturnCode_Nucleus.Fail;
                }
                if (iLevel >= (int)NucleusEnumerators.SecurityAccess.FullAccess)
                {
                    reAccess = NucleusEnumerators.SecurityAccess.FullAccess;
                    return NucleusEnumerators.ReturnCode_Nucleus.Success;
                }
                if (iLevel == (int)NucleusEnumerators.SecurityAccess.OnlyView)
                {
                    reAccess = NucleusEnumerators.SecurityAccess.OnlyView;
                    rsErr = "You have only view access for '" + sRight + "' on this item.";
                    return NucleusEnumerators.ReturnCode_Nucleus.Success;
                }
                reAccess = NucleusEnumerators.SecurityAccess.None;
                rsErr = "You do not have the right '" + sRight + "' on this item.";
                return NucleusEnumerators.ReturnCode_Nucleus.Fail;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "CheckSecurity", "cSecurity", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Fail;
            }
        }

        /// <summary>
        /// Input of the bulk rights check: one INPUT_MAIN row per object.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaCheckSecurity(ref DataSet roDsInput, ref string rsErr)
        {
            roDsInput = new DataSet("INPUT");
            DataTable oDt = roDsInput.Tables.Add("INPUT_MAIN");
            oDt.Columns.Add("PROCESS_ID", typeof(int));
            oDt.Columns.Add("OBJECT_TYPE", typeof(int));
            oDt.Columns.Add("OBJECT_ID", typeof(int));
            oDt.Columns.Add("SECURITY_TYPE", typeof(int));
            oDt.Columns.Add("LOGIN_NAME", typeof(string));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Checks the right (SECURITY_TYPE) of the user on the object kind (OBJECT_TYPE) of each
        /// INPUT_MAIN row and writes SECURITY_ACCESS: 1 granted, 0 refused.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus CheckSecurity(ref DataSet roDsInput)
        {
            try
            {
                DataTable oDt = roDsInput.Tables["INPUT_MAIN"];
                if (!oDt.Columns.Contains("SECURITY_ACCESS"))
                    oDt.Columns.Add("SECURITY_ACCESS", typeof(int));
                foreach (DataRow oDr in oDt.Rows)
                {
                    string sErr = string.Empty;
                    int iLevel = 0;
                    string sLogin = cNucleusData.ToStr(oDr["LOGIN_NAME"]);
                    if (sLogin.Length == 0) sLogin = oTools.LoginName;
                    string sObjectType = SecObjectCode(cNucleusData.ToInt(oDr["OBJECT_TYPE"]));
                    string sRight = SecTypeName(cNucleusData.ToInt(oDr["SECURITY_TYPE"]));
                    if (AccessLevel(sLogin, sObjectType, sRight, ref iLevel, ref sErr) != 1)
                        iLevel = 0;
                    oDr["SECURITY_ACCESS"] = iLevel >= (int)NucleusEnumerators.SecurityAccess.FullAccess ? 1 : 0;
                }
                roDsInput.AcceptChanges();
                return NucleusEnumerators.ReturnCode_Nucleus.Success;
            }
            catch (Exception ex)
            {
                oTools.ErrorLog(ex.ToString(), ex.Message, "CheckSecurity", "cSecurity", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        /// <summary>
        /// Access of the user to the object kind and right, from the rights the security module
        /// keeps (WSecurity.CSecurity): 2 full when the right is held, 1 view only when only VIEW
        /// is held, 0 none.
        /// </summary>
        private int AccessLevel(string sLoginName, string sObjectType, string sRight, ref int riLevel, ref string rsErr)
        {
            string sKind = sObjectType == "DOC" ? "DOCUMENT" : sObjectType == "TSK" ? "TASK" : sObjectType.ToUpperInvariant();
            WSecurity.CSecurity oRights = new WSecurity.CSecurity(ref oTools);
            int iFull = oRights.CheckRight(sKind, -1, sLoginName, sRight.ToUpperInvariant(), ref rsErr);
            if (iFull < 0)
                return -1;
            int iView = iFull == 1 ? 0 : oRights.CheckRight(sKind, -1, sLoginName, "VIEW", ref rsErr);
            if (iView < 0)
                return -1;
            riLevel = iFull == 1 ? (int)NucleusEnumerators.SecurityAccess.FullAccess : iView == 1 ? (int)NucleusEnumerators.SecurityAccess.OnlyView : 0;
            return 1;
        }

        /// <summary>
        /// Object code (DOC, TSK, PRT, BOM, DCN, DCR ...) of an object, or of the class whose
        /// Security enum the right belongs to when the object is not given.
        /// </summary>
        private static string ObjectCode(NucleusEnumerators.Nucleus_Objects eObject, Type oRightType)
        {
            string sName = eObject.ToString().ToUpperInvariant();
            if (sName == "UNDEFINED" && oRightType.DeclaringType != null)
                sName = oRightType.DeclaringType.Name.ToUpperInvariant();
            switch (sName)
            {
                case "DOC": case "DOCUMENT": case "DOCUMENTS": case "CLIENT_DOCUMENT": return "DOC";
                case "TASK": case "TASKS": return "TSK";
                case "PART": case "MANUFACTURERPART": return "PRT";
                case "BOM": case "PRODUCTSTRUCTURE": return "BOM";
                case "CHANGENOTE": return "DCN";
                case "CHANGEREQUEST": return "DCR";
                default: return sName;
            }
        }

        private static string SecObjectCode(int iObject)
        {
            switch (iObject)
            {
                case (int)NucleusEnumerators.SecObject.Documents: return "DOC";
                case (int)NucleusEnumerators.SecObject.Tasks: return "TSK";
                case (int)NucleusEnumerators.SecObject.Parts: return "PRT";
                case (int)NucleusEnumerators.SecObject.BOMs: return "BOM";
                default: return iObject.ToString();
            }
        }

        private static string SecTypeName(int iType)
        {
            return Enum.IsDefined(typeof(NucleusEnumerators.SecTypeDtls), iType) ? ((NucleusEnumerators.SecTypeDtls)iType).ToString() : iType.ToString();
        }

        #endregion

        #region Stage access rights

        /// <summary>
        /// Input of ManageSecurity: INPUT_MAIN (one row per stage) and INPUT_SECURITY_DETAILS (one
        /// row per access right of the stage).
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus GetSchemaManageSecurity(int iInputType, ref DataSet roDsInput, ref string rsErr)
        {
            roDsInput = new DataSet("INPUT");
            DataTable oDtMain = roDsInput.Tables.Add("INPUT_MAIN");
            oDtMain.Columns.Add("PROCESS_ID", typeof(int));
            oDtMain.Columns.Add("WF_ID", typeof(int));
            oDtMain.Columns.Add("STAGE_ID", typeof(int));
            oDtMain.Columns.Add("TEAM_TEMPLATE", typeof(int));
            DataTable oDtDet = roDsInput.Tables.Add("INPUT_SECURITY_DETAILS");
            oDtDet.Columns.Add("PROCESS_ID", typeof(int));
            oDtDet.Columns.Add("SECURITY_ID", typeof(int));
            oDtDet.Columns.Add("OBJECT_TYPE", typeof(int));
            oDtDet.Columns.Add("VALUE", typeof(object));
            return NucleusEnumerators.ReturnCode_Nucleus.Success;
        }

        /// <summary>
        /// Security field id of a stage access column, -1 when the column is not an access right.
        /// </summary>
        public int GetSecurityAccessFieldID(int iManageType, int iObjectType, string sFieldName)
        {
            int iIndex = Array.IndexOf(saAccessFields, (sFieldName ?? string.Empty).Trim().ToUpperInvariant());
            return iIndex < 0 ? -1 : iIndex + 1;
        }

        /// <summary>
        /// Saves the access rights of each stage of INPUT_MAIN (WF_ID is the workflow, or the team
        /// when TEAM_TEMPLATE is 1): the stage's earlier rights are replaced.
        /// </summary>
        public NucleusEnumerators.ReturnCode_Nucleus ManageSecurity(int iInputType, ref DataSet roDsInput, ref string rsErr)
        {
            try
            {
                List<KeyValuePair<string, object[]>> oSql = new List<KeyValuePair<string, object[]>>();
                DataTable oDtDet = roDsInput.Tables["INPUT_SECURITY_DETAILS"];
                foreach (DataRow oDrMain in roDsInput.Tables["INPUT_MAIN"].Rows)
                {
                    int iProcessId = cNucleusData.ToInt(oDrMain["PROCESS_ID"]);
                    int iWfId = cNucleusData.ToInt(oDrMain["WF_ID"]);
                    int iStageId = cNucleusData.ToInt(oDrMain["STAGE_ID"]);
                    int iTemplate = cNucleusData.ToInt(oDrMain["TEAM_TEMPLATE"]);
                    oSql.Add(cNucleusData.Sql("DELETE FROM WF_STAGE_SECURITY WHERE WF_ID = $1 AND STAGE_ID = $2 AND TEAM_TEMPLATE = $3", iWfId, iStageId, iTemplate));
                    foreach (DataRow oDr in oDtDet.Rows.Cast<DataRow>().Where(r => cNucleusData.ToInt(r["PROCESS_ID"]) == iProcessId))
                    {
                        oSql.Add(cNucleusData.Sql("INSERT INTO WF_STAGE_SECURITY (WF_ID, STAGE_ID, TEAM_TEMPLATE, SECURITY_ID, OBJECT_TYPE, VALUE, LAST_EDITED_BY) VALUES (" +
                            "$1, $2, $3, $4, $5, $6, $7)", iWfId, iStageId, iTemplate, cNucleusData.ToInt(oDr["SECURITY_ID"]), cNucleusData.ToInt(oDr["OBJECT_TYPE"]),
                            oData.TextOrNull(oDr["VALUE"]), oData.Text(oTools.LoginName)));
                    }
                }
                return oData.Execute(oSql, ref rsErr) == 1 ? NucleusEnumerators.ReturnCode_Nucleus.Success : NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                oTools.ErrorLog(ex.ToString(), ex.Message, "ManageSecurity", "cSecurity", "Nucleus_GateWay");
                return NucleusEnumerators.ReturnCode_Nucleus.Failure;
            }
        }

        #endregion
    }
}

namespace Nucleus_GateWay.CSecurity
{
    /// <summary>Calls of the security management.</summary>
    public enum Input_Type { ADD_WF_STAGE_ROLE = 1 }

    /// <summary>Return codes of the security management.</summary>
    public enum ReturnCode_Nucleus { SM_FAILURE = -1 }

    /// <summary>Kinds of secured stage fields.</summary>
    public enum Security_Object_Types { USER_ACCESS = 1, LINK_TO_DOC = 2, GENERAL = 3 }
}

namespace NucleusGateWayEnum
{
    /// <summary>Objects of the application server's security.</summary>
    public enum Nucleus_Objects { DocumentObject = 1 }
}
