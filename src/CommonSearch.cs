/*
 * Opens the workflow dialogs (stage, user, team, bulk route and send) for callers and returns what
 * the user picked through ref parameters, with integer codes: 1 means success and -1 means failure
 * in most methods. Settings in public fields and properties are copied onto each dialog when it
 * opens, so the caller must assign them before the call. Bulk routing runs in two steps. The
 * private checker validates the selected rows against the database through the shared Tools object
 * and records last-user and sequence flags in instance fields. The public BulkRoute then reads
 * those flags to choose between closing the route, opening the bulk route dialog, or first asking
 * which rows to drop. The ShowWorkFlow overloads look up the object's run before opening the send
 * dialog and write stage ids or the sequence back into fields for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Shared;
using WMsg;
using System.Data.SqlClient;
using Lassalle.Flow;

namespace Workflow
{
    /// <summary>
    /// CommonSearch contains all objects related to WorkFlows, SearchWFTeam.
    /// </summary> 
    public class CommonSearch
    {

        /// <summary>
        /// Set once by the constructor and passed to the dialogs and database queries in this
        /// class; GetData, GetMessage and ConvertToInt all go through it.
        /// </summary>
        Tools oTools;
        /// <summary>
        /// Holds the DataSet exposed by UserInApplyAll; this class only stores and returns it and
        /// never fills it.
        /// </summary>
        DataSet oDsResApply;

        /// <summary>
        /// ObjGuid
        /// </summary>
        public string sObj = string.Empty;
        /// <summary>
        /// Copied onto frmSearchWFT only by the Get_WFTeam overload that takes a team id and
        /// bSelMultiple, so setting it has no effect on the other overloads.
        /// </summary>
        public bool bCanChangeWFName = true;
        /// <summary>
        /// When true, ChkDataSetForBulkRoute skips its required-column test, and the private
        /// BulkRoute passes the value to frmBulkRoute as bIsForBypassFirstStage.
        /// </summary>
        public bool bBulkRouteFromBypassOnStartWf = false;

        /// <summary>
        /// to know the document is Transmital , as for Transmuital only Fork type and non-sequence allowed
        /// </summary>
        public bool bIsFromTransmittal = false;

        /// <summary>
        /// Written only by the ShowWorkFlow overload taking an object id and type, after its dialog
        /// closes, from the form's iCurrStageId; iNewCurrentStageId below gets iSelStageId the same
        /// way. Read them after that call returns.
        /// </summary>
        public int iCurrentStageId = 0;
        public int iNewCurrentStageId = 0;
        /// <summary>
        /// These three are reset at the start of ChkDataSetForBulkRoute and filled by its last-user
        /// loop; the public BulkRoute reads them immediately afterwards. They only describe the
        /// most recent check on this instance.
        /// </summary>
        private bool bLastUser = false;
        private int iLastUserCount = 0;
        private bool bSequenced = false;
        /// <summary>
        /// Starts at -1. It is changed through iSelectedSequence or by the ShowWorkFlow overload
        /// that reads a SEQUENCE column, and it is handed to frmSendObject.CurrentSequence by two
        /// ShowWorkFlow overloads.
        /// </summary>
        private int iCurrentSequence = -1;
        private int iCalledFromOutBox = 0;
        private int iMailReq = 0;
        private int iApplyAll = 0;
        private string sMsg = string.Empty;
        /// <summary>
        /// Read only by the private BulkRoute, where the exact text "TRANS" (case-sensitive) sets
        /// bFromTrans on the bulk route dialog.
        /// </summary>
        private string sOrigin = string.Empty;
        /// <summary>
        /// Set to 1 by the sequencing test in ChkDataSetForBulkRoute when a returned link row does
        /// or does not meet the sequenced condition; if both are 1 the check fails, and
        /// iSequencedStage also turns on the same-stage test.
        /// </summary>
        public int iSequencedStage = 0;
        public int iNonSequencedDtage = 0;

        /// <summary>
        /// Reads and writes the same iCurrentSequence that ShowWorkFlow passes to the send dialog,
        /// so a value set here is what the next dialog receives unless a SEQUENCE column overwrites
        /// it.
        /// </summary>
        public int iSelectedSequence
        {
            get { return iCurrentSequence; }
            set { iCurrentSequence = value; }
        }

        public int WS_CalledFromOutBox
        {
            set { iCalledFromOutBox = value; }
        }


        public int iMailRequired
        {
            get
            {
                return iMailReq;
            }
            set
            {
                iMailReq = value;
            }
        }

        public int ApplyAll
        {
            get
            {
                return iApplyAll;
            }
            set
            {
                iApplyAll = value;
            }
        }

        public DataSet UserInApplyAll
        {
            get
            {
                return oDsResApply;
            }
            set
            {
                oDsResApply = value;
            }

        }

        public string MsgToApplyAll
        {
            get
            {
                return sMsg;
            }
            set
            {
                sMsg = value;
            }
        }

        public string Origin
        {
            get
            {
                return sOrigin;
            }
            set
            {
                sOrigin = value;
            }
        }

        /// <summary>
        /// Since this form is called from many locations there is need to know
        /// if the form was opened from transmittal or BulkReplace
        /// Only DOC and REF_DOC are allowed.Other form types are not developed
        /// Default value is -1
        /// Possible Values for iCalledFrom are 1 - Transmittal,2 - BulkReplace
        /// </summary>
        private int iCalledFrom = -1;
        /// <summary>
        /// The Get_WFTeam overloads copy this onto frmSearchWFT only when it is not -1, so the
        /// default of -1 leaves the dialog's own value in place.
        /// </summary>
        public int ICalledFrom
        {
            get { return iCalledFrom; }
            set { iCalledFrom = value; }
        }

        private bool bCallfrmConfig = false;

        public bool CallFromWFConfigAlert
        {
            set { bCallfrmConfig = value; }
        }

        /// <summary>
        /// Defaults to Normal. The ShowWorkFlow overloads and SendOption compare it with SentItems
        /// to decide whether the send dialog gets the routing rows or only an object id with type
        /// DOC.
        /// </summary>
        private cWorkFlow.CalledFrom eCalledFrom = cWorkFlow.CalledFrom.Normal;
        public cWorkFlow.CalledFrom SendUIInvokedFrom
        {
            set { eCalledFrom = value; }
        }

        /// <summary>
        /// Get_SelectUsers copies this onto frmUserList only when it is 0 or 1; any other value
        /// leaves the dialog's IUserOrigin unchanged.
        /// </summary>
        private int iUserOrigin = 0;
        public int IUserOrigin
        {
            get { return iUserOrigin; }
            set { iUserOrigin = value; }
        }

        /// <summary>
        /// Passed to the dialog as bMultipleSel only by the Get_WFTeam overload taking a design
        /// name and the show flag; the overload with a team id uses its bSelMultiple argument
        /// instead.
        /// </summary>
        private bool bForMultySearch = false;

        public bool ForMultySearch
        {
            get { return bForMultySearch; }
            set { bForMultySearch = value; }
        }

        /// <summary>
        /// Handed to frmSearchWFT as sWF_IDs and cleared once that dialog returns, so the caller
        /// must set it again before every call that should use it.
        /// </summary>
        private string sWFT_IDs = string.Empty;
        public string WFT_IDs
        {
            get { return sWFT_IDs; }
            set { sWFT_IDs = value; }
        }

        #region Constructor

        /// <summary>
        /// CommonSearch constructor
        /// </summary>
        /// <param name="roTools"> WorkFlow tools Object</param>
        public CommonSearch(ref Tools roTools)
        {
            // Keeps the Tools instance given by the caller; the methods below take no other Tools
            // argument, so this one must be set before any call.
            oTools = roTools;
        }
        #endregion Constructor

        #region Get_SelectWFStages
        /// <summary>
        /// To Show the WFStages in the specified WorkFlow
        /// </summary>
        /// <param name="roDs">Dataset containing the selected Stage</param>
        /// <param name="iWFTeamID">WorkFlow Team ID</param>
        /// <param name="sStageName">Stage Name as input</param>
        /// <param name="iSMode">Search Mode as inout</param>
        /// <param name="rsErr">Error , If any</param>
        /// <returns>success - '1'  Failure - '-1'</returns>
        public int Get_SelectWFStages(ref DataSet roDs, int iWFTeamID, string sStageName, int iSMode, int iApplyOn, ref string rsErr)
        {
            // Returns 1 as soon as the dialog closes, whatever the user chose, so the caller must
            // inspect roDs itself. On any exception it returns -1 with the exception text in
            // rsErr.
            int iRetVal = -1;
            frmSelectWFStages frmWrapperObj = null;
            try
            {
                // roDs goes in as the dialog's starting selection and is then replaced by the
                // dialog's oDsSelectedStages, which may be null or empty if nothing was picked.
                frmWrapperObj = new frmSelectWFStages(ref oTools, iWFTeamID, sStageName, iSMode, iApplyOn, ref roDs);
                frmWrapperObj.ShowDialog();
                roDs = frmWrapperObj.oDsSelectedStages;
                frmWrapperObj.Close();
                iRetVal = 1;
                return iRetVal;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return iRetVal;
            }
            finally
            {
                frmWrapperObj = null;
            }

        }
        #endregion Get_SelectWFStages

        #region Get_SelectUser

        /// <summary>
        /// To Select User List
        /// </summary>
        /// <param name="roDs">Dataset containing selected Users</param>
        /// <param name="rsErr">Error, if any</param>
        /// <returns>sucess - '1'  Failure - '-1'</returns>
        public int Get_SelectUsers(ref DataSet roDs, ref string rsErr)
        {
            // The result is 1 after the dialog closes and -1 only when an exception is thrown; an
            // empty or null coDs still returns 1.
            int iRetVal = -1;
            try
            {
                frmUserList frmWrapperObj = new frmUserList(ref oTools, ref roDs);
                // The two separate ifs only ever pass 0 or 1 through to the dialog; other origin
                // values are not forwarded.
                if (iUserOrigin == 1)
                {
                    frmWrapperObj.IUserOrigin = 1;
                }

                if (iUserOrigin == 0)
                {
                    frmWrapperObj.IUserOrigin = 0;
                }

                frmWrapperObj.ShowDialog();
                roDs = frmWrapperObj.coDs;
                frmWrapperObj.Close();
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return iRetVal;
            }
            iRetVal = 1;

            return iRetVal;
        }

        /// <summary>
        /// Same flow as the overload above, but the dialog is built for a given object type, object
        /// id and order id so its list can be scoped to that object.
        /// </summary>
        public int Get_SelectUsers(Shared.Enumerators.ObjectType eObjectType, int iObjectId, int iOrderId, ref DataSet roDs, ref string rsErr)
        {
            int iRetVal = -1;
            try
            {
                frmUserList frmWrapperObj = new frmUserList(eObjectType, iObjectId, iOrderId, ref oTools, ref roDs);
                if (iUserOrigin == 1)
                {
                    frmWrapperObj.IUserOrigin = 1;
                }
                else if (iUserOrigin == 0)
                {
                    frmWrapperObj.IUserOrigin = 0;
                }

                frmWrapperObj.ShowDialog();

                roDs = frmWrapperObj.coDs;

                frmWrapperObj.Close();
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return iRetVal;
            }
            iRetVal = 1;

            return iRetVal;
        }
        #endregion Get_SelectUser()

        #region BulkRoute

        #region ChkDataSetForBulkRoute
        /// <summary>
        ///This function Validates the Dataset
        ///as well as data for BulkRoute 
        /// </summary>
        /// <param name="oDsBulkRoute"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        private int ChkDataSetForBulkRoute(ref DataSet oDsBulkRoute, string sObjType, ref string rsErr)
        {
            // Runs a series of checks on the rows selected for bulk routing and stops at the first
            // failure, returning -1 with a message in rsErr. When every check passes it returns 1,
            // adds a LAST_USER column to the caller's table, and sets bLastUser, iLastUserCount
            // and bSequenced for BulkRoute. The checks cover object type, required columns, same
            // team, same stage, no mixing of guided and conditional rows, sequencing, and forks.
            // Every early exit jumps to ErrLab, so that label is the single return point.
            int iRetVal = 1;
            int iTransCnt = 0;
            int iObjCnt = 0;
            int iWFteamID = 0;
            DataTable m_oDtBulkRoute = new DataTable();
            DataTable m_oDtView = new DataTable();
            DataSet m_odsMul = new DataSet();
            DataSet m_odsMulTrans = new DataSet();
            DataSet m_odswtl = null;
            DataSet m_odsSameMElinks = new DataSet();
            DataRow[] drChk = null;

            // This local hides the public sObj field inside this method; error messages built here
            // use "Documents " or "Tasks", not the field's value.
            string sObj = "Documents ";
            string[] saPrLicSql = new string[1];

            string sQry = string.Empty;
            string sMessage = string.Empty;
            int iCurrentStage = 0;
            int iStageId = 0;
            int iWFTeamID1 = 0;
            int iLinkType = -1;
            bool bIsLastUser = false;

            System.Collections.ArrayList m_alist = new System.Collections.ArrayList();
            cWorkFlow oWorkFlow = new cWorkFlow(ref oTools);
            cWorkFlow.SequenceStatus oSeq = cWorkFlow.SequenceStatus.PreviousPending;
            // The flags are cleared before anything else so that a failing check cannot leave
            // values from an earlier selection for BulkRoute to act on.
            bLastUser = false;
            bSequenced = false;
            iLastUserCount = 0;
            try
            {
                // Only DOC, TSK, PRT and BOM are accepted. A call with "DCR", for example, returns
                // -1 before the dataset is examined.
                if (!sObjType.ToString().Equals("DOC") && !sObjType.ToString().Equals("TSK") && !sObjType.ToString().Equals("PRT") && !sObjType.ToString().Equals("BOM"))
                {
                    iRetVal = -1;
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6598"), 2221001, true);
                    goto ErrLab;
                }

                if (sObjType.ToString().Equals("TSK"))
                {
                    sObj = "Tasks";
                }

                // A null dataset or one with no tables fails here; a first table with zero rows
                // fails on the next test, with a different message and error number.
                if (oDsBulkRoute == null || oDsBulkRoute.Tables.Count < 1)
                {
                    iRetVal = -1;
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_5586"), 2221002, true);
                    goto ErrLab;
                }
                if (oDsBulkRoute.Tables[0].Rows.Count < 1)
                {
                    iRetVal = -1;
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6499"), 2221003, true);
                    goto ErrLab;
                }
                // All seven columns must exist unless the bypass flag is set. If any one is
                // absent, the method returns -1, even though the first table is not read until
                // later.
                if (!bBulkRouteFromBypassOnStartWf)
                {
                    if (!(oDsBulkRoute.Tables[0].Columns.Contains("IS_TRANS") && oDsBulkRoute.Tables[0].Columns.Contains("GUIDED_UNGUIDED") && oDsBulkRoute.Tables[0].Columns.Contains("ROUTING_ID") && oDsBulkRoute.Tables[0].Columns.Contains("ROUTING_SUB_ID") && oDsBulkRoute.Tables[0].Columns.Contains("OBJECT_GUID_UNGUIDED") && oDsBulkRoute.Tables[0].Columns.Contains("RUN_ID") && oDsBulkRoute.Tables[0].Columns.Contains("IS_COND")))
                    {
                        iRetVal = -1;
                        rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6783"), 2221004, true);
                        goto ErrLab;
                    }
                }

                if (oDsBulkRoute.Tables[0].Rows.Count > 0)
                {
                    int iWF_TeamID = -1;
                    int iSENT_TO_STAGE_ID = -1;
                    // The first row supplies the reference team and stage for the all-rows-equal
                    // tests below. TryParse writes 0 when the text does not parse, so a null
                    // WF_TEAM_ID becomes 0, not -1.
                    int.TryParse(oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"].ToString(), out iWF_TeamID);
                    int.TryParse(oDsBulkRoute.Tables[0].Rows[0]["SENT_TO_STAGE_ID"].ToString(), out iSENT_TO_STAGE_ID);
                    DataRow[] drTemp = null;

                    // If any row has OBJECT_GUID_UNGUIDED = 1, every row must. For example, with
                    // three rows and two flagged, 2 differs from 3 and the check fails; with no
                    // flagged rows the test is skipped.
                    drTemp = oDsBulkRoute.Tables[0].Select("OBJECT_GUID_UNGUIDED = 1");
                    if (drTemp.Length > 0)
                    {
                        if (oDsBulkRoute.Tables[0].Rows.Count != drTemp.Length)
                        {
                            //  FRS : Route selected items 
                            //  Guided or Unguided Cannot not be selectedtogether
                            rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6866"), 2221003, true);
                            iRetVal = -1;
                            goto ErrLab;
                        }
                    }
                    // Every row must carry the first row's WF_TEAM_ID. With teams 12, 12 and 15
                    // the select returns 2 of 3 rows and the check fails. If the reference parsed
                    // to 0 and no row has team 0, the select is empty and the test is skipped.
                    drTemp = oDsBulkRoute.Tables[0].Select("WF_TEAM_ID =" + iWF_TeamID);
                    if (drTemp.Length > 0)
                    {
                        if (oDsBulkRoute.Tables[0].Rows.Count != drTemp.Length)
                        {
                            //  FRS : Route selected items
                            //  Multiple WorkFlow or No-WorkFlow Docs Cannot not be selected together
                            rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6865"), 2221003, true);
                            iRetVal = -1;
                            goto ErrLab;
                        }
                    }

                    // A single row whose ROUTE_SUB_TYPE is not 2 rejects the whole selection;
                    // there is no partial acceptance here.
                    drTemp = oDsBulkRoute.Tables[0].Select("ROUTE_SUB_TYPE <>2");
                    if (drTemp.Length > 0)
                    {
                        rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6925"), 2221003, true);
                        iRetVal = -1;
                        goto ErrLab;
                    }

                    // The STAGE_TYPE and SENT_TO_STAGE_ID tests apply only when the reference team
                    // id is not 1. For other teams, if any row has STAGE_TYPE 4, all rows must.
                    drChk = oDsBulkRoute.Tables[0].Select("STAGE_TYPE = 4");
                    if (iWF_TeamID != 1 && drChk.Length > 0)
                    {
                        if (oDsBulkRoute.Tables[0].Rows.Count != drChk.Length)
                        {
                            //  FRS : Route selected items 
                            // one or more Documents are in Merging Stage
                            rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6867"), 2221003, true);
                            iRetVal = -1;
                            goto ErrLab;
                        }
                    }

                    // Rows with a SENT_TO_STAGE_ID may not be mixed with rows where it is null.
                    // Two set and one null gives 2 of 3, and the check fails.
                    drChk = oDsBulkRoute.Tables[0].Select("SENT_TO_STAGE_ID IS NOT NULL");
                    if (iWF_TeamID != 1 && drChk.Length > 0)
                    {
                        if (oDsBulkRoute.Tables[0].Rows.Count != drChk.Length)
                        {
                            //  FRS : Route selected items 
                            //  Documents in Different Stages Cannot not be selected together
                            rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6864"), 2221003, true);
                            iRetVal = -1;
                            goto ErrLab;
                        }
                    }

                    // Every row must match the first row's SENT_TO_STAGE_ID. A null first value
                    // parses to 0, which usually matches nothing, so the test is then skipped.
                    drTemp = oDsBulkRoute.Tables[0].Select("SENT_TO_STAGE_ID =" + iSENT_TO_STAGE_ID);
                    if (iWF_TeamID != 1 && drTemp.Length > 0)
                    {
                        if (oDsBulkRoute.Tables[0].Rows.Count != drTemp.Length)
                        {
                            //  FRS : Route selected items 
                            //  Documents in Different Stages Cannot not be selected together
                            rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6864"), 2221003, true);
                            iRetVal = -1;
                            goto ErrLab;
                        }
                    }

                    // Each row with APPROVAL_OF_STAGE = 1 has its ROUTING_ID passed as the stage
                    // id to IsLastUserInCurrentStage. The first row for which the current user is
                    // not the last user stops the check.
                    drChk = oDsBulkRoute.Tables[0].Select("APPROVAL_OF_STAGE = 1");
                    for (int iCount = 0; iCount < drChk.Length; iCount++)
                    {
                        int.TryParse(drChk[iCount]["ROUTING_ID"].ToString(), out iStageId);
                        oWorkFlow.IsLastUserInCurrentStage(iStageId, ref bIsLastUser, ref rsErr);

                        if (!bIsLastUser)
                        {
                            rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7476"), 221003, true);
                            iRetVal = -1;
                            goto ErrLab;
                        }

                    }
                }
                #region Transmittal
                // This is the caller's own table, not a copy. Each RowFilter below changes the
                // caller's DefaultView, so every block resets the filter, and the filter is
                // cleared before the object-type count compares against the full row count.
                m_oDtBulkRoute = oDsBulkRoute.Tables[0];
                // Any row with IS_TRANS = 1 ends the check with -1; the message joins the object
                // word from sObj between two looked-up texts.
                m_oDtBulkRoute.DefaultView.RowFilter = "IS_TRANS = 1";
                if (m_oDtBulkRoute.DefaultView.Count > 0)
                {
                    iRetVal = -1;
                    rsErr = MsgManager.GetMessage("M_6911") + sObj + oTools.GetMessage(MsgManager.GetMessage("M_16710"), 2221005, true);
                    goto ErrLab;
                }

                m_oDtBulkRoute.DefaultView.RowFilter = "";
                m_oDtBulkRoute.DefaultView.RowFilter = "STAGE_TYPE = 4";

                // For each row with STAGE_TYPE = 4, one count query is built and collected in
                // m_alist. The whole list then runs as a single GetData batch into m_odsMulTrans.
                // The "*," prefix is the form every query passed to GetData takes in this class.
                DataTable dt = m_oDtBulkRoute.DefaultView.ToTable();

                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        sQry = "*,SELECT COUNT(*) AS cnt FROM WF_TEAM_LINK_DET WHERE " +
                                      "WF_TEAM_ID=" + r["WF_TEAM_ID"] + "AND SOURCE_STAGE_ID=" + r["STAGE_TYPE"];
                        m_alist.Add(sQry);
                    }
                    if (m_alist.Count > 0)
                    {
                        saPrLicSql = new string[m_alist.Count];
                        m_alist.CopyTo(saPrLicSql);
                        iRetVal = oTools.GetData(oTools.Native, saPrLicSql, ref m_odsMulTrans, ref rsErr);
                    }
                }


                m_oDtBulkRoute.DefaultView.RowFilter = "";
                // Any row with IS_TRANS = 0 also ends the check with -1, with its own error
                // number.
                m_oDtBulkRoute.DefaultView.RowFilter = "IS_TRANS = 0";
                if (m_oDtBulkRoute.DefaultView.Count > 0)
                {
                    iRetVal = -1;
                    rsErr = MsgManager.GetMessage("M_6911") + sObj + oTools.GetMessage(MsgManager.GetMessage("M_16710"), 2221006, true);
                    goto ErrLab;
                }

                m_oDtBulkRoute.DefaultView.RowFilter = "";
                // iCurrentStage is reused here to count IS_COND = 1 rows. If that count is above 0
                // and any IS_COND = 0 row exists, the mix is rejected. Two conditional rows and
                // one plain row fails; three conditional rows pass.
                m_oDtBulkRoute.DefaultView.RowFilter = "IS_COND = 1";
                if (m_oDtBulkRoute.DefaultView.Count > 0)
                {
                    iCurrentStage = m_oDtBulkRoute.DefaultView.Count;
                }

                m_oDtBulkRoute.DefaultView.RowFilter = "";
                m_oDtBulkRoute.DefaultView.RowFilter = "IS_COND = 0";
                if (m_oDtBulkRoute.DefaultView.Count > 0)
                {
                    if (iCurrentStage > 0)
                    {
                        iRetVal = -1;
                        rsErr = sObj + " " + oTools.GetMessage(MsgManager.GetMessage("M_16711"), 2221008, true);
                        goto ErrLab;

                    }
                }

                #endregion Transmittal
                #region TestObjectType

                // Adds up the rows per accepted object type and compares the total with the
                // unfiltered row count. Four DOC rows plus one DCR row give 4 against 5, so the
                // selection is rejected.
                m_oDtBulkRoute.DefaultView.RowFilter = "";
                m_oDtBulkRoute.DefaultView.RowFilter = "OBJECT_TYPE = 'DOC'";
                if (m_oDtBulkRoute.DefaultView.Count > 0)
                {
                    iTransCnt = m_oDtBulkRoute.DefaultView.Count;
                }
                m_oDtBulkRoute.DefaultView.RowFilter = "";
                m_oDtBulkRoute.DefaultView.RowFilter = "OBJECT_TYPE = 'TSK'";
                if (m_oDtBulkRoute.DefaultView.Count > 0)
                {
                    iTransCnt = iTransCnt + m_oDtBulkRoute.DefaultView.Count;
                }
                m_oDtBulkRoute.DefaultView.RowFilter = "";
                m_oDtBulkRoute.DefaultView.RowFilter = "OBJECT_TYPE = 'PRT'";
                if (m_oDtBulkRoute.DefaultView.Count > 0)
                {
                    iTransCnt = m_oDtBulkRoute.DefaultView.Count;
                }
                m_oDtBulkRoute.DefaultView.RowFilter = "";
                m_oDtBulkRoute.DefaultView.RowFilter = "OBJECT_TYPE = 'BOM'";
                if (m_oDtBulkRoute.DefaultView.Count > 0)
                {
                    iTransCnt = iTransCnt + m_oDtBulkRoute.DefaultView.Count;
                }
                m_oDtBulkRoute.DefaultView.RowFilter = "";
                if (iTransCnt != m_oDtBulkRoute.DefaultView.Count)
                {
                    iRetVal = -1;
                    rsErr = oTools.GetMessage(MsgManager.GetMessage("M_6598"), 2221009, true);
                    goto ErrLab;
                }
                #endregion TestObjectType


                #region IsSequenced Or notSequenced for Non transmittals

                // Builds one query over team master, stage detail and link detail, with one OR
                // group per selected row that pairs the row's STAGE_ID as source stage with its
                // WF_TEAM_ID. Rows (stage 7, team 3) and (stage 9, team 3) produce
                // "(B.SOURCE_STAGE_ID=7 AND A.WF_TEAM_ID=3) OR (B.SOURCE_STAGE_ID=9 AND
                // A.WF_TEAM_ID=3)".
                saPrLicSql = new string[1];
                saPrLicSql[0] = "*," +

                "SELECT A.APPROVAL_OF_STAGE,A.WF_TEAM_ID, A.STAGE_ID,TM.WF_ID, B.SOURCE_STAGE_ID" +
                " FROM WF_TEAM_MST TM, WF_TEAM_STAGE_DET A, WF_TEAM_LINK_DET B" +
                " WHERE TM.WF_TEAM_ID = A.WF_TEAM_ID AND A.WF_TEAM_ID = B.WF_TEAM_ID" +
                " AND A.STAGE_ID = B.DESTINATION_STAGE_ID AND B.LINK_TYPE = CASE LINK_TYPE WHEN 0 THEN 0 ELSE 1 END " +
                " AND (";

                for (int i = 0; i < oDsBulkRoute.Tables[0].Rows.Count; i++)
                {
                    if (i == 0)
                        saPrLicSql[0] += "(B.SOURCE_STAGE_ID=" + oDsBulkRoute.Tables[0].Rows[i]["STAGE_ID"]
                                        + " AND A.WF_TEAM_ID=" + oDsBulkRoute.Tables[0].Rows[i]["WF_TEAM_ID"] + ") ";
                    else
                        saPrLicSql[0] += " OR (B.SOURCE_STAGE_ID=" + oDsBulkRoute.Tables[0].Rows[i]["STAGE_ID"]
                                         + " AND A.WF_TEAM_ID=" + oDsBulkRoute.Tables[0].Rows[i]["WF_TEAM_ID"] + ") ";
                }
                saPrLicSql[0] += ")";

                iRetVal = oTools.GetData(oTools.Native, saPrLicSql, ref m_odswtl, ref rsErr);

                // A failed query returns GetData's own code at once, so rsErr holds whatever
                // GetData reported.
                if (iRetVal != 1)
                {
                    return iRetVal;
                }

                if (m_odswtl != null && m_odswtl.Tables.Count > 0 && m_odswtl.Tables[0].Rows.Count > 0)
                {
                    // The first result row gives the reference WF_ID, and iLinkType holds its
                    // SOURCE_STAGE_ID. A row counts as sequenced only if APPROVAL_OF_STAGE is "2"
                    // and both its WF_ID and its SOURCE_STAGE_ID differ from the reference. For
                    // example, approval 2 with WF_ID 5 against 4 and source 9 against 7 counts as
                    // sequenced; any row that misses one condition counts as non-sequenced.
                    iWFteamID = Convert.ToInt32(m_odswtl.Tables[0].Rows[0]["WF_ID"].ToString());
                    iLinkType = Convert.ToInt32(m_odswtl.Tables[0].Rows[0]["SOURCE_STAGE_ID"].ToString());
                    foreach (DataRow dr in m_odswtl.Tables[0].Rows)
                    {
                        if (dr["APPROVAL_OF_STAGE"].ToString() == "2" &&
                            iWFteamID != Convert.ToInt32(dr["WF_ID"].ToString()) &&
                            (iLinkType != Convert.ToInt32(dr["SOURCE_STAGE_ID"].ToString())))
                        {
                            iSequencedStage = 1;
                        }
                        else
                        {
                            iNonSequencedDtage = 1;
                        }
                    }
                }

                // A selection that produces both kinds of row is refused, with a message chosen by
                // object type. sObjType was already limited to the four types, so one branch
                // always sets rsErr.
                if (iSequencedStage == 1 && iNonSequencedDtage == 1)
                {
                    iRetVal = -1;
                    if (sObjType.ToString().Equals("TSK"))
                        rsErr = MsgManager.GetMessage("M_6429");
                    else if (sObjType.ToString().Equals("PRT"))
                        rsErr = MsgManager.GetMessage("M_6427");
                    else if (sObjType.ToString().Equals("DOC"))
                        rsErr = MsgManager.GetMessage("M_6425");
                    else if (sObjType.ToString().Equals("BOM"))
                        rsErr = MsgManager.GetMessage("M_6423");
                    goto ErrLab;
                }
                #endregion End of If for IsSequenced Or notSequenced for Non transmittals]

                #region Fork

                iWFTeamID1 = 0;
                iStageId = 0;
                // With a sequenced row present, every returned row must share the first row's
                // WF_TEAM_ID and STAGE_ID; the first row that differs ends the check with -1.
                if (iSequencedStage == 1)
                {
                    iWFTeamID1 = Convert.ToInt32(m_odswtl.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());
                    iStageId = Convert.ToInt32(m_odswtl.Tables[0].Rows[0]["STAGE_ID"].ToString());
                    foreach (DataRow dr in m_odswtl.Tables[0].Rows)
                    {
                        if (Convert.ToInt32(dr["WF_TEAM_ID"].ToString()) == iWFTeamID1 &&
                            Convert.ToInt32(dr["STAGE_ID"].ToString()) == iStageId)
                        {
                            iRetVal = 1;
                        }
                        else
                        {
                            iRetVal = -1;
                            rsErr = MsgManager.GetMessage("M_16712");
                            goto ErrLab;
                        }
                    }
                }

                // A second query groups the links by source stage, team, link type and WF_ID and
                // counts destination stages under the alias DESTINATION_STAGE_ID. The OR groups
                // are built the same way as in the first query.
                saPrLicSql = new string[1];
                saPrLicSql[0] = "*," + "SELECT TM.WF_ID, B.SOURCE_STAGE_ID, " +
                               "B.WF_TEAM_ID, B.LINK_TYPE ,COUNT( B.DESTINATION_STAGE_ID)DESTINATION_STAGE_ID " +
                " FROM WF_TEAM_MST TM, WF_TEAM_STAGE_DET A, WF_TEAM_LINK_DET B" +
                " WHERE " +
                " TM.WF_TEAM_ID = A.WF_TEAM_ID AND A.WF_TEAM_ID = B.WF_TEAM_ID" +
                " AND A.STAGE_ID = B.DESTINATION_STAGE_ID AND (";

                for (int i = 0; i < oDsBulkRoute.Tables[0].Rows.Count; i++)
                {
                    if (i == 0)
                        saPrLicSql[0] += " (B.SOURCE_STAGE_ID = " + oDsBulkRoute.Tables[0].Rows[i]["STAGE_ID"].ToString() +
                                        " AND B.WF_TEAM_ID = " + oDsBulkRoute.Tables[0].Rows[i]["WF_TEAM_ID"].ToString() +
                                        ")";
                    else
                        saPrLicSql[0] += " OR (B.SOURCE_STAGE_ID = " + oDsBulkRoute.Tables[0].Rows[i]["STAGE_ID"].ToString() +
                                        " AND B.WF_TEAM_ID = " + oDsBulkRoute.Tables[0].Rows[i]["WF_TEAM_ID"].ToString() +
                                        ")";
                }
                saPrLicSql[0] += ") GROUP BY B.SOURCE_STAGE_ID, B.WF_TEAM_ID, B.LINK_TYPE, TM.WF_ID";
                iRetVal = oTools.GetData(oTools.Native, saPrLicSql, ref m_odsSameMElinks, ref rsErr);
                // Unlike the earlier query failure, this one goes through ErrLab, which still
                // returns GetData's code.
                if (iRetVal != 1)
                {
                    goto ErrLab;
                }
                if (m_odsSameMElinks != null && m_odsSameMElinks.Tables.Count > 0 && m_odsSameMElinks.Tables[0].Rows.Count > 0)
                {
                    // A group with more than one destination is a fork. When one exists, every
                    // other group must have the same WF_ID and SOURCE_STAGE_ID. Groups (WF 4,
                    // source 7, count 2) and (WF 4, source 9, count 1) fail because the second
                    // group matches "SOURCE_STAGE_ID <> 7".
                    for (int iCount = 0; iCount < m_odsSameMElinks.Tables[0].Rows.Count; iCount++)
                    {
                        if (Convert.ToInt32(m_odsSameMElinks.Tables[0].Rows[iCount]["DESTINATION_STAGE_ID"].ToString()) > 1)
                        {
                            drChk = m_odsSameMElinks.Tables[0].Select("WF_ID <>" + m_odsSameMElinks.Tables[0].Rows[iCount]["WF_ID"].ToString() +
                                                                        " OR SOURCE_STAGE_ID <>" + m_odsSameMElinks.Tables[0].Rows[iCount]["SOURCE_STAGE_ID"].ToString());
                            if (drChk.Length > 0)
                            {
                                iRetVal = -1;
                                rsErr = sObj + MsgManager.GetMessage("M_16713");
                                goto ErrLab;
                            }
                        }
                    }

                }
                #endregion Fork End

                #region CheckLastUser

                // The caller's table must not already have a LAST_USER column. Columns.Add throws
                // DuplicateNameException in that case, so checking the same dataset twice lands in
                // the catch and returns -1.
                oDsBulkRoute.Tables[0].Columns.Add("LAST_USER", typeof(int));

                for (int iCounter = 0; iCounter < oDsBulkRoute.Tables[0].Rows.Count; iCounter++)
                {

                    // Only rows with a SEQUENCE value are tested. A row whose sequence status
                    // comes back LastUser is marked 1 and counted, and any other status sets
                    // bSequenced. For three sequenced rows with two last users, the count is 2,
                    // both flags are true, and LAST_USER reads 1, 1, null.
                    if ((oDsBulkRoute.Tables[0].Rows[iCounter]["SEQUENCE"] != System.DBNull.Value))
                    {
                        iRetVal = oWorkFlow.IsLastUserInSequence(Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[iCounter]["ROUTING_ID"].ToString()),
                                                                            oDsBulkRoute.Tables[0].Rows[iCounter]["SENT_TO"].ToString(),
                                                                                            ref oSeq,
                                                                                            Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[iCounter]["SEQUENCE"].ToString()));

                        if (oSeq == cWorkFlow.SequenceStatus.LastUser)
                        {
                            bLastUser = true;
                            iLastUserCount = iLastUserCount + 1;
                            oDsBulkRoute.Tables[0].Rows[iCounter]["LAST_USER"] = 1;
                        }
                        else
                        {
                            // bSequenced is an instance field; it is reset at the start of each
                            // check, so it only reflects the current selection.
                            bSequenced = true;
                        }
                    }
                }


                #endregion

                // Reaching this point means every check passed, so the code from the last-user
                // calls is replaced with 1.
                iRetVal = 1;
            }
            catch (Exception ex)
            {
                // Any exception, including one from Convert.ToInt32 on a non-numeric id or from
                // adding a duplicate column, becomes -1 with a looked-up prefix followed by the
                // exception text.
                iRetVal = -1;
                rsErr = oTools.GetMessage(MsgManager.GetMessage("M_7317"), 2221010, true) + ex.Message;
            }
        ErrLab:
            return iRetVal;
        }
        #endregion ChkDataSetForBulkRoute




        /// <summary>
        /// To show the Bulk Route 
        /// </summary>
        /// <param name="oDsBulkRoute"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public int BulkRoute(ref DataSet oDsBulkRoute, string sObjType,
                            ref DataSet oDsErrors, ref string rsErr)
        {
            // Return codes are 1 for done, -1 for failure, -2 when the bulk dialog was cancelled,
            // 2 when its send button was used, -3 when the dialog reports rows it could not route,
            // and -4 when the user cancels the partial-selection prompt. The caller's oDsBulkRoute
            // may lose rows and gains the LAST_USER column.
            int iRetVal = 1;
            bool bRoutCancelled = false;
            bool BSend = false;

            string sMsg = string.Empty;
            cWorkFlow oRoute = new cWorkFlow(ref oTools);
            string sMessage = string.Empty;
            DataSet modsMessage = new DataSet();
            DataTable modtMessage = new DataTable();
            try
            {

                // The check must run first because it sets bSequenced, bLastUser and
                // iLastUserCount, which pick the branch below; without it those flags would
                // describe an earlier selection.
                iRetVal = ChkDataSetForBulkRoute(ref oDsBulkRoute, sObjType, ref rsErr);
                if (iRetVal != 1)
                {
                    goto ErrLab;
                }
                if (oDsBulkRoute != null && oDsBulkRoute.Tables.Count > 0 && oDsBulkRoute.Tables[0].Rows.Count > 0)
                {
                    // Sequenced rows with no last user at all: the route is closed for a copy of
                    // the table and no dialog is shown. A CloseRoute failure is thrown and reaches
                    // the catch below as -1 with CloseRoute's message.
                    if (bSequenced == true && bLastUser == false && iLastUserCount == 0)
                    {
                        DataTable oDTable = new DataTable();
                        // DataTable.Copy duplicates structure and rows, so CloseRoute works on its
                        // own table rather than the caller's.
                        oDTable = oDsBulkRoute.Tables[0].Copy();

                        iRetVal = oRoute.CloseRoute(oDTable, ref sMsg);
                        if (iRetVal != 1)
                        {
                            throw new System.ApplicationException(sMsg);
                        }

                    }
                    else if (bLastUser == true && iLastUserCount == oDsBulkRoute.Tables[0].Rows.Count)
                    {

                        // Every row is a last user, for example three rows and a count of 3, so
                        // the bulk route dialog opens directly with the full selection.
                        iRetVal = BulkRoute(ref oDsBulkRoute, sObjType, ref bRoutCancelled, ref BSend, ref oDsErrors, ref rsErr);

                        if (iRetVal != 1)
                        {
                            goto ErrLab;
                        }
                        // The flags from the dialog are checked in a fixed order: cancel gives -2,
                        // send gives 2, and a non-empty not-routed table gives -3. Only when none
                        // applies is the result 1.
                        if (bRoutCancelled)
                        {
                            iRetVal = -2;
                            rsErr = oTools.GetMessage(MsgManager.GetMessage("M_5425"), 2221011, true);
                            goto ErrLab;
                        }
                        if (BSend)
                        {
                            iRetVal = 2;
                            goto ErrLab;
                        }
                        if (oDsErrors != null && oDsErrors.Tables.Count > 0 && oDsErrors.Tables[0].Rows.Count > 0)
                        {
                            iRetVal = -3;
                            goto ErrLab;
                        }
                        iRetVal = 1;
                    }
                    else if (bLastUser == true && iLastUserCount != oDsBulkRoute.Tables[0].Rows.Count)
                    {

                        // Some but not all rows are last users. Rows whose LAST_USER is still null
                        // are listed for the user to drop. With five rows of which three are last
                        // users, two are listed and the other three go on to routing.
                        if (oDsBulkRoute.Tables[0].Columns.Contains("LAST_USER"))
                        {
                            DataRow[] drChk = null;
                            DataSet dsLastUsers = new DataSet();
                            drChk = oDsBulkRoute.Tables[0].Select("LAST_USER IS NULL");
                            if (drChk != null && drChk.Length > 0)
                            {
                                // CopyToDataTable builds a separate table from the selected rows,
                                // so the list shown below cannot change the caller's rows.
                                DataTable dtLastUsers = drChk.CopyToDataTable();
                                if (dtLastUsers != null && dtLastUsers.Rows.Count > 0)
                                {
                                    dsLastUsers.Tables.Add(dtLastUsers);
                                }
                            }



                            if (dsLastUsers != null && dsLastUsers.Tables.Count > 0 && dsLastUsers.Tables[0].Rows.Count > 0)
                            {
                                if (sObjType.ToString().Equals("DOC"))
                                {
                                    sMessage = "Some of the selected documents cannot be send to the next stage.\n Do you want to proceed with other documents?";
                                    modsMessage = new DataSet();
                                    modtMessage = new DataTable();

                                    // ToTable with true keeps distinct rows over IDOC_ID and
                                    // DOC_NO only. The id column is then removed and DOC_NO
                                    // renamed, so the prompt shows one "Document Number" column.
                                    // If either column is absent from the table, ToTable throws
                                    // and the call ends with -1.
                                    modtMessage = new DataView(dsLastUsers.Tables[0]).ToTable(true, "IDOC_ID", "DOC_NO");
                                    if (modtMessage != null && modtMessage.Rows.Count > 0)
                                    {
                                        if (modtMessage.Columns.Contains("DOC_NO"))
                                            modtMessage.Columns["DOC_NO"].ColumnName = "Document Number";
                                        if (modtMessage.Columns.Contains("IDOC_ID"))
                                            modtMessage.Columns.Remove("IDOC_ID");

                                        modsMessage.Tables.Add(modtMessage);
                                    }
                                }

                                else if (sObjType.ToString().Equals("TSK"))
                                {
                                    sMessage = "Some of the selected tasks cannot be send to the next stage.\n Do you want to proceed with other tasks?";
                                    modsMessage = new DataSet();
                                    modtMessage = new DataTable();

                                    // Same projection for tasks: distinct TASK_ID and TASK_NAME,
                                    // with the id dropped and the name relabelled for display.
                                    modtMessage = new DataView(dsLastUsers.Tables[0]).ToTable(true, "TASK_ID", "TASK_NAME");
                                    if (modtMessage != null && modtMessage.Rows.Count > 0)
                                    {
                                        if (modtMessage.Columns.Contains("TASK_NAME"))
                                            modtMessage.Columns["TASK_NAME"].ColumnName = "Task Name";
                                        if (modtMessage.Columns.Contains("TASK_ID"))
                                            modtMessage.Columns.Remove("TASK_ID");
                                        modsMessage.Tables.Add(modtMessage);
                                    }
                                }

                                else if (sObjType.ToString().Equals("PRT"))
                                {
                                    sMessage = "Some of the selected parts cannot be send to the next stage\n Do you want to proceed with other parts?";
                                    modsMessage = new DataSet();
                                    modtMessage = new DataTable();

                                    // Parts are listed by number and description after the PART_ID
                                    // column used for distinct rows is removed.
                                    modtMessage = new DataView(dsLastUsers.Tables[0]).ToTable(true, "PART_ID", "PART_NO", "PART_DESC");
                                    if (modtMessage != null && modtMessage.Rows.Count > 0)
                                    {
                                        if (modtMessage.Columns.Contains("PART_NO"))
                                            modtMessage.Columns["PART_NO"].ColumnName = "Part Number";

                                        if (modtMessage.Columns.Contains("PART_DESC"))
                                            modtMessage.Columns["PART_DESC"].ColumnName = "Part Description";

                                        if (modtMessage.Columns.Contains("PART_ID"))
                                            modtMessage.Columns.Remove("PART_ID");

                                        modsMessage.Tables.Add(modtMessage);
                                    }
                                }

                                else if (sObjType.ToString().Equals("BOM"))
                                {
                                    sMessage = "Some of the selected BOMs cannot be send to the next stage\n Do you want to proceed with other BOMs?";
                                    modsMessage = new DataSet();
                                    modtMessage = new DataTable();

                                    // BOM rows use the same part columns as parts, so the selected
                                    // table must carry PART_ID, PART_NO and PART_DESC for this
                                    // type too.
                                    modtMessage = new DataView(dsLastUsers.Tables[0]).ToTable(true, "PART_ID", "PART_NO", "PART_DESC");
                                    if (modtMessage != null && modtMessage.Rows.Count > 0)
                                    {
                                        if (modtMessage.Columns.Contains("PART_NO"))
                                            modtMessage.Columns["PART_NO"].ColumnName = "Part Number";

                                        if (modtMessage.Columns.Contains("PART_DESC"))
                                            modtMessage.Columns["PART_DESC"].ColumnName = "Part Description";

                                        if (modtMessage.Columns.Contains("PART_ID"))
                                            modtMessage.Columns.Remove("PART_ID");

                                        modsMessage.Tables.Add(modtMessage);
                                    }
                                }


                                // The prompt's result is read from the form's DialogResult member
                                // and compared as text. "Cancel" returns -4 at once. Any value
                                // other than "Cancel" or "OK" leaves iRetVal at 1 without routing
                                // anything.
                                Utilities.frmMessageDetails objattrib = new Utilities.frmMessageDetails(System.Windows.Forms.MessageBoxIcon.Question, ref oTools);
                                objattrib.sShowMessage = sMessage;
                                objattrib.UIFrom = "ValidateCloseAndSend";
                                objattrib.sObjType = sObjType;
                                objattrib.oDsValues = modsMessage;
                                objattrib.ShowDialog();
                                if (objattrib.DialogResult == "Cancel")
                                {
                                    return -4;
                                }
                                else if (objattrib.DialogResult == "OK")
                                {
                                    drChk = null;
                                    // The rows that are not last users are removed from the
                                    // caller's own table before routing, so after this call the
                                    // caller's dataset holds only the routed rows. The array from
                                    // Select is a snapshot, so removing rows while looping over it
                                    // is valid.
                                    drChk = oDsBulkRoute.Tables[0].Select("LAST_USER IS NULL");
                                    if (drChk != null && drChk.Length > 0)
                                    {
                                        for (int i = 0; i < drChk.Length; i++)
                                        {
                                            oDsBulkRoute.Tables[0].Rows.Remove(drChk[i]);
                                        }
                                    }



                                    iRetVal = BulkRoute(ref oDsBulkRoute, sObjType, ref bRoutCancelled, ref BSend, ref oDsErrors, ref rsErr);

                                    if (iRetVal != 1)
                                    {
                                        goto ErrLab;
                                    }
                                    if (bRoutCancelled)
                                    {
                                        iRetVal = -2;
                                        rsErr = oTools.GetMessage(MsgManager.GetMessage("M_5425"), 2221011, true);
                                        goto ErrLab;
                                    }
                                    if (BSend)
                                    {
                                        iRetVal = 2;
                                        goto ErrLab;
                                    }
                                    if (oDsErrors != null && oDsErrors.Tables.Count > 0 && oDsErrors.Tables[0].Rows.Count > 0)
                                    {
                                        iRetVal = -3;
                                        goto ErrLab;
                                    }
                                    iRetVal = 1;
                                }
                            }
                        }
                    }



                    else
                    {
                        // The remaining case has bLastUser false and bSequenced false, which
                        // happens when no row has a SEQUENCE value. The full selection goes
                        // straight to the bulk route dialog.
                        iRetVal = BulkRoute(ref oDsBulkRoute, sObjType, ref bRoutCancelled, ref BSend, ref oDsErrors, ref rsErr);

                        if (iRetVal != 1)
                        {
                            goto ErrLab;
                        }
                        if (bRoutCancelled)
                        {
                            iRetVal = -2;
                            rsErr = oTools.GetMessage(MsgManager.GetMessage("M_5425"), 2221011, true);
                            goto ErrLab;
                        }
                        if (BSend)
                        {
                            iRetVal = 2;
                            goto ErrLab;
                        }
                        if (oDsErrors != null && oDsErrors.Tables.Count > 0 && oDsErrors.Tables[0].Rows.Count > 0)
                        {
                            iRetVal = -3;
                            goto ErrLab;
                        }
                        iRetVal = 1;
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches the exception thrown for a failed CloseRoute as well as dialog errors,
                // and reports -1 with the exception text.
                iRetVal = -1;
                rsErr = ex.Message;
            }
        ErrLab:
            return iRetVal;
        }




        /// <summary>
        /// To show the Bulk Route 
        /// </summary>
        /// <param name="oDsBulkRoute"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        private int BulkRoute(ref DataSet oDsBulkRoute, string sObjType, ref bool bRoutCancelled, ref bool bSend,
                            ref DataSet oDsErrors, ref string rsErr)
        {
            // Returns 1 whether the user sent, cancelled or finished, and reports which one
            // through bSend, bRoutCancelled and oDsErrors; -1 is returned only on an exception.
            // The dialog receives the caller's dataset by reference.
            int iRetVal = 1;
            DataTable m_oDtView = new DataTable();
            DataSet m_odsMul = new DataSet();
            try
            {

                frmBulkRoute frmWrapperBulkRoute = new frmBulkRoute(ref oDsBulkRoute, ref oTools);
                frmWrapperBulkRoute.bIsForBypassFirstStage = this.bBulkRouteFromBypassOnStartWf;
                frmWrapperBulkRoute.bIsFromTransmittal = this.bIsFromTransmittal;
                // Only the exact origin text "TRANS" turns on the dialog's transmittal mode; other
                // values leave bFromTrans at its default.
                if (sOrigin == "TRANS")
                {
                    frmWrapperBulkRoute.bFromTrans = true;
                }
                frmWrapperBulkRoute.ShowDialog();
                // The send flag is tested before the cancel flags, so if the dialog sets both, the
                // caller sees a send.
                if (frmWrapperBulkRoute.bSendClick)
                {
                    iRetVal = 1;
                    bSend = true;
                    frmWrapperBulkRoute.Close();
                    goto ErrLab;
                }
                if (frmWrapperBulkRoute.bCancelClicked || frmWrapperBulkRoute.bCanClose)
                {
                    iRetVal = 1;
                    bRoutCancelled = true;
                    frmWrapperBulkRoute.Close();
                    goto ErrLab;
                }
                // oDsErrors is replaced only on the plain completion path; after a send or cancel
                // it keeps whatever the caller passed in.
                oDsErrors = frmWrapperBulkRoute.oDsNotRoutedObjs;
                frmWrapperBulkRoute.Close();
                iRetVal = 1;
            }
            catch (Exception ex)
            {
                iRetVal = -1;
                rsErr = ex.Message;
            }
        ErrLab:
            return iRetVal;
        }
        #endregion BulkRoute

        #region GetWFTeam
        /// <summary>
        /// To show WF Team
        /// </summary>
        /// <param name="roDs">Dataset containing selected Users</param>
        /// <param name="rsErr">Error, if any</param>
        /// <returns>success - '1'  Failure - '-1'</returns>

        public int Get_WFTeam(ref DataSet roDs, ref string rsErr, ref string rsDsgName)
        {
            // Returns 1 when the dialog yields at least one row, 0 with a message when coDs is
            // null or empty, and -1 with the exception text when something throws. rsDsgName is
            // passed by reference into the dialog's constructor.
            int iRetVal = -1;
            try
            {
                frmSearchWFT frmWrapperObj = new frmSearchWFT(ref oTools, ref rsDsgName);

                if (iCalledFrom != -1)
                {
                    frmWrapperObj.iCalledFrom = this.iCalledFrom;
                }


                frmWrapperObj.ShowDialog();
                roDs = frmWrapperObj.coDs;
                frmWrapperObj.Close();

                // The 1 set here is overwritten by 0 in the next test when the first table is
                // absent or empty, so 1 survives only with at least one row.
                if (roDs != null)
                    iRetVal = 1;

                if (roDs == null || roDs.Tables.Count < 1 || roDs.Tables[0].Rows.Count < 1)
                {
                    iRetVal = 0;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7425"), 2221017, true);
                }
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            return iRetVal;
        }
        /// <summary>
        /// Delegates with an empty design name. The show flag is passed by ref but only read and
        /// forwarded by value, so the caller's variable is never changed.
        /// </summary>
        public int Get_WFTeam(ref DataSet roDs, ref bool bShowCM_NonDocTaskWF, ref string rsErr)
        {
            int iRetVal = -1;
            string sDsgName = "";
            try
            {
                iRetVal = Get_WFTeam(ref roDs, ref sDsgName, bShowCM_NonDocTaskWF, ref rsErr);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            return iRetVal;
        }

        /// <summary>
        /// This overload is the only one that forwards bForMultySearch and sWFT_IDs; sWFT_IDs is
        /// cleared after ShowDialog returns, whatever the user chose.
        /// </summary>
        public int Get_WFTeam(ref DataSet roDs, ref string rsDsgName, bool bShowCM_NonDocTaskWF, ref string rsErr)
        {
            int iRetVal = -1;
            try
            {
                frmSearchWFT frmWrapperObj = new frmSearchWFT(ref oTools, ref rsDsgName, bShowCM_NonDocTaskWF);
                if (iCalledFrom != -1)
                {
                    frmWrapperObj.iCalledFrom = this.iCalledFrom;
                }

                frmWrapperObj.bMultipleSel = bForMultySearch;
                frmWrapperObj.sWF_IDs = sWFT_IDs;

                frmWrapperObj.ShowDialog();
                sWFT_IDs = string.Empty;
                roDs = frmWrapperObj.coDs;
                frmWrapperObj.Close();

                if (roDs != null)
                    iRetVal = 1;

                if (roDs == null || roDs.Tables.Count < 1 || roDs.Tables[0].Rows.Count < 1)
                {
                    iRetVal = 0;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7425"), 2221018, true);
                }
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            return iRetVal;
        }


        /// <summary>
        /// Same result rules as the other overloads (1, 0 or -1), but it opens the dialog with only
        /// the Tools object and uses its own message key and error number for the empty case.
        /// </summary>
        public int Get_WFTeam(ref DataSet roDs, ref string rsErr)
        {
            int iRetVal = -1;
            try
            {
                frmSearchWFT frmWrapperObj = new frmSearchWFT(ref oTools);
                if (iCalledFrom != -1)
                {
                    frmWrapperObj.iCalledFrom = this.iCalledFrom;
                }
                frmWrapperObj.ShowDialog();
                roDs = frmWrapperObj.coDs;
                frmWrapperObj.Close();
                if (roDs != null)
                {
                    iRetVal = 1;
                }
                if (roDs == null || roDs.Tables.Count < 1 || roDs.Tables[0].Rows.Count < 1)
                {
                    iRetVal = 0;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6366"), 2221019, true);
                }
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            return iRetVal;
        }

        /// <summary>
        /// Delegates with an empty name string and the given team id; bSelMultiple keeps its
        /// default of false.
        /// </summary>
        public int Get_WFTeam(ref DataSet roDs, ref bool bShowCM_NonDocTaskWF, ref string rsErr, int iTeamId)
        {
            int iRetVal = -1;
            string rsSearchContaints = "";
            try
            {
                iRetVal = Get_WFTeam(ref roDs, ref rsSearchContaints, bShowCM_NonDocTaskWF, ref rsErr, iTeamId);
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            return iRetVal;
        }

        /// <summary>
        /// Multi-select here comes from the bSelMultiple argument, not from the ForMultySearch
        /// property, and bCanChangeWFName is copied onto the dialog before it is shown.
        /// </summary>
        public int Get_WFTeam(ref DataSet roDs, ref string rsDsgName, bool bShowCM_NonDocTaskWF, ref string rsErr, int iTeamId,
                            bool bSelMultiple = false)
        {
            int iRetVal = -1;
            try
            {
                frmSearchWFT frmWrapperObj = new frmSearchWFT(ref oTools, ref rsDsgName, bShowCM_NonDocTaskWF, iTeamId);

                if (iCalledFrom != -1)
                {
                    frmWrapperObj.iCalledFrom = this.iCalledFrom;
                }

                frmWrapperObj.bMultipleSel = bSelMultiple;

                frmWrapperObj.bCanChangeWFName = this.bCanChangeWFName;

                frmWrapperObj.ShowDialog();
                roDs = frmWrapperObj.coDs;
                frmWrapperObj.Close();
                if (roDs != null)
                    iRetVal = 1;
                if (roDs == null || roDs.Tables.Count < 1 || roDs.Tables[0].Rows.Count < 1)
                {
                    iRetVal = 0;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6366"), 2221021, true);
                }
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            return iRetVal;
        }

        /// <summary>
        /// Opens the team dialog for viewing only: nothing is read back, and the result is 1 once
        /// it closes. The local named bRoutCancelled is simply the true value passed to the
        /// constructor.
        /// </summary>
        public int Show_WFTeam(int iTeamId, ref string rsErr)
        {
            int iRetVal = -1;
            bool bRoutCancelled = true;
            try
            {
                frmSearchWFT frmWrapperObj = new frmSearchWFT(ref oTools, bRoutCancelled, iTeamId);
                frmWrapperObj.ShowDialog();
                frmWrapperObj.Close();
                iRetVal = 1;
                return iRetVal;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return iRetVal;
            }
            finally
            {
            }
        }
        #endregion GetWFTeam

        #region ShowWorkFlow
        /// <summary>
        /// To Show the WorkFlow
        /// </summary>
        /// <param name="viObjectId">ObjectID whose WorkFlow details are required to be shown</param>
        /// <param name="sObjectType">ObjestType(DOC/DCN/DCR/TSK)</param>
        /// <param name="rsErr"> Error if any </param>
        /// <returns>success - '1'  Failure - '-1'</returns>
        public int ShowWorkFlow(cWorkFlow.DefaultWorkflowTab veDefaultWFTab, int viObjectId, string sObjectType, ref string rsErr)
        {
            // Checks the id and type, then looks for a wf_run row. If one exists, the send dialog
            // opens and its stage ids are copied into iCurrentStageId and iNewCurrentStageId. If
            // none exists, a DOC may be offered its old routing history, but that path always
            // returns -1. There is no catch block, so exceptions from GetData or the forms reach
            // the caller.
            int nRetVal = -1;
            string[] saPrLicSql = new string[1];
            DataSet oDsObjs = new DataSet();
            rsErr = string.Empty;
            try
            {
                // Ids below 1 are rejected; 0 and negative values both return -1 with a message.
                if (viObjectId < 1)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6568"), 2221028, true);
                    return nRetVal;
                }
                // Seven object types are accepted here, which is more than the bulk route check
                // allows; "MOM", for example, passes here but would fail there.
                if (!sObjectType.ToString().Equals("DOC") && !sObjectType.ToString().Equals("DCR")
                    && !sObjectType.ToString().Equals("DCN") && !sObjectType.ToString().Equals("TSK")
                    && !sObjectType.ToString().Equals("MOM") && !sObjectType.ToString().Equals("PRT")
                    && !sObjectType.ToString().Equals("BOM"))
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6575"), 2221029, true);
                    return nRetVal;
                }
                // The N prefix makes the type a Unicode string literal for SQL Server. The id and
                // type are inserted into the query text directly.
                saPrLicSql[0] = "*,select run_id from wf_run where OBJECT_ID = " + viObjectId.ToString() +
                                " and OBJECT_TYPE =  N'" + sObjectType + "'";

                // Any GetData result other than 1 returns -1 with GetData's text left in rsErr.
                if (oTools.GetData(oTools.Native, saPrLicSql, ref oDsObjs, ref rsErr) != 1)
                {
                    return nRetVal;
                }
                if (oDsObjs != null && oDsObjs.Tables.Count > 0 && oDsObjs.Tables[0].Rows.Count > 0)
                {
                    frmSendObject frmWrapperObj = new frmSendObject(ref oTools);
                    frmWrapperObj.ObjectID = viObjectId;
                    frmWrapperObj.SObj = sObj;
                    frmWrapperObj.ObjectType = sObjectType;
                    frmWrapperObj.CalledFrom = this.eCalledFrom;
                    frmWrapperObj.DefaultTab = veDefaultWFTab;
                    frmWrapperObj.ShowDialog();

                    iCurrentStageId = frmWrapperObj.iCurrStageId;
                    iNewCurrentStageId = frmWrapperObj.iSelStageId;

                }
                else
                {
                    // No active run was found. The code now checks whether the object is a
                    // document that is flagged or revoked and still has old routing history that
                    // can be shown.
                    DataSet odsDocStatus = null;
                    bool bIsDocObsolete = false;
                    bool bIsRevokDocRvs = false;
                    string[] saPrLicSqlDocStatus = null;
                    string sMsg = string.Empty;
                    int retVal = -1;

                    try
                    {
                        odsDocStatus = new DataSet();
                        saPrLicSqlDocStatus = new string[1];

                        // DOC_INFO is read by IDOC_ID for every accepted type, but the result only
                        // affects the outcome for DOC, because of the DOC test applied below.
                        saPrLicSqlDocStatus[0] = "*, SELECT DOC_STATUS FROM DOC_INFO  WHERE IDOC_ID = " + viObjectId;
                        // A failed query is thrown and then swallowed by the empty catch, so any
                        // error here leaves bIsDocObsolete false and the method continues.
                        if (oTools.GetData(oTools.Native, saPrLicSqlDocStatus, ref odsDocStatus, ref sMsg) < 0)
                            throw new Exception(sMsg);

                        if (odsDocStatus != null && odsDocStatus.Tables.Count > 0 && odsDocStatus.Tables[0].Rows.Count > 0)
                        {
                            if (oTools.ConvertToInt(odsDocStatus.Tables[0].Rows[0]["DOC_STATUS"].ToString()) == 4)
                            {
                                //The document is obsolete
                                bIsDocObsolete = true;
                            }
                        }

                    }
                    catch
                    {

                    }

                    // Runs only for documents not already flagged. The batch returns the
                    // revision-history runs in table 0 and the current runs in table 1.
                    if (!bIsDocObsolete && sObjectType == "DOC")
                    {
                        DataSet odsWfRunRvsInfo = null;
                        saPrLicSqlDocStatus = null;
                        try
                        {
                            odsWfRunRvsInfo = new DataSet();
                            saPrLicSqlDocStatus = new string[2];

                            saPrLicSqlDocStatus[0] = "*, SELECT RUN_ID FROM WF_RUN_ROUTING_HISTORY_REV WHERE " +
                                                                "OBJECT_ID=" + viObjectId + " AND OBJECT_TYPE='DOC' ";

                            saPrLicSqlDocStatus[1] = "*, SELECT RUN_ID FROM WF_RUN WHERE " +
                                                                "OBJECT_ID=" + viObjectId + " AND OBJECT_TYPE='DOC' ";

                            if (oTools.GetData(oTools.Native, saPrLicSqlDocStatus, ref odsWfRunRvsInfo, ref sMsg) < 0)
                                throw new Exception(sMsg);

                            // Both result tables must exist. The revoked case holds when history
                            // rows exist but wf_run has none; for example, 3 history rows and 0
                            // run rows set the flag.
                            if (odsWfRunRvsInfo != null && odsWfRunRvsInfo.Tables.Count > 1 &&
                                odsWfRunRvsInfo.Tables[0].Rows.Count > 0 && odsWfRunRvsInfo.Tables[1].Rows.Count == 0)
                            {
                                //No active work-flow and revoked doc is checked out/in
                                bIsRevokDocRvs = true;
                            }

                        }
                        catch
                        {
                        }
                    }

                    // The non-short-circuit | binds more tightly than &&, so this reads as
                    // (obsolete or revoked) and type DOC.
                    if (bIsDocObsolete | bIsRevokDocRvs && sObjectType == "DOC")
                    {
                        //Old wf details
                        DataSet odsOldRH = new DataSet();
                        // Old history must load with at least one row before the user is asked. If
                        // it does not, the standard message is returned with -1.
                        retVal = GetOldRoutingDtl(ref odsOldRH, viObjectId);
                        if (retVal > 0 && odsOldRH != null && odsOldRH.Tables.Count > 0 && odsOldRH.Tables[0].Rows.Count > 0)
                        {
                            //Should show the old wf - yes/no
                            DialogResult dlgResult = MessageBox.Show(WMsg.MsgManager.GetMessage("M_4093") + "\n" + WMsg.MsgManager.GetMessage("M_17639"), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            // Either answer returns -1 with rsErr still empty, because it was
                            // cleared at the start. A caller therefore sees -1 without a message
                            // when the user was offered the old history.
                            if (dlgResult == DialogResult.Yes)
                            {
                                frmSendObject frmWrapperObj = new frmSendObject(ref oTools);
                                frmWrapperObj.ObjectID = viObjectId;
                                frmWrapperObj.SObj = "";
                                frmWrapperObj.ObjectType = "DOC";
                                frmWrapperObj.CalledFrom = cWorkFlow.CalledFrom.Normal;
                                frmWrapperObj.DefaultTab = cWorkFlow.DefaultWorkflowTab.Send;
                                frmWrapperObj.bIsObsolette = bIsDocObsolete;
                                frmWrapperObj.bRevokedAndNoActiveWFlow = bIsRevokDocRvs;
                                frmWrapperObj.bIsCalledFromDocDetails = true;
                                frmWrapperObj.ShowDialog();
                                return -1;
                            }
                            else
                            {
                                return -1;
                            }



                        }
                        else
                        {
                            rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7148"), 2221032, true);
                            return -1;
                        }
                    }
                    // Non-DOC objects, and documents with neither flag set, end here with the
                    // standard message and -1.
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7148"), 2221032, true);
                    return nRetVal;
                }
                nRetVal = 1;
            }
            finally
            {
            }
            return nRetVal;
        }

        /// <summary>
        /// To check for the old RH
        /// </summary>
        /// <param name="modsOldRH"></param>
        /// <param name="iDocID"></param>
        /// <returns></returns>
        private int GetOldRoutingDtl(ref DataSet modsOldRH, int iDocID)
        {
            // Reads a document's routing-history revision rows, newest CYCLE first. The comment
            // text comes from MESSAGE_CONTENT_MASTER when ROUTING_COMMENTS_ID matches a row,
            // otherwise from ROUTING_COMMENTS, and the team name is "MANUAL ROUTING" when no team
            // master row joins.
            string[] arrStrQry = new string[1];
            int retVal = -1;
            string sObjType = "DOC";
            string sErrMsg = string.Empty;

            arrStrQry[0] = "*," +
            "SELECT REV.CYCLE,REV.SL_NO,REV.REASSIGN_DETAILS,REV.OBJECT_ID, REV.OBJECT_TYPE,REV.RUN_ID, "+
            " REV.WF_TEAM_ID,REV.ROUTING_ID,REV.ROUTING_SUB_ID,REV.CLIP, "+
            " REV.SENT_TO_STAGE_ID,REV.SEQUENCE,REV.PLAN_DATE,REV.STAGE_NAME, "+
            " REV.SENT_TO,REV.SENTTO,REV.USER_NAME,REV.SENT_BY,REV.SENTBY, "+
            " REV.BY_USER_NAME,REV.SENT_DATE,ISNULL(MCM.MESSAGE_CONTENT,REV.ROUTING_COMMENTS) ROUTING_COMMENTS,REV.LAST_EDITED_ON, "+
            " REV.REQUEST,REV.FROM_STAGE_NAME,REV.PERCENT_USER_COMPLETED, "+
            " REV.USER_PERCENT_DESC,REV.DUR_HH_MM,REV.TIME_SPENT_FORMAT, "+
            " REV.STATUS AS STATUS, "+
            " CASE WHEN (WTM.WF_TEAM_NAME IS NULL) THEN 'MANUAL ROUTING' " +
            " ELSE WTM.WF_TEAM_NAME END AS WF_TEAM_NAME,REV.ROUTE_SUB_TYPE AS OPERATION_TYPE"+
            ",REV.FROM_ROUTING_ID,REV.FROM_ROUTING_SUB_ID "+
            " FROM WF_RUN_ROUTING_HISTORY_REV REV"+
            " OUTER APPLY(SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER "+
            " WHERE MESSAGE_CONTENT_ID=REV.ROUTING_COMMENTS_ID	)MCM "+
            " LEFT OUTER JOIN  WF_TEAM_MST WTM ON WTM.WF_TEAM_ID=REV.WF_TEAM_ID " +
            " WHERE " +
            " OBJECT_ID=" + iDocID + "     AND  OBJECT_TYPE= N'" + sObjType + "' ORDER BY  CYCLE DESC ";

            // Returns GetData's code. The error text goes into a local that is discarded, so the
            // caller only sees the number.
            retVal = oTools.GetData(oTools.Native, arrStrQry, ref modsOldRH, ref sErrMsg);
            return retVal;
        }

        /// <summary>
        /// To Show the WorkFlow
        /// </summary>
        /// <param name="viObjectId">ObjectID whose WorkFlow details are required to be shown</param>
        /// <param name="sObjectType">ObjestType(DOC/DCN/DCR/TSK)</param>
        /// <param name="rsErr"> Error if any </param>
        /// <returns>success - '1'  Failure - '-1'</returns>
        public int ShowWorkFlow(cWorkFlow.DefaultWorkflowTab veDefaultWFTab, cWorkFlow.SendUIOption veSendUIOption,
                                    bool vbShowSendTab, int viObjectId, string sObjectType, ref string rsErr)
        {
            // Same validation and run lookup as the overload above, but it forwards the send-UI
            // option and send-tab flag and reads nothing back. When no run exists it returns -1 at
            // once, with no old-history fallback.
            int nRetVal = -1;
            string[] saPrLicSql = new string[1];
            DataSet m_odsMulOpen = new DataSet();
            try
            {
                if (viObjectId < 1)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6568"), 2221028, true);
                    return nRetVal;
                }
                if (!sObjectType.ToString().Equals("DOC") && !sObjectType.ToString().Equals("DCR")
                    && !sObjectType.ToString().Equals("DCN") && !sObjectType.ToString().Equals("TSK")
                    && !sObjectType.ToString().Equals("MOM") && !sObjectType.ToString().Equals("PRT")
                    && !sObjectType.ToString().Equals("BOM"))
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_6575"), 2221029, true);
                    return nRetVal;
                }
                //TO check for the Run ID
                saPrLicSql[0] = "*,select run_id from wf_run where OBJECT_ID = " + viObjectId.ToString() +
                                " and OBJECT_TYPE =  N'" + sObjectType + "'";

                if (oTools.GetData(oTools.Native, saPrLicSql, ref m_odsMulOpen, ref rsErr) != 1)
                {
                    return nRetVal;
                }
                if (m_odsMulOpen != null && m_odsMulOpen.Tables.Count > 0 && m_odsMulOpen.Tables[0].Rows.Count > 0)
                {
                    frmSendObject frmWrapperObj = new frmSendObject(ref oTools);
                    frmWrapperObj.ObjectID = viObjectId;
                    frmWrapperObj.ObjectType = sObjectType;
                    frmWrapperObj.CalledFrom = this.eCalledFrom;

                    frmWrapperObj.SendUIOption = veSendUIOption;
                    frmWrapperObj.DefaultTab = veDefaultWFTab;
                    frmWrapperObj.bShowSendTab = vbShowSendTab;
                    frmWrapperObj.ShowDialog();
                }
                else
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7148"), 2221032, true);
                    return nRetVal;

                }
                nRetVal = 1;
            }
            finally
            {
            }
            return nRetVal;
        }
        /// <summary>
        /// Delegates with SendUIOption.Send, so it behaves exactly like the four-argument overload
        /// with that option.
        /// </summary>
        public int ShowWorkFlow(cWorkFlow.DefaultWorkflowTab veDefaultWFTab, DataSet oDsRoutParams, ref string rsErr)
        {
            int nRetVal = -1;
            try
            {
                nRetVal = ShowWorkFlow(veDefaultWFTab, oDsRoutParams, cWorkFlow.SendUIOption.Send, ref rsErr);
            }
            finally
            {

            }
            return nRetVal;
        }

        public int ShowWorkFlow(cWorkFlow.DefaultWorkflowTab veDefaultWFTab, DataSet oDsRoutParams,
                                cWorkFlow.SendUIOption veSendUIOption, ref string rsErr)
        {
            // Needs at least one routing row. Exceptions are not caught, so for example an absent
            // OBJECT_ID column under SentItems reaches the caller.
            int nRetVal = -1;

            try
            {
                if (oDsRoutParams == null || oDsRoutParams.Tables.Count < 1 || oDsRoutParams.Tables[0].Rows.Count < 1)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5580"), 2221033, true);
                    return nRetVal;
                }
                if (oDsRoutParams.Tables[0].Columns.Contains("SEQUENCE"))
                {
                    // When the SEQUENCE column exists, the shared iCurrentSequence is overwritten
                    // from the first row. A null value parses to 0, not -1; if the column is
                    // absent, the earlier value is kept.
                    int.TryParse(oDsRoutParams.Tables[0].Rows[0]["SEQUENCE"].ToString(), out iCurrentSequence);
                }
                frmSendObject frmWrapperObj = new frmSendObject(ref oTools);
                frmWrapperObj.CurrentSequence = iCurrentSequence;
                // From sent items, the dialog gets only the first row's OBJECT_ID and the fixed
                // type DOC instead of the routing rows. An unparsable id becomes 0 through
                // TryParse.
                if (eCalledFrom == cWorkFlow.CalledFrom.SentItems)
                {
                    int iObjid = -1;
                    int.TryParse(oDsRoutParams.Tables[0].Rows[0]["OBJECT_ID"].ToString().Trim(), out iObjid);
                    frmWrapperObj.WSDetails = null;
                    frmWrapperObj.ObjectID = iObjid;
                    frmWrapperObj.ObjectType = "DOC";
                }
                else
                    frmWrapperObj.WSDetails = oDsRoutParams;

                frmWrapperObj.CalledFrom = this.eCalledFrom;

                frmWrapperObj.SendUIOption = veSendUIOption;
                frmWrapperObj.DefaultTab = veDefaultWFTab;
                frmWrapperObj.ShowDialog();
                // CalledFrom is read back after the dialog closes. Part gives 3 and BOM gives 4,
                // otherwise the dialog's FormOperation is returned, so an eCalledFrom of Part
                // returns 3 unless the dialog changes it.
                if (frmWrapperObj.CalledFrom == cWorkFlow.CalledFrom.Part)
                {
                    nRetVal = 3;
                    return nRetVal;
                }
                if (frmWrapperObj.CalledFrom == cWorkFlow.CalledFrom.BOM)
                {
                    nRetVal = 4;
                    return nRetVal;
                }

                nRetVal = frmWrapperObj.FormOperation;
            }
            finally
            {
            }
            return nRetVal;
        }

        /// <summary>
        /// To Show the WorkFlow
        /// </summary>
        /// <param name="oDsRoutParams"></param>
        /// <param name="rsErr"> Error if any </param>
        /// <returns>riFormOperation- 0-Normal ,1 - Foward , 2 - WFTeam</returns>

        public int ShowWorkFlow(cWorkFlow.DefaultWorkflowTab veDefaultWFTab, DataSet oDsRoutParams,
                                cWorkFlow.SendUIOption veSendUIOption, ref int riFormOperation, ref string rsErr)
        {
            // If the first row has an OBJECT_ID, the current user must be allowed in the object's
            // active stage before the dialog opens. If the check fails or access is denied, the
            // method returns -1; otherwise it returns 1 and riFormOperation holds the dialog's
            // FormOperation.
            bool isAccessible = false;
            int retVal = -1;
            int objID = 0;
            int stageID = -1;
            string obj_Type = string.Empty;
            cWorkFlow objWF = new cWorkFlow(ref oTools);
            try
            {
                if (oDsRoutParams == null || oDsRoutParams.Tables.Count < 1 || oDsRoutParams.Tables[0].Rows.Count < 1)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5580"), 2221033, true);
                    return retVal;
                }
                if (oDsRoutParams.Tables[0].Columns.Contains("OBJECT_ID") && oDsRoutParams.Tables[0].Rows[0]["OBJECT_ID"].ToString().Length > 0)
                {
                    // Convert.ToInt32 throws on a non-numeric id, and the try has only a finally,
                    // so the exception reaches the caller; an OBJECT_TYPE column is also expected
                    // here.
                    objID = Convert.ToInt32(oDsRoutParams.Tables[0].Rows[0]["OBJECT_ID"].ToString());
                    obj_Type = oDsRoutParams.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();

                    if (oDsRoutParams.Tables[0].Columns.Contains("GUIDED_UNGUIDED") && oDsRoutParams.Tables[0].Rows[0]["GUIDED_UNGUIDED"].ToString().Length > 0)
                    {
                        // stageID starts at -1, so an absent or empty GUIDED_UNGUIDED value still
                        // runs the access check, and only 0 skips it. TryParse writes 0 on
                        // failure, so a non-numeric value also skips the check.
                        int.TryParse(oDsRoutParams.Tables[0].Rows[0]["GUIDED_UNGUIDED"].ToString(), out stageID);
                    }
                    if (stageID != 0)
                    {
                        // A result of 0 or less from the access call returns -1 with that call's
                        // rsErr; a positive result with no access gives a separate message.
                        if (objWF.CurrUsrInActStage(objID, obj_Type, ref isAccessible, ref rsErr) <= 0)
                        {
                            return retVal;
                        }
                        else
                        {
                            if (!isAccessible)
                            {
                                rsErr = WMsg.MsgManager.GetMessage("M_7483");
                                return retVal;
                            }
                        }
                    }
                }

                // Unlike the overloads above, the dialog always receives the routing rows and
                // CalledFrom is not set, so the form keeps its own default.
                frmSendObject frmWrapperObj = new frmSendObject(ref oTools);
                frmWrapperObj.CurrentSequence = iCurrentSequence;
                frmWrapperObj.WSDetails = oDsRoutParams;

                frmWrapperObj.SendUIOption = veSendUIOption;
                frmWrapperObj.DefaultTab = veDefaultWFTab;
                frmWrapperObj.SObj = sObj;
                frmWrapperObj.ShowDialog();
                riFormOperation = frmWrapperObj.FormOperation;
                retVal = 1;
            }
            finally
            {
                obj_Type = null;
                objWF = null;
            }
            return retVal;
        }


        #region* SendOption
        /// <summary>
        /// Shows the send form with the given send option
        /// </summary>
        /// <param name="oDsRoutParams"></param>
        /// <param name="veSendOption"></param> (SendOption.Forward OR SendOption.Reject)
        /// <param name="riFormOperation"></param> (0-Normal ,1 - Foward , 2 - WFTeam)
        /// <param name="rsErr"></param>

        public int SendOption(DataSet oDsRoutParams, cWorkFlow.SendOption veSendOption, ref int riFormOperation, ref string rsErr)
        {
            // Applies the same access check as the previous overload, but gives separate messages
            // for a missing table and for an empty first table. It then opens the send dialog
            // preset to the given send option and returns 1, with FormOperation in
            // riFormOperation.
            bool isAccessible = false;
            int retVal = -1;
            int objID = 0;
            int stageID = -1;
            string obj_Type = string.Empty;
            cWorkFlow objWF = new cWorkFlow(ref oTools);
            try
            {
                if (oDsRoutParams == null || oDsRoutParams.Tables.Count < 1)
                {
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5580"), 2221033, true);
                    return retVal;
                }
                if (oDsRoutParams.Tables[0].Rows.Count < 1)
                {
                    rsErr = WMsg.MsgManager.GetMessage("M_9006");
                    return retVal;
                }
                if (oDsRoutParams.Tables[0].Columns.Contains("OBJECT_ID") && oDsRoutParams.Tables[0].Rows[0]["OBJECT_ID"].ToString().Length > 0)
                {
                    objID = Convert.ToInt32(oDsRoutParams.Tables[0].Rows[0]["OBJECT_ID"].ToString());
                    obj_Type = oDsRoutParams.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
                    if (oDsRoutParams.Tables[0].Columns.Contains("GUIDED_UNGUIDED") && oDsRoutParams.Tables[0].Rows[0]["GUIDED_UNGUIDED"].ToString().Length > 0)
                    {
                        int.TryParse(oDsRoutParams.Tables[0].Rows[0]["GUIDED_UNGUIDED"].ToString(), out stageID);
                    }
                    if (stageID != 0)
                    {
                        if (objWF.CurrUsrInActStage(objID, obj_Type, ref isAccessible, ref rsErr) <= 0)
                        {
                            return retVal;
                        }
                        else
                        {
                            if (!isAccessible)
                            {
                                rsErr = WMsg.MsgManager.GetMessage("M_7483");
                                return retVal;
                            }
                        }
                    }
                }
                frmSendObject frmWrapperObj = new frmSendObject(ref oTools);

                // Under SentItems, objID comes from the access-check block; if the first row has
                // no OBJECT_ID value, the dialog is opened with id 0 and type DOC.
                if (eCalledFrom == cWorkFlow.CalledFrom.SentItems)
                {
                    frmWrapperObj.WSDetails = null;
                    frmWrapperObj.ObjectID = objID;
                    frmWrapperObj.ObjectType = "DOC";
                }
                else
                {
                    frmWrapperObj.WSDetails = oDsRoutParams;
                }
                frmWrapperObj.SendOption = veSendOption;
                frmWrapperObj.ShowDialog();
                riFormOperation = frmWrapperObj.FormOperation;
                retVal = 1;
            }
            finally
            {
                obj_Type = null;
                objWF = null;
            }
            return retVal;
        }
        #endregion SendOption
        #endregion ShowWorkFlow
    }
}
