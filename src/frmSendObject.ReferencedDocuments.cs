/*
 * Adds referenced documents to the object being sent and refreshes the shared attachment-details
 * form. It also fills empty To and Cc fields when the user reaches the subject, send button,
 * next-stage label or editor, tracks whether a planned finish date is set, and loads the unguided
 * workflow stages. The two toolbar handlers call AddReferencedDocument with an add type of 0 or 1.
 * That method checks view rights for documents, hands a dataset to
 * oTools.oIShowObj.AddReferencedDocument, and then sets the identifiers on ofSendObjAtt before
 * asking it to fill. GetUnguidedWFStages posts to the web API, retries once after a relogin, and
 * stores the stages in oDsUnguideWFStages with a placeholder first row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Specialized;
using Microsoft.Win32;
using DevExpress;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Lassalle.Flow;
using WMsg;
using Shared;
using Shared.NucleusEnumerators;
using Nucleus_GateWay.Utilities;
using CheckList;
using Nucleus_GateWay;
using System.Linq;
using static System.Collections.Specialized.BitVector32;

namespace Workflow
{
    public partial class frmSendObject : Form
    {
        /// <summary>
        /// AddType is passed unchanged to oIShowObj.AddReferencedDocument. The method has two
        /// branches. When oDsWSDetails has at least one row, its first row drives the access check
        /// and the whole dataset is passed on. Otherwise, for a DOC object with a positive
        /// iObjectId, the document's attachment details are fetched and passed on. When neither
        /// holds, nothing happens.
        /// </summary>
        private void AddReferencedDocument(int AddType)
        {

            // These counters are filled by GetUserAccessibility through ref parameters, and only
            // iView is read here. sPermissions is reused afterwards to carry an error text back
            // from AddReferencedDocument.
            int iRef = 0;
            int iAddV = 0;
            int iModifyV = 0;
            int iCreateVersion = 0;
            int iReclassifyV = 0;
            int iDelete = 0;
            int iImport = 0;
            int iExport = 0;
            int iPrint = 0;
            int iView = 0;
            int iDocId = -1;
            string sPermissions = string.Empty;
            try
            {
                cWorkFlow oWSWorkFlow = new cWorkFlow(ref oTools);
                DataSet oCaptions = new DataSet();
                if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                {
                    // The access check runs only for documents; every other object type goes
                    // straight to adding the reference. The value is trimmed and upper-cased
                    // first, so " doc " matches.
                    if (oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString().Trim().ToUpper().Equals("DOC") == true)
                    {

                        int.TryParse(oDsWSDetails.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iDocId);

                        // A return of 1 means the rights were read, and then only iView decides;
                        // it must be exactly 1. Any other return shows M_8512 and stops before
                        // anything is added.
                        if (oWSWorkFlow.GetUserAccessibility(iDocId, "DOC", ref iRef, ref iAddV, ref iModifyV, ref iCreateVersion, ref iReclassifyV, ref iDelete, ref iImport, ref iExport, ref iPrint, ref iView, ref sPermissions) == 1)
                        {
                            if (iView != 1)
                            {
                                MessageBox.Show(MsgManager.GetCaptions(MsgManager.MessageCodes.M_8511.ToString()), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show(MsgManager.GetCaptions(MsgManager.MessageCodes.M_8512.ToString()), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    bool IsReference = false;
                    // DataSet.Copy hands the callee a separate copy, so oDsWSDetails itself is not
                    // passed. An exception is raised only when the result is negative and
                    // sPermissions holds text. A negative result with an empty sPermissions falls
                    // through to the refresh below.
                    if (oTools.oIShowObj.AddReferencedDocument(oDsWSDetails.Copy(), AddType, ref IsReference, ref sPermissions) < 0 && sPermissions.Length > 0)
                        throw new Exception(sPermissions);
                    // When the shared attachment form already exists, it is reused. Its five
                    // identifiers are reassigned from this form's fields before
                    // FillRelatedDocumentDetails runs.
                    if (ofSendObjAtt != null)
                    {
                        ofSendObjAtt.ObjectId = this.iObjectId;
                        ofSendObjAtt.ObjectType = this.sObjectType;
                        ofSendObjAtt.RunId = this.iRunId;
                        ofSendObjAtt.RoutingId = this.iRoutingId;
                        ofSendObjAtt.RoutingSubId = this.iRoutingSubId;
                        ofSendObjAtt.FillRelatedDocumentDetails();
                    }
                    else
                    {
                        // A new form gets its identifiers first, then HandleLoad, then the fill,
                        // so HandleLoad always sees the values set above. Later calls take the
                        // reuse branch and skip HandleLoad.
                        ofSendObjAtt = new frmSendObjectAttachmentDetails(ref this.oTools);
                        ofSendObjAtt.ObjectId = this.iObjectId;
                        ofSendObjAtt.ObjectType = this.sObjectType;
                        ofSendObjAtt.RunId = this.iRunId;
                        ofSendObjAtt.RoutingId = this.iRoutingId;
                        ofSendObjAtt.RoutingSubId = this.iRoutingSubId;
                        ofSendObjAtt.HandleLoad();
                        ofSendObjAtt.FillRelatedDocumentDetails();
                    }

                    //Fill all attachemnt of current stage user
                    GetAllAttachmentOfCurrentStageUser();
                    if (ofSendObjAtt != null)
                    {

                        ofSendObjAtt.FillRelatedDocumentDetails();
                    }


                }
                else
                {
                    if (iObjectId > 0 && sObjectType == "DOC")
                    {
                        string sMessage = string.Empty;
                        string sErrorStr = string.Empty;
                        DataSet oDsDocuments = new DataSet();
                        List<NucleusEnumerators.Document.DocumentProperties> oDocProp = new List<NucleusEnumerators.Document.DocumentProperties>();
                        cDocument oDocum = new cDocument(ref oTools);

                        // Only the ATTACHMENT property is requested, so oDsDocuments carries just
                        // that part of the document's details into AddReferencedDocument.
                        oDocProp.Add(NucleusEnumerators.Document.DocumentProperties.ATTACHMENT);

                        // Any return other than Successful raises sErrorStr. The catch below shows
                        // it and logs it, and nothing is added.
                        if (oDocum.GetDocumentDetails(iObjectId, -1, oDocProp, ref oDsDocuments, ref sErrorStr)
                                    != ReturnCode_Nucleus.Successful)
                        {
                            throw new Exception(sErrorStr);
                        }

                        bool IsReference = false;
                        if (oTools.oIShowObj.AddReferencedDocument(oDsDocuments.Copy(), AddType, ref IsReference, ref sPermissions) < 0 && sPermissions.Length > 0)
                            throw new Exception(sPermissions);
                        if (ofSendObjAtt != null)
                        {
                            ofSendObjAtt.ObjectId = this.iObjectId;
                            ofSendObjAtt.ObjectType = this.sObjectType;
                            ofSendObjAtt.RunId = this.iRunId;
                            ofSendObjAtt.RoutingId = this.iRoutingId;
                            ofSendObjAtt.RoutingSubId = this.iRoutingSubId;
                            ofSendObjAtt.FillRelatedDocumentDetails();
                        }
                        else
                        {
                            ofSendObjAtt = new frmSendObjectAttachmentDetails(ref this.oTools);
                            ofSendObjAtt.ObjectId = this.iObjectId;
                            ofSendObjAtt.ObjectType = this.sObjectType;
                            ofSendObjAtt.RunId = this.iRunId;
                            ofSendObjAtt.RoutingId = this.iRoutingId;
                            ofSendObjAtt.RoutingSubId = this.iRoutingSubId;
                            ofSendObjAtt.HandleLoad();
                            ofSendObjAtt.FillRelatedDocumentDetails();
                        }

                        if (ofSendObjAtt != null)
                        {

                            ofSendObjAtt.FillRelatedDocumentDetails();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Every failure in this method ends here. The message is shown first and then
                // logged; a failure while logging is swallowed, so the message box may be the only
                // trace.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "AddReferencedDocument", this.Name, "Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// The new-reference toolbar button passes add type 0. Because AddReferencedDocument
        /// catches its own exceptions, this handler only logs what escapes it, and shows no
        /// message.
        /// </summary>
        private void bbiAttNewReferredDocument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddReferencedDocument(0);
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiNewReference_ItemClick", this.Name, "Document");
                }
                catch { }
            }
        }

        /// <summary>
        /// The existing-reference toolbar button passes add type 1, with the same log-only handling
        /// as the new-reference handler.
        /// </summary>
        private void bbiAttExistingReferredDocument_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddReferencedDocument(1);
            }

            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiExistingReference_ItemClick", this.Name, "Document");
                }
                catch { }
            }
        }

        /// <summary>
        /// This event will call when the subject textbox is entered.
        /// If the To or Cc field has to be checked and is empty,
        /// the program will call RunningTextToCcUser function for it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSubject_Enter(object sender, EventArgs e)
        {
            // The second and third arguments pick the field: (1, 0) for To and (0, 1) for Cc. When
            // both flags are set and both fields are empty, both calls run in turn on one entry.
            if (bCheckToUser && txtToUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 1, 0);
            if (bCheckCc && txtCcUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 0, 1);
        }

        /// <summary>
        ///  This event will call when the btnSend button is entered.
        ///  If the To or Cc field has to be checked and is empty,
        ///  the program will call RunningTextToCcUser function for it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSend_Enter(object sender, EventArgs e)
        {
            // These are the same To-then-Cc checks as in txtSubject_Enter, so moving focus to Send
            // fills the empty fields before a click.
            if (bCheckToUser && txtToUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 1, 0);
            if (bCheckCc && txtCcUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 0, 1);
        }

        private void txtMessage_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This event will call when user click on lblNextStage Label.
        /// If the To or Cc field has to be checked and is empty,
        /// the program will call RunningTextToCcUser function for it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblNextStage_Click(object sender, EventArgs e)
        {
            if (bCheckToUser && txtToUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 1, 0);
            if (bCheckCc && txtCcUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 0, 1);
        }

        /// <summary>
        /// This event records whether the Planned Finish Date has been set.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtpPlannedFDate_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Checked reflects the picker's check box. Ticking it, or changing the date while
                // it stays ticked, keeps the flag true. Unticking it clears the flag, and the
                // inner test only avoids a redundant write.
                if (dtpPlannedFDate.Checked)
                {
                    bPlannedFDateChanged = true;
                }
                else if (bPlannedFDateChanged) bPlannedFDateChanged = false;

            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiExistingReference_ItemClick", this.Name, "Document");
                }
                catch { }
            }
        }


        /// <summary>
        /// A click in the editor runs the same To and Cc checks that lambEditor_Validated runs when
        /// the editor loses validation focus.
        /// </summary>
        private void lambEditor_Click(object sender, EventArgs e)
        {
            if (bCheckToUser && txtToUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 1, 0);
            if (bCheckCc && txtCcUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 0, 1);
        }

        /// <summary>
        /// This event will call when the lambEditor rich text box control is validated.
        /// If the To or Cc field has to be checked and is empty,
        /// the program will call RunningTextToCcUser function for it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lambEditor_Validated(object sender, EventArgs e)
        {
            if (bCheckToUser && txtToUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 1, 0);
            if (bCheckCc && txtCcUser.Text.Equals(string.Empty)) RunningTextToCcUser(false, 0, 1);
        }
        /// <summary>
        /// The method posts the session token to Master/GetUnGuidedWorkflowStageDetails and
        /// replaces oDsUnguideWFStages only on a successful response that converts to at least one
        /// table. On any failure, the previous oDsUnguideWFStages stays as it was.
        /// </summary>
        private void GetUnguidedWFStages()
        {
            cWebAPI oWebAPICall = new cWebAPI(ref oTools);
            Nucleus_GateWay.Masters.UnGuidedWorkflowStage unWorkflowStage_API = new Nucleus_GateWay.Masters.UnGuidedWorkflowStage();
            DataSet unWFStageDS = new DataSet();
            try
            {
                Nucleus_GateWay.Utilities.DataRequest unWorkflowStage_APIReq = new Nucleus_GateWay.Utilities.DataRequest();
                Nucleus_GateWay.Utilities.DataResponse unWorkflowStage_APIRes = new Nucleus_GateWay.Utilities.DataResponse();
                string Response = string.Empty;

                unWorkflowStage_APIReq.Token = oTools.sToken;
                unWorkflowStage_APIRes = oWebAPICall.Post<Nucleus_GateWay.Utilities.DataRequest, Nucleus_GateWay.Utilities.DataResponse>("Master/GetUnGuidedWorkflowStageDetails", unWorkflowStage_APIReq);
                // An empty token in the response is treated as an expired session. Relogin is
                // called once, and only a result of 1 leads to a single retry. The retry sends
                // oTools.sToken, not the local sToken that Relogin fills.
                if (unWorkflowStage_APIRes != null && unWorkflowStage_APIRes.Token.ToString().Length == 0)//Token Expired
                {
                    string sToken = string.Empty;
                    //Generate Token
                    int Result = oTools.Relogin(ref sToken);
                    if (Result == 1)
                    {
                        //Try Again
                        unWorkflowStage_APIReq.Token = oTools.sToken;
                        unWorkflowStage_APIRes = oWebAPICall.Post<Nucleus_GateWay.Utilities.DataRequest, Nucleus_GateWay.Utilities.DataResponse>("Master/GetUnGuidedWorkflowStageDetails", unWorkflowStage_APIReq);
                    }
                }

                // Success is judged only from the first entry in ProcessDetails.
                if (unWorkflowStage_APIRes != null && unWorkflowStage_APIRes.ProcessDetails[0].ProcessStatus == (int)NucleusEnumerators.ReturnCode_Nucleus.Successful)
                {
                    unWFStageDS = oWebAPICall.ConvertDataListToDataSet(unWorkflowStage_APIRes.DataList);
                    if (unWFStageDS != null && unWFStageDS.Tables.Count > 0)
                    {
                        // With no stages returned, the columns are added if missing so the
                        // placeholder can be set. The stored table then holds a single row: -1,
                        // "Manual Sending".
                        if (unWFStageDS.Tables[0].Rows.Count == 0)
                        {
                            if (!unWFStageDS.Tables[0].Columns.Contains("STAGE_ID")) unWFStageDS.Tables[0].Columns.Add("STAGE_ID", typeof(int));
                            if (!unWFStageDS.Tables[0].Columns.Contains("STAGE_NAME")) unWFStageDS.Tables[0].Columns.Add("STAGE_NAME", typeof(string));

                            this.oDsUnguideWFStages = new DataSet();
                            oDsUnguideWFStages.Tables.Add(unWFStageDS.Tables[0].Clone());
                            DataRow oNewDr = oDsUnguideWFStages.Tables[0].NewRow();
                            oNewDr["STAGE_ID"] = -1;
                            oNewDr["STAGE_NAME"] = "Manual Sending";
                            oDsUnguideWFStages.Tables[0].Rows.Add(oNewDr);

                        }
                        else
                        {
                            // When stages are returned, the schema is cloned, "--Please Select--"
                            // with id -1 goes in first, and Merge appends the fetched rows. For
                            // example, 3 stages from the API give 4 rows with the -1 placeholder
                            // at the top.
                            this.oDsUnguideWFStages = new DataSet();
                            oDsUnguideWFStages.Tables.Add(unWFStageDS.Tables[0].Clone());
                            DataRow oNewDr = oDsUnguideWFStages.Tables[0].NewRow();
                            oNewDr["STAGE_ID"] = -1;
                            oNewDr["STAGE_NAME"] = "--Please Select--";
                            oDsUnguideWFStages.Tables[0].Rows.Add(oNewDr);

                            oDsUnguideWFStages.Tables[0].Merge(unWFStageDS.Tables[0]);
                        }
                    }
                }
                else if (unWorkflowStage_APIRes != null && unWorkflowStage_APIRes.ProcessDetails != null && unWorkflowStage_APIRes.ProcessDetails.Count > 0)
                {
                    var FailedProcessDetails = unWorkflowStage_APIRes.ProcessDetails.Where(x => x.ProcessStatus != (int)NucleusEnumerators.ReturnCode_Nucleus.Successful).ToList();
                    // Only the first error message of the first process detail is raised. A failed
                    // response without a message leaves oDsUnguideWFStages unchanged and shows
                    // nothing.
                    if (unWorkflowStage_APIRes.ProcessDetails[0].ErrorDetails != null &&
                        unWorkflowStage_APIRes.ProcessDetails[0].ErrorDetails.Count > 0 &&
                        !string.IsNullOrWhiteSpace(unWorkflowStage_APIRes.ProcessDetails[0].ErrorDetails[0].ErrorMsg))
                    {
                        throw new Exception(unWorkflowStage_APIRes.ProcessDetails[0].ErrorDetails[0].ErrorMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // The method name is taken by reflection, so the log entry names
                    // GetUnguidedWFStages and this form's namespace.
                    oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                }
                catch { }

                // A message box appears only when the exception text is not blank, so an empty
                // error is logged silently.
                if (ex.Message.ToString().Trim().Length > 0)
                    MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }
        }
    }
}
