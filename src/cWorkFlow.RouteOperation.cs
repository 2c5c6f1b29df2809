/*
 * Routes running workflow objects to their next stages, and provides the lookups and user
 * reassignment that routing relies on. RouteOperation turns the selected bulk-route rows into the
 * gateway's input schema and gives each routed object one PROCESS_ID. That id links the object's
 * main, stage, resource, robo and mail rows, and the whole set goes to WFProcessAsync in a single
 * call. RessaignRuleForRouting builds SQL that swaps users on a run's stages and queues
 * notification rows in a data set supplied by the caller. InterpretProperty, IsTransmittalNeeded
 * and GetProgAndClose each wrap one lookup and report success with a return of 1. Queries go
 * through the shared oTools object as one-element arrays.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;
using Shared;
using Shared.NucleusEnumerators;
using Nucleus_GateWay;
using Lassalle.Flow;
using WMsg;
using Utilities;

namespace Workflow
{
	public partial class cWorkFlow
	{
		/// <summary>
		/// The current stage and team are read from the first bulk-route row only, and the
		/// candidate stages are computed once from them, so every row is routed to the same stages.
		/// A positive iNextStageID targets that one stage. Otherwise the stages linked from the
		/// current stage with link type iResponse are used. Failures are shown in a warning box
		/// rather than returned.
		/// </summary>
		public void RouteOperation(string sRoutingComments, int iResponse, int iNextStageID, int iApprove, DataSet oDsBulkRoute, bool bIsMappingReq, bool bBackGrRouting, ref bool bMappDisableTemp)
		{
			int iStage =0;
			int iRunId = 0;
			int iRoutingId =0;
			int iRoutingSubId = 0;
			int iObjectId =0;
			int iWFTeamID =0;
			string sWFTeamDesc =string.Empty;
			string sGuidedBack = string.Empty;
			string sGuidedFwd = string.Empty;
			string sUsersPercentDesc=string.Empty;
			string sObjectType =string.Empty;
            ArrayList alProcessed = new ArrayList();
			string sErr =string.Empty;
			string[] saSQLOp = null;
			string[] saObjs = null;
            string sLogin = string.Empty;
            int iResourcesOfCurrentObject=0;
            string sSql = string.Empty;
            StringBuilder oUpdBulkRouteComments = null;

            bool bIsPreview = false;

            int iCNExists = -1;
            DataSet CNFound = new DataSet();
            DataSet ODSAddlResources = new DataSet();

            DataRow oRow = null;

            // Starts at 1 and rises once per routed row, so the rows one object adds to the
            // INPUT_* tables can be joined by it.
            int iProcessID = 1;
            try
            {
                sLogin = oTools.CompileSQL(oTools.SloginID);

                // With no bulk-route rows, nothing is routed and the method returns without a
                // message.
                if (oDsBulkRoute != null && oDsBulkRoute.Tables.Count > 0 && oDsBulkRoute.Tables[0].Rows.Count > 0)
                {
                    // Convert.ToInt32 throws on empty or non-numeric text, and the outer catch
                    // reports that in a message box.
                    iStage = Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[0]["SENT_TO_STAGE_ID"].ToString().Trim());
                    iWFTeamID = Convert.ToInt32(oDsBulkRoute.Tables[0].Rows[0]["WF_TEAM_ID"].ToString().Trim());
                    CWEIManager oManager = null;
                    object CurrentInstance = null;
                    try
                    {
                        // The manager receives this instance through a ref object and is
                        // initialised against the Workflow.dll cWorkFlows class. Any failure, in
                        // construction included, is ignored and routing carries on.
                        oManager = new CWEIManager(ref oTools);
                        CurrentInstance = this;
                        oManager.Initialise("Workflow.dll", "cWorkFlows", ref CurrentInstance, ref sErr);
                    }
                    catch
                    {

                    }

                    if (iNextStageID > 0)
                    {
                        saObjs = new string[1];
                        saObjs[0] = "*,SELECT DESTINATION_STAGE_ID as STAGE_ID from WF_TEAM_LINK_DET " +
                                    " where SOURCE_STAGE_ID=" + iStage + "  AND DESTINATION_STAGE_ID =" + iNextStageID+ " and WF_TEAM_ID=" + iWFTeamID;
                        iCNExists = oTools.GetData(oTools.Native, saObjs, ref CNFound, ref sErr);

                         // The Rows.Count test runs only when the query produced a table. If the
                         // query fails or finds no link, the chosen stage is not a configured
                         // successor, so a one-row STAGE_ID table is built by hand and the run
                         // switches to preview. Example: stage 5 links only to 6 and iNextStageID
                         // is 9, so CNFound holds just 9 and bIsPreview is true.
                         if (!(iCNExists != -1 && CNFound != null && CNFound.Tables.Count !=0 ) || CNFound.Tables[0].Rows.Count == 0)
                        {
                            //IF stage selected is other than Next Stage id
                            CNFound = new DataSet();
                            DataTable empTable = new DataTable();
                            empTable.Columns.Add("STAGE_ID", typeof(int));
                            oRow = empTable.NewRow();
                            oRow["STAGE_ID"] = iNextStageID;
                            empTable.Rows.Add(oRow);
                            CNFound.Tables.Add(empTable);

                            bIsPreview = true;
                        }
                    }
                    else
                    {
                        //Get List of Possible Stages for the Active Stage in the current run
                        saObjs = new string[1];
                        // The response code selects the link type, so one response can lead to
                        // several successor stages or to none.
                        saObjs[0] = "*,SELECT DESTINATION_STAGE_ID as STAGE_ID from WF_TEAM_LINK_DET " +
                                   " where SOURCE_STAGE_ID=" + iStage + "  AND  LINK_TYPE=" + iResponse + " and WF_TEAM_ID=" + iWFTeamID;
                        iCNExists = oTools.GetData(oTools.Native, saObjs, ref CNFound, ref sErr);
                    }

                    Nucleus_GateWay.cWorkFlow oClsWorkflow = new Nucleus_GateWay.cWorkFlow(ref oTools);

                    // Starts as an invalid code, so only a Succeeded schema fetch lets routing go
                    // ahead.
                    ReturnCode_Nucleus iRet = (ReturnCode_Nucleus)(-1);

                    DataSet oInputDataSet = new DataSet();
                    string[] sErrors = null;
                    DataRow[] oRows = null;
                    int iIndex = -1;
                    int[] iRoboID = null;

                    // Preview and process use different input schemas. The same flag later picks
                    // the operation given to WFProcessAsync, so the schema and the operation
                    // always match.
                    if (bIsPreview)
                    {
                        iRet = oClsWorkflow.GetSchema(WorkFlow.Operations.WFPreview, ref oInputDataSet, ref sErrors);
                    }
                    else
                    {
                        iRet = oClsWorkflow.GetSchema(WorkFlow.Operations.WFProcess, ref oInputDataSet, ref sErrors);
                    }

                    // If the schema cannot be fetched, no row is processed and no error is shown.
                    if (iRet == ReturnCode_Nucleus.Succeeded)
                    {
                        #region For each row of bulk route
                        //Process Routing for each selected running object
                        foreach (DataRow oDrBulkRoute in oDsBulkRoute.Tables[0].Rows)
                        {
                            sUsersPercentDesc = string.Empty;
                            // WF_TEAM_ID is re-read for each row and feeds the robo lookups, while
                            // the candidate stages stay the ones computed from the first row.
                            iObjectId = Convert.ToInt32(oDrBulkRoute["OBJECT_ID"].ToString().Trim());
                            sObjectType = oDrBulkRoute["OBJECT_TYPE"].ToString().Trim();
                            iRunId = Convert.ToInt32(oDrBulkRoute["RUN_ID"].ToString().Trim());
                            iRoutingId = Convert.ToInt32(oDrBulkRoute["ROUTING_ID"].ToString().Trim());
                            iRoutingSubId = Convert.ToInt32(oDrBulkRoute["ROUTING_SUB_ID"].ToString().Trim());
                            iWFTeamID = Convert.ToInt32(oDrBulkRoute["WF_TEAM_ID"].ToString().Trim());
                            // When approving, a TSK row that comes from a WEI task sequence is
                            // validated first. If iStartWF is 0 after ValidateBeforApproval, the
                            // row is skipped without using up a PROCESS_ID.
                            if (iApprove == 1)
                            {
                                if (IsFromWEITaskSequence && sObjectType.ToUpper() == "TSK")
                                {
                                    //Check for WorkInstruction Alias assigned to task
                                    ValidateBeforApproval(iObjectId);
                                    if (iStartWF == 0)
                                    {
                                        continue;
                                    }
                                }
                            }

                            // One INPUT_MAIN row names the run and the routing entry being moved
                            // forward.
                            oRow = oInputDataSet.Tables["INPUT_MAIN"].NewRow();
                            oRow["PROCESS_ID"] = iProcessID;
                            oRow["RUN_ID"] = iRunId;
                            oRow["ROUTING_ID"] = iRoutingId;
                            oRow["ROUTING_SUB_ID"] = iRoutingSubId;
                            oInputDataSet.Tables["INPUT_MAIN"].Rows.Add(oRow);

                        // Robos that fire on exit are looked up for iStage, the stage from the
                        // first bulk row, and added to INPUT_ROBOS for this object.
                        if(oClsWorkflow.IsRobosAvailable(iRunId, iWFTeamID, iStage, WorkFlow.RobosActivateOn.Exit, ref iRoboID, ref sErrors) == ReturnCode_Nucleus.Succeeded)
                        {
                            DataTable oTable = oInputDataSet.Tables["INPUT_ROBOS"];
                            CollectRobosInput(iObjectId, sObjectType, iStage, iRoboID, ref oTable, 1);
                            oInputDataSet.AcceptChanges();
                        }

                        // Each candidate stage adds one INPUT_STAGES row plus its resources and
                        // robos under the same PROCESS_ID. With two successor stages, one object
                        // gives two stage rows.
                        foreach (DataRow oDrStage in CNFound.Tables[0].Rows)
                        {
                            // The parameter iNextStageID is reused as the loop variable, and text
                            // that fails to parse becomes stage 0.
                            int.TryParse(oDrStage["STAGE_ID"].ToString(), out iNextStageID);

                            oRow = oInputDataSet.Tables["INPUT_STAGES"].NewRow();
                            oRow["PROCESS_ID"] = iProcessID;
                            oRow["STAGE_ID"] = iNextStageID;
                            // The REQUEST text is the task for both main and CC users. Non-empty
                            // caller comments replace it as the routing comment.
                            oRow["TASK_FOR_NEXT_STAGE"] = oDrBulkRoute["REQUEST"].ToString().Trim();
                            oRow["TASK_FOR_NEXT_STAGE_CC_USER"] = oDrBulkRoute["REQUEST"].ToString().Trim();
                            if (sRoutingComments.Length > 0)
                                oRow["ROUTING_COMMENTS"] = sRoutingComments;
                            else
                                oRow["ROUTING_COMMENTS"] = oDrBulkRoute["REQUEST"].ToString().Trim();

                            oInputDataSet.Tables["INPUT_STAGES"].Rows.Add(oRow);
							
                            saObjs = new string[1];
                            iCNExists = -1;
                            // Resources already planned for the run at this stage are passed on.
                            // Main-list logins become RESOURCE_TYPE 2 and keep their SEQUENCE, and
                            // CC-list logins below become RESOURCE_TYPE 1 without one.
                            saObjs[0] = "*,SELECT LOGIN_NAME,SEQUENCE from WF_RUN_STAGE_RES_LIST " +
                                        " WHERE RUN_ID=" + iRunId + " AND STAGE_ID=" + iNextStageID;

                            iCNExists = oTools.GetData(oTools.Native, saObjs, ref ODSAddlResources, ref sErr);

                            foreach (DataRow oDrResource in ODSAddlResources.Tables[0].Rows)
                            {
                                oRow = oInputDataSet.Tables["INPUT_RESOURCES"].NewRow();
                                oRow["PROCESS_ID"] = iProcessID;
                                oRow["STAGE_ID"] = iNextStageID;
                                oRow["LOGIN_NAME"] = oDrResource["LOGIN_NAME"].ToString().Trim();
                                oRow["RESOURCE_TYPE"] = 2;
                                oRow["SEQUENCE"] = oDrResource["SEQUENCE"];                                
                                oInputDataSet.Tables["INPUT_RESOURCES"].Rows.Add(oRow);
                            }

                            saObjs = new string[1];
                            iCNExists = -1;
                            saObjs[0] = "*,SELECT LOGIN_NAME from WF_RUN_STAGE_CC_RES_LIST " +
                                        " WHERE RUN_ID=" + iRunId + " AND STAGE_ID=" + iNextStageID;

                            iCNExists = oTools.GetData(oTools.Native, saObjs, ref ODSAddlResources, ref sErr);

                            foreach (DataRow oDrResource in ODSAddlResources.Tables[0].Rows)
                            {
                                oRow = oInputDataSet.Tables["INPUT_RESOURCES"].NewRow();
                                oRow["PROCESS_ID"] = iProcessID;
                                oRow["STAGE_ID"] = iNextStageID;
                                oRow["LOGIN_NAME"] = oDrResource["LOGIN_NAME"].ToString().Trim();
                                oRow["RESOURCE_TYPE"] = 1;
                                oInputDataSet.Tables["INPUT_RESOURCES"].Rows.Add(oRow);
                            }

                            //CHECK IF ANY ROBOS PROPERTY IS SET FOR AWB
                            iRoboID = null;
                            // For each target stage, robos that fire on enter or exit are keyed to
                            // that stage rather than the current one.
                            if(oClsWorkflow.IsRobosAvailable(iRunId, iWFTeamID, iNextStageID, WorkFlow.RobosActivateOn.EnterOrExit, ref iRoboID, ref sErrors) == ReturnCode_Nucleus.Succeeded)
                                {
                                    DataTable oTable = oInputDataSet.Tables["INPUT_ROBOS"];
                                    CollectRobosInput(iObjectId, sObjectType, iNextStageID, iRoboID, ref oTable, 1);
                                    oInputDataSet.AcceptChanges();
                                }
                        }

                        // The mail subject and body both carry the REQUEST text, escaped by
                        // CompileSQL.
                        oRow = oInputDataSet.Tables["INPUT_MAIL"].NewRow();
                        oRow["PROCESS_ID"] = iProcessID;
                        oRow["MAIL_SUBJECT"] = oTools.CompileSQL(oDrBulkRoute["REQUEST"].ToString().Trim());
                        oRow["MAIL_CONTENT"] = oTools.CompileSQL(oDrBulkRoute["REQUEST"].ToString().Trim());
                        oInputDataSet.Tables["INPUT_MAIL"].Rows.Add(oRow);

                        oInputDataSet.AcceptChanges();

                        // Advances only after all of this row's entries are written, so they share
                        // one id.
                        iProcessID++;
                    }
                        // The whole input set is submitted once, after every bulk row is in, using
                        // the operation that matches the schema fetched above.
                        if (bIsPreview)
                        {
                            oClsWorkflow.WFProcessAsync(WorkFlow.Operations.WFPreview, ref oInputDataSet, ref sErrors, null);
                        }
                        else
                        {
                            oClsWorkflow.WFProcessAsync(WorkFlow.Operations.WFProcess, ref oInputDataSet, ref sErrors, null);
                        }
                        #endregion
                    }
                }
            }
            catch (Exception oExp)
            {
               // Any exception stops routing for all remaining rows, including the final submit.
               MessageBox.Show(oExp.Message, oTools.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
 
            }
            return;
		}
               
        /// <summary>
        /// Expands sProperty for the given object through MailMessageInterpreter and writes the
        /// result to sOut. An empty interpreted result makes sOut fall back to sProperty. Returns 1
        /// on success. On failure it logs the exception, returns -1 and leaves sOut as passed in.
        /// </summary>
        public int InterpretProperty(ref string sOut,string sProperty,int iOId,string sOType,int iRouteID,int iRoutingSubID,ref string sErr)
        {
            string[] sAqOut=null;
            DataSet rsGetIntProp = null;

            int iRunStatus=-1;
            cUtilities oclsUtils = new cUtilities(ref oTools);
            string[] saObjsClass;
            string sError=string.Empty;
            int iDataType=-1;

            try
            {
                string[] saProperty; 
                sAqOut = new string[1];
 
                rsGetIntProp = new DataSet();

                saProperty = new string[1];
                saProperty[0] = sProperty;
                
                // Maps the client object type string to the numeric data type that the interpreter
                // takes.
                iDataType = oclsUtils.GetNucleusObjectAgainstClientObject(-1, sOType);
                // The interpreter rewrites saProperty[0] in place. A failure code becomes an
                // exception carrying sError, so the catch below logs it.
                if (oclsUtils.MailMessageInterpreter(ref saProperty, iDataType, iOId, ref sError, oTools.ServerID, iRouteID, iRoutingSubID) != ReturnCode_Nucleus.Succeeded)
					throw (new Exception(sError));

                if (saProperty[0].Length > 0)
                    sOut = saProperty[0];
                else
                    sOut = sProperty;

                // Reached only after interpretation succeeded and sOut was set.
                iRunStatus=1;
            }
            catch(Exception Ex)
            {
                // A logging failure is swallowed, so the method still returns -1.
                try
                {
                    oTools.ErrorLog(Ex.ToString(),Ex.Message,"","cWorkflow", "Workflow");
                }
                catch {}               
            }
            finally
            {
                sAqOut=null;
                rsGetIntProp=null;
            }
            return(iRunStatus);
        }

        /// <summary>
        /// Finds the object, team and stage of routing entry iRoutingId in the run, then asks the
        /// database function WF_IS_TRANSMITTAL_NEEDED. Returns the GetData code if the first query
        /// fails. Returns 1 when the function yields a row. Returns 1 with iTransNeeded untouched
        /// when no run row matches.
        /// </summary>
        public int IsTransmittalNeeded(int iRunId, int iRoutingId, ref int iTransNeeded, ref string rsErr)
        {
            string[] arrSql = new string[1];
            DataSet oGetDataSet = new DataSet();
			DataSet oDsTRAns = new DataSet();
            int iObjectType = -1;
			int iRet = -1;
			int iTransMGRequired = -1;
            try
            { 
				arrSql[0] = "*,SELECT WR.OBJECT_ID,WR.OBJECT_TYPE,WR.WF_TEAM_ID,WRSS.STAGE_ID FROM WF_RUN WR INNER JOIN" +
                                " WF_RUN_STAGE_STATUS WRSS " + " ON WR.RUN_ID = WRSS.RUN_ID " +
                                " WHERE WR.RUN_ID = " + iRunId + " AND WRSS.ROUTING_ID = " + iRoutingId;

                iRet = oTools.GetData(oTools.Native, arrSql, ref oGetDataSet, ref rsErr);
				// A failing first query ends the method with its status code.
				if (iRet != 1)
					return iRet;
				if (oGetDataSet != null && oGetDataSet.Tables.Count > 0 && oGetDataSet.Tables[0].Rows.Count > 0)
                {
                    // Converts the object type code to the number the database function takes. For
                    // example, BOM becomes 8 and MOM 21, and any code not listed passes -1.
                    switch (oGetDataSet.Tables[0].Rows[0]["OBJECT_TYPE"].ToString())
                    {
                        case "DOC":
                            iObjectType = 0;
                            break;

                        case "TSK":
                            iObjectType = 1;
                            break;

                        case "PRT":
                            iObjectType = 2;
                            break;
						case "DCR":
							iObjectType = 3;
							break;
						case "DCN":
							iObjectType = 4;
							break;
                        case "BOM":
                            iObjectType = 8;
                            break;
                        case "MOM":
                            iObjectType = 21;
                            break;
                        default:
							iObjectType = -1;
                            break;
                    }
					// FormatSqlNumber writes the numeric columns with invariant formatting, so the
					// literals in the SQL text use '.' under any culture.
					arrSql[0] = "*,SELECT DBO.WF_IS_TRANSMITTAL_NEEDED(" + FormatSqlNumber(oGetDataSet.Tables[0].Rows[0]["OBJECT_ID"]) +
							 "," + FormatSqlNumber(oGetDataSet.Tables[0].Rows[0]["WF_TEAM_ID"]) + "," + iObjectType + "," + FormatSqlNumber(oGetDataSet.Tables[0].Rows[0]["STAGE_ID"]) +") TRANSMITTAL_NEEDED";

					iRet = oTools.GetData(oTools.Native, arrSql, ref oDsTRAns, ref rsErr);
					// With no result row, iRet keeps the second GetData code and iTransNeeded is
					// unchanged. A non-integer result parses to 0.
					if(oDsTRAns != null && oDsTRAns.Tables.Count > 0 && oDsTRAns.Tables[0].Rows.Count > 0)
					{
					    int.TryParse(oDsTRAns.Tables[0].Rows[0]["TRANSMITTAL_NEEDED"].ToString(),out iTransNeeded);
						iRet = 1;
					}
                }              
            }
            catch (Exception e1)
            {
                // An exception only sets rsErr, and the method returns whatever iRet held at that
                // point.
                rsErr = e1.Message;
            }
            finally
            {
                oGetDataSet = null;
				oDsTRAns = null;
            }
			return iRet;
        }

        /// <summary>
        /// Moves a run's stage work from removed users to their replacements, running one SQL batch
        /// per removed row. It queues notifications in oDsMails, whose USERS and ROUTED_USER tables
        /// must already have the columns filled here. Rows in oDsResourceToAdd belong to a removed
        /// row when USER_TO_DELETE, SENT_TO_STAGE_ID and REASSIGN_SCH_ID match. Returns 1 on
        /// success, or -1 with rsErr set and the error logged.
        /// </summary>
        public int RessaignRuleForRouting(int iRunId, string sObjectType, int iObjectId, string sOrderNo, string sOrderDesc,
			DataSet oDsResourceToRemove, DataSet oDsResourceToAdd,ref DataSet oDsMails, ref string rsErr)
        {
			int iStatus=-1;            
			string[] arrState=null;
			string[] saSQLOp=null;
			StringBuilder strSql = new StringBuilder();
			StringBuilder strSql1 = new StringBuilder();
			StringBuilder strSql2 = new StringBuilder();

            string sUSERTODELETE=string.Empty;
            string sUSERTOADD=string.Empty;
			string sRemark=string.Empty;
			string sSubject=string.Empty;
            string sMessage=string.Empty;
            string sObjType=string.Empty;
            string sPrevObjType=string.Empty;
            string sErr=string.Empty;
			string sObjName = string.Empty;
            string[]saObjs =new string[1];
            string sCC = string.Empty;
			string sLastEditedDate=string.Empty;
            bool bUpdateRouteStageStatus=false;
            int iRet=-1;
            int iPrevObjType=-1;
            StringBuilder strSQL = new StringBuilder();
			StringBuilder strSQLApp = new StringBuilder();           

            int iNoOFNewUsers = -1;
            int iNextID = -1;
            int iMaxRouteID = -1;
            DataSet oGetDataSet = new DataSet();
            int iSTAGE_ID = 0;
            int iStageID=0;

            DataRow oRow = null;
            int iProject = 0;
            int iRefMomID = 0;
            string sRoutQuery;
			
            try
            {
                // The object type selects a display label, a numeric type and a query that returns
                // the object's name as OBJECT_NAME. For MOM the query also returns the item's
                // MOM_ID.
                if (sObjectType == "DOC")
                {
                    sObjType = "Document";
                    iPrevObjType = 7;
                    saObjs[0] = "*,SELECT DOC_NO  OBJECT_NAME FROM DOC_INFO " + " WHERE IDOC_ID  =" + iObjectId ;
                }
                else if (sObjectType == "TSK")
                {
                    sObjType = "Task";
                    iPrevObjType = 2;
                     saObjs[0] = "*,SELECT TASK_NAME  OBJECT_NAME FROM WBS_DETAILS " +
						" WHERE TASK_ID = " + iObjectId;
                }
                else if (sObjectType == "DCN")
                {
                    sObjType = "CN";
                    iPrevObjType = 4;
                     saObjs[0] = "*,SELECT DCN_REF_NO  OBJECT_NAME FROM DCN_MST " +
						" WHERE DCN_ID = " + iObjectId;
                }
                else if (sObjectType == "DCR")
                {
                    sObjType = "CR";
                    iPrevObjType = 3;
					saObjs[0] = "*, SELECT CR_REF_NO  OBJECT_NAME FROM CR_MST " +
						" WHERE CR_ID = " + iObjectId;
				 }
                 else if (sObjectType == "PRT")
                {
                    sObjType = "Part";
                    iPrevObjType = 12;
                    saObjs[0] = "*,SELECT PART_NO  OBJECT_NAME FROM PART_MASTER " +
						" WHERE PART_ID  = " + iObjectId;
                }
                else if (sObjectType == "BOM")
                {
                    sObjType = "BOM";
                    iPrevObjType = 13;
                    saObjs[0] = "*,SELECT PART_NO  OBJECT_NAME FROM BOM_HDR " + " INNER JOIN PART_MASTER" +
                        " ON PART_MASTER.PART_ID =BOM_HDR.PARENT_PART_ID" + " WHERE BOM_ID =" + iObjectId;
                }
                else if (sObjectType == "MOM")
                {
                    sObjType = "Action Item";
                    iPrevObjType = 6;
                    saObjs[0] = "*,SELECT ITEM_DESCRIPTION  OBJECT_NAME,MOM_ID FROM MOM_DETAILS " +
                        " WHERE ITEM_ID =" + iObjectId;
                }

                // If the name lookup fails or finds no row, sObjName stays empty and the mail
                // texts carry a blank name.
                iStatus = oTools.GetData(oTools.Native, saObjs, ref oGetDataSet, ref sErr);

                if (iStatus == 1)
                {
                    if (oGetDataSet != null && oGetDataSet.Tables.Count > 0 && oGetDataSet.Tables[0].Rows.Count > 0)
                    {
                        sObjName = oGetDataSet.Tables[0].Rows[0]["OBJECT_NAME"].ToString();
                        if (sObjectType == "MOM")
                        {
                            int.TryParse(oGetDataSet.Tables[0].Rows[0]["MOM_ID"].ToString(),out iRefMomID);
                        }
                    }
                }

                int iCntNoOfUsers = -1;
                int iNext = -1;
                int iNewID = -1;
                // The number of all replacement rows is the count passed to GetNextRoutSubId each
                // time a stage block starts.
                iCntNoOfUsers = oDsResourceToAdd.Tables[0].Rows.Count;
				
                // Subject and message come from the message catalog. The same sMessage text
                // becomes ROUTING_COMMENTS on every new history row.
                sSubject = WMsg.MsgManager.GetMessage("M_5107") +
                    sObjType + ", " + sObjName + WMsg.MsgManager.GetMessage("M_16822") + oTools.LoginName;
                sMessage = WMsg.MsgManager.GetMessage("M_16821");

				// iStageID remembers the last stage seen, so a new block of routing sub ids is
				// fetched whenever STAGE_ID changes. Example: removed rows at stages 4, 4 and 7
				// call GetNextRoutSubId twice. iStageID starts at 0, so the first row fetches
				// unless its stage parses to 0.
				foreach (DataRow RowResourceToDelete in oDsResourceToRemove.Tables[0].Rows)
                {
                    sCC = string.Empty;
                    int.TryParse(RowResourceToDelete["STAGE_ID"].ToString(),out iSTAGE_ID);
                    if(iStageID != iSTAGE_ID)
                    {
                        iStageID = iSTAGE_ID;
                        // iNext, as set here, is the first sub id for this stage's history rows. A
                        // non-1 return aborts before this stage's SQL is built.
                        iRet = GetNextRoutSubId(iRunId,iCntNoOfUsers,ref iNext,ref iNewID,ref sErr);
                        if(iRet != 1)
                        {
                            throw new Exception(WMsg.MsgManager.GetMessage("M_16823"));
                        }
                    }

                    // The removed user's resource entry and pending history rows (STATUS 0) at
                    // this stage are deleted, and history rows with any other status are kept.
                    strSql.Append("DELETE "
						+ " FROM WF_RUN_STAGE_RES_LIST WHERE " + " RUN_ID = " + iRunId + " AND STAGE_ID = " + iSTAGE_ID 
						+ " AND LOGIN_NAME=N'" + oTools.CompileSQL(RowResourceToDelete["USER_TO_DELETE"].ToString()) + "' ; ");

					strSql.Append("DELETE "
						+ " FROM WF_RUN_ROUTING_HISTORY WHERE " + " RUN_ID = " + iRunId + " AND SENT_TO = N'" + oTools.CompileSQL(RowResourceToDelete["USER_TO_DELETE"].ToString()) + "' " +
						 " AND SENT_TO_STAGE_ID = " + iSTAGE_ID + " AND STATUS = 0 ;");

					// Replacements are found in memory with a DataTable filter. Quotes in the
					// login are doubled so the filter expression parses.
					DataRow[] dr1 = oDsResourceToAdd.Tables[0].Select("USER_TO_DELETE = '" + RowResourceToDelete["USER_TO_DELETE"].ToString().Replace("'", "''") + "' AND " +
							" SENT_TO_STAGE_ID = " + iSTAGE_ID + " AND REASSIGN_SCH_ID =" + FormatSqlNumber(RowResourceToDelete["REASSIGN_SCH_ID"]));
					string strSendMail = string.Empty;
					foreach (DataRow RowResourceToAdd in dr1)
					{
						// Collects replacement logins for the rerouting mail, for example userA
						// then userB gives userA, userB.
						if (strSendMail == string.Empty)
						{
							strSendMail = RowResourceToAdd["USER_TO_ADD"].ToString();
						}
						else
						{
							strSendMail = strSendMail + ", " + RowResourceToAdd["USER_TO_ADD"].ToString();
						}

						// Any existing entry or pending history row for the incoming user at this
						// stage is deleted first, so the inserts below leave one of each.
						strSql.Append(" DELETE "
							+ " FROM WF_RUN_STAGE_RES_LIST WHERE " + " RUN_ID = " + iRunId + " AND STAGE_ID = " + iSTAGE_ID
							+ " AND  LOGIN_NAME=N'" + oTools.CompileSQL(RowResourceToAdd["USER_TO_ADD"].ToString()) + "' ; ");

						strSql.Append(" DELETE "
							+ " FROM WF_RUN_ROUTING_HISTORY WHERE " + " RUN_ID = " + iRunId + " AND  SENT_TO = N'" + oTools.CompileSQL(RowResourceToAdd["USER_TO_ADD"].ToString()) + "' " +
							 "AND SENT_TO_STAGE_ID = " + iSTAGE_ID + " AND STATUS = 0 ;");

						// PLAN_DATE is written as year, abbreviated English month name and day
						// under en-US. A null SEQUENCE stays NULL and a null LOCK_SEQUENCE becomes
						// 0.
						strSql.Append("INSERT INTO WF_RUN_STAGE_RES_LIST" +
                            "(RUN_ID,STAGE_ID,LOGIN_NAME,SEQUENCE,PLAN_DATE,LOCK_SEQUENCE)" +
						"VALUES (" + iRunId + "," + iSTAGE_ID + ",N'" + oTools.CompileSQL(RowResourceToAdd["USER_TO_ADD"].ToString().Trim()) + "'," +
						((RowResourceToAdd["SEQUENCE"] == System.DBNull.Value) ? "NULL" : FormatSqlNumber(RowResourceToAdd["SEQUENCE"])) + "," +
                        ((RowResourceToAdd["PLAN_DATE"] == System.DBNull.Value) ? "NULL" : " N'" + Convert.ToDateTime(RowResourceToAdd["PLAN_DATE"].ToString().Trim()).ToString("yyyy/MMM/dd",CultureInfo.CreateSpecificCulture("en-US")) + "'") + "," +
                        ((RowResourceToAdd["LOCK_SEQUENCE"] == System.DBNull.Value) ? "0" : FormatSqlNumber(RowResourceToAdd["LOCK_SEQUENCE"]) ) +");");

						// The new history row takes iNext as ROUTING_SUB_ID, the current login as
						// sender, GUIDED_UNGUIDED 1 and STATUS 0. It copies routing id, progress
						// mode, response, access and dates from the replacement row, and DUE_DATE
						// is written as an invariant ISO-style timestamp.
						strSql.Append("INSERT INTO WF_RUN_ROUTING_HISTORY (ROUTING_ID,ROUTING_SUB_ID,RUN_ID,GUIDED_UNGUIDED,SENT_BY ,SENT_DATE," +
							"FROM_STAGE_ID,SENT_TO_STAGE_ID, SENT_TO,STATUS,PROGRESS_MODE ,ROUTING_COMMENTS,RESPONSE,USR_ACCESS,REQUEST," +
							"LAST_EDITED_ON ,FROM_ROUTING_SUB_ID,DUE_DATE,ALERT_STATUS,PERCENT_USER_COMPLETED,USER_PERCENT_DESC,SEQUENCE ,SEND_MAIL," +
                            "PLAN_DATE,ROUTE_STATUS,REASSIGN_DETAILS,FROM_ROUTING_ID,HELD_ON ,HOLD_DURATION,IS_READ " +
							")" +							
							" VALUES (" + FormatSqlNumber(RowResourceToAdd["ROUTING_ID"]) + "," + iNext + "," + iRunId + ",1,N'" + oTools.CompileSQL(oTools.LoginName) +
							"', N'" + GetDate() + "'," + ((RowResourceToAdd["FROM_STAGE_ID"] == System.DBNull.Value) ? "NULL" : FormatSqlNumber(RowResourceToAdd["FROM_STAGE_ID"])) + "," + iSTAGE_ID + ",N'" 
							+ oTools.CompileSQL(RowResourceToAdd["USER_TO_ADD"].ToString().Trim()) + "',0," + FormatSqlNumber(RowResourceToAdd["PROGRESS_MODE"]) +
							"," + ((sMessage == string.Empty) ? "NULL" : "N'" + oTools.CompileSQL(sMessage.ToString().Trim()) + "'") + "," + FormatSqlNumber(RowResourceToAdd["RESPONSE"]) + "," +
							FormatSqlNumber(RowResourceToAdd["USR_ACCESS"]) + "," + ((RowResourceToAdd["REQUEST"] == System.DBNull.Value) ? "NULL" : "N'" + oTools.CompileSQL(RowResourceToAdd["REQUEST"].ToString()) + "'") 
							+ ", N'" + GetDate() + "'," +
							((RowResourceToAdd["FROM_ROUTING_SUB_ID"] == System.DBNull.Value) ? "NULL" : FormatSqlNumber(RowResourceToAdd["FROM_ROUTING_SUB_ID"])) + "," + ((RowResourceToAdd["DUE_DATE"] == System.DBNull.Value) ? "NULL" : " N'" + Convert.ToDateTime(RowResourceToAdd["DUE_DATE"]).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'") + "," +
							((RowResourceToAdd["ALERT_STATUS"] == System.DBNull.Value) ? "NULL" : FormatSqlNumber(RowResourceToAdd["ALERT_STATUS"])) + ",0, NULL ," +
                        ((RowResourceToAdd["SEQUENCE"] == System.DBNull.Value) ? "NULL" : FormatSqlNumber(RowResourceToAdd["SEQUENCE"])) + ",0," +
                        ((RowResourceToAdd["PLAN_DATE"] == System.DBNull.Value) ? "NULL" : " N'" + Convert.ToDateTime(RowResourceToAdd["PLAN_DATE"].ToString().Trim()).ToString("yyyy/MMM/dd", CultureInfo.CreateSpecificCulture("en-US")) + "'") + "," +
                        "0, NULL ," + ((RowResourceToAdd["FROM_ROUTING_ID"] == System.DBNull.Value) ? "NULL" : FormatSqlNumber(RowResourceToAdd["FROM_ROUTING_ID"])) + ", NULL ," +
                        "0 , 0) ;");

						// For action items, the new user is added as an actionee if not already
						// one, and the removed user's actionee row is dropped.
						if (sObjectType == "MOM")
						{
							strSql.Append("IF NOT EXISTS( SELECT * FROM  MOM_AI_ACTIONEE WHERE MOM_ID = " + iRefMomID + " AND  ITEM_ID ="
								+ iObjectId + " AND ACTIONEE=N'" + oTools.CompileSQL(RowResourceToAdd["USER_TO_ADD"].ToString().Trim()) + "')");
							strSql.Append("INSERT INTO MOM_AI_ACTIONEE(MOM_ID,ITEM_ID,ACTIONEE,STATUS) VALUES(" + iRefMomID + "," + iObjectId + ",N'" +
								oTools.CompileSQL(RowResourceToAdd["USER_TO_ADD"].ToString().Trim()) + "',0);");
							strSql.Append(" DELETE FROM MOM_AI_ACTIONEE WHERE" + 
								" MOM_ID = " + iRefMomID + " AND  ITEM_ID =" + iObjectId + " AND ACTIONEE=N'" + oTools.CompileSQL(RowResourceToAdd["USER_TO_DELETE"].ToString().Trim()) + "'");
						}

						// Each replacement takes the next sub id, so the block from
						// GetNextRoutSubId is handed out in order.
						iNext = iNext + 1;

						// One USERS mail row per replacement, sent in the current login's name.
						DataRow dtRow = oDsMails.Tables["USERS"].NewRow();

						dtRow["OLD_LOGIN"] = oTools.LoginName.ToString();
						dtRow["NEW_LOGIN"] = RowResourceToAdd["USER_TO_ADD"].ToString().Trim();
						dtRow["SUBJECT"] = sSubject;
						dtRow["MESSAGE"] = sMessage;
						dtRow["OBJECT_TYPE"] = CNucleusTools.GetObjectTypeCode(sObjectType);

						oDsMails.Tables["USERS"].Rows.Add(dtRow);
					}

                    // The statements built so far are run together. A failure aborts the method
                    // with the catalog message followed by the data layer error.
                    saSQLOp = new string[1];
                    arrState = new string[1];

                    saSQLOp[0] = strSql.ToString();
                    iStatus = oTools.ExecuteSQL(oTools.Native, saSQLOp, ref arrState, ref sErr);
					if (iStatus != 1)
					{
                        throw new Exception(WMsg.MsgManager.GetMessage("M_16823") + sErr);
					}
					// The user in the removed row's ROUTED_USER column is told who replaced whom,
					// with object, project and comment details, under the fixed sender ADMIN.
					DataRow dtRow1 = oDsMails.Tables["ROUTED_USER"].NewRow();

					dtRow1["OLD_LOGIN"] = "ADMIN";
					dtRow1["NEW_LOGIN"] = RowResourceToDelete["ROUTED_USER"].ToString().Trim();
					dtRow1["SUBJECT"] = "Work rerouted from " + RowResourceToDelete["USER_TO_DELETE"].ToString() + "  to " + strSendMail;
					dtRow1["MESSAGE"] = " The following work assigned/sent from you to " + RowResourceToDelete["USER_TO_DELETE"].ToString() +
						"  is reassigned to " + strSendMail + "\n  Object Type: " + sObjType + "\n  Object Name: " + sObjName + "\n  Project No: " + sOrderNo
                        +"\n " + WMsg.MsgManager.GetCaptions("M_76") + "  : " + sOrderDesc
                        + "\n  Actual User: " + RowResourceToDelete["USER_TO_DELETE"].ToString() + "\n  Rerouted To: " + strSendMail +
                        "\n  Comments: " + RowResourceToDelete["COMMENTS"].ToString();
					dtRow1["OBJECT_TYPE"] = CNucleusTools.GetObjectTypeCode(sObjectType);
					oDsMails.Tables["ROUTED_USER"].Rows.Add(dtRow1);
                }

                iStatus = 1;
            }
            catch (Exception e1)
            {
				// Both sErr and rsErr receive the message, and logging failures are ignored.
				sErr = e1.Message;
				rsErr = e1.Message;
                try
                {
                    oTools.ErrorLog(e1.ToString(), e1.Message, "SaveReassignWFUsers", "Workflow", "Workflow");
                }
                catch { }
                iStatus = -1;
                return iStatus;

            }
             return iStatus;
        }


        /// <summary>
        /// Static, so subscribers receive events raised by every cWorkFlow instance.
        /// </summary>
        public static event WSeventHandler WSevent;
        /// <summary>
        /// Raises WSevent with new WSargs only when a handler is attached, and does nothing
        /// otherwise.
        /// </summary>
        public void RaiseEvent()
        {
            if (WSevent != null)
            {
                WSargs e = new WSargs();
                WSevent(this, e);
            }
        }

    
		/// <summary>
		/// Calls WF_PROGRESS_AND_CLOSURE for routing entry iRoutId and sub id iRouteSubId and
		/// stores the integer result in iProgAndClos. Returns 1 on success. Returns -1 when the
		/// query fails, yields no row or throws, with rsErr set to a catalog message or the
		/// exception text.
		/// </summary>
		public int GetProgAndClose(int iRoutId, int iRouteSubId, ref int iProgAndClos, ref string rsErr)
		{
			int iStatus = 1;
			string[] arrSql = new string[1];
            string[] saOutPut = new string[1];
            DataSet oDsOutPut = new DataSet();

			// The status text and wait cursor are reset after the try/catch, which every path
			// reaches because the catch handles all exceptions.
			oTools.Msg("Initializing...");
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try
			{
				arrSql[0] = "*,SELECT dbo.WF_PROGRESS_AND_CLOSURE(" + iRoutId + "," + iRouteSubId + ") PROGRESS_AND_CLOSURE";
				iStatus = oTools.GetData(oTools.Native, arrSql, ref oDsOutPut, ref rsErr);
				if(iStatus != 1)
				{
					iStatus = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5548"), 2222396, true);
				}
                else if (!(oDsOutPut != null && oDsOutPut.Tables.Count >= 1) || oDsOutPut.Tables[0].Rows.Count < 1)
				{
					iStatus = -1;
                    rsErr = oTools.GetMessage(WMsg.MsgManager.GetMessage("M_5546"), 2222397, true);
				}
				else
				{
					// Only the first column of the first row is read, and a non-integer value
					// leaves iProgAndClos at 0.
					int.TryParse(oDsOutPut.Tables[0].Rows[0][0].ToString().Trim(),out iProgAndClos);
				}
			}
			catch (Exception exc)
			{
				iStatus = -1;
                rsErr = exc.Message;
				try
				{
					oTools.ErrorLog(exc.ToString(), exc.Message, "", "cWorkFlows", "Workflow");
				}
				catch
				{}
			}

			oTools.Msg();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			return iStatus;
		}

		/// <summary>
		/// Converts a numeric column to invariant-culture decimal text, so SQL literals use '.'
		/// under any culture; for example 1234.5 stays 1234.5 rather than 1234,5. DBNull cannot be
		/// converted and throws, which is why several callers write NULL for DBNull columns before
		/// calling this.
		/// </summary>
		private static string FormatSqlNumber(object oValue)
		{
			return Convert.ToDecimal(oValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
		}
    }
}
