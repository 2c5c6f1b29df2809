/*
 * Checks delete access on one or more client documents, lets the user pick recipients and a
 * message in a modal notification form, mails those recipients and then marks the stored mail's
 * origin. The document ids arrive as one comma-separated string and are checked one by one before
 * any form is shown. The form's resource pool dataset is read back after it closes, rows with
 * status 'D' are dropped, and the subject and message come from the first remaining row. Any
 * failure along this path ends in a warning box and is not rethrown. The rest of the file declares
 * enums, a delegate and an empty event-args class for the workflow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;

using Utilities;
using Shared;
using Nucleus_GateWay;

namespace Workflow
{
    public partial class cWorkFlow
    {
        //* Function          : SendNotificationMultiple
        //* Purpose           : Sends Notification when Same document is used by multiple parts in the same project
        //* Inputs            : string projectid, string GenoKey, string iDoc_id, Nucleus_Objects eObjectType
        //* Outputs           : void
        public void SendNotificationMultiple(string projectid, string GenoKey, string iDoc_id, NucleusEnumerators.Nucleus_Objects eObjectType)
        {
            string projectId = projectid;
            int iResult = -1;
            string sGenoKey = GenoKey;
            string sDoc_id = iDoc_id;
            int iRecInACT = -1;
            string sSubj = string.Empty;
            string sBody = string.Empty;
            string[] sSQL = new string[1];
            string sNotiLogin = string.Empty;
            Utilities.MailTools oMailTool = null;
            string sMsg = string.Empty;
            string sGetMsg = string.Empty;
            string sSendMsg = string.Empty;
            bool isSecOpen = false;
            DataSet dsResourcePoolNotifiy = null;
            DataSet dsRecipient = null;
            DataSet dsAttachedfile = null;
            FrmNotificationMultiple oFrmNotificationMultiple = null;
            Nucleus_GateWay.cUtilities ocUtilities = new Nucleus_GateWay.cUtilities(ref oTools);

            try
            {
                // Splits the ids and parses each one, so "12,40" becomes [12, 40]; an empty or
                // non-numeric entry makes int.Parse throw, which lands in the catch and stops the
                // send.
                var aDoc_id = Array.ConvertAll<string, int>(sDoc_id.Split(','), int.Parse);
                for (int i = 0; i < aDoc_id.Length; i++)
                {
                    WSecurity.CSecurity oScr = new WSecurity.CSecurity(ref oTools);
                    // A denial stops the method only when the security check also returns a
                    // message; a denial with an empty message lets the loop go on to the next id.
                    isSecOpen = oScr.SM_CheckSecurity(Shared.NucleusEnumerators.Nucleus_Objects.CLIENT_DOCUMENT, aDoc_id[i], oTools.LoginName, WSecurity.CSecurity.SecurityAccess.DELETE, ref sMsg);
                    if (isSecOpen == false && sMsg.Length > 0)
                        throw (new Exception(sMsg));
                }

                dsResourcePoolNotifiy = new DataSet();
                dsRecipient = new DataSet();
                dsAttachedfile = new DataSet();
                oMailTool = new Utilities.MailTools(ref oTools);

                // Start - Download Ressource Pool to get login list
                oFrmNotificationMultiple = new FrmNotificationMultiple(ref oTools, projectId, sGenoKey, eObjectType);
                oFrmNotificationMultiple.iDocId = iDoc_id;
                oFrmNotificationMultiple.StartPosition = FormStartPosition.CenterScreen;
                oFrmNotificationMultiple.StartPosition = FormStartPosition.CenterScreen;
                // The flag and document ids are set before ShowDialog, which blocks until the user
                // closes the form.
                oFrmNotificationMultiple.bDoNotFillResourcePool = true;
                oFrmNotificationMultiple.ShowDialog();
                // The dataset is taken from the form after it closes but before it is disposed
                // below.
                dsResourcePoolNotifiy = oFrmNotificationMultiple.oDsResourcePoolNotifiy;

                oFrmNotificationMultiple.bDoNotFillResourcePool = true;
                oFrmNotificationMultiple.Dispose();

                //Start : To consider deleted resource
                if (dsResourcePoolNotifiy != null && dsResourcePoolNotifiy.Tables.Count > 0 && dsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                {
                    DataTable dtblSendMail = new DataTable();
                    // Only rows whose ROW_STATUS is not 'D' stay visible; ToTable copies them into
                    // a new table, which replaces the original as Tables[0]. If every row was 'D',
                    // the new table is empty and the next check skips sending.
                    dsResourcePoolNotifiy.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                    dtblSendMail = dsResourcePoolNotifiy.Tables[0].DefaultView.ToTable();
                    dsResourcePoolNotifiy.Tables.Remove(dsResourcePoolNotifiy.Tables[0]);
                    dsResourcePoolNotifiy.Tables.Add(dtblSendMail);
                    dsResourcePoolNotifiy.AcceptChanges();
                }
                //End : To consider deleted resource


                //Start Send Mail Notification
                if (dsResourcePoolNotifiy != null && dsResourcePoolNotifiy.Tables.Count > 0 && dsResourcePoolNotifiy.Tables[0].Rows.Count > 0)
                {
                    //Start TO check and send Mails
                    if (dsResourcePoolNotifiy.Tables[0].Columns.Contains("SUBJECT") && dsResourcePoolNotifiy.Tables[0].Columns.Contains("MESSGE"))
                    {
                        // Subject and message come from the first row only; if that subject is
                        // empty, nothing is sent and no message is shown.
                        if (dsResourcePoolNotifiy.Tables[0].Rows[0]["SUBJECT"] != null && dsResourcePoolNotifiy.Tables[0].Rows[0]["SUBJECT"].ToString() != string.Empty)
                        {
                            sBody = dsResourcePoolNotifiy.Tables[0].Rows[0]["MESSGE"].ToString();
                            sSubj = dsResourcePoolNotifiy.Tables[0].Rows[0]["SUBJECT"].ToString();
                            string[] sFields = new string[1];

                            String[] sValues = new string[1];

                            sSQL = null;
                            sSQL = new string[1];
                            sValues = new string[2];
                            sValues[0] = oTools.CompileSQL(sSubj);
                            sValues[1] = oTools.CompileSQL(sBody);
                            DataTable dtbl = new DataTable();
                            DataColumn lgnCol = new DataColumn();
                            lgnCol.ColumnName = "LOGIN_NAME";
                            lgnCol.DataType = System.Type.GetType("System.String");
                            // dsRecipient was just created empty, so on this path the else branch
                            // runs and adds a fresh table holding only a string LOGIN_NAME column.
                            if (dsRecipient.Tables.Count > 0)
                            {
                                if (!dsRecipient.Tables[0].Columns.Contains("LOGIN_NAME"))
                                {
                                    dsRecipient.Tables[0].Columns.Add(lgnCol);
                                }
                            }
                            else
                            {
                                dtbl.Columns.Add(lgnCol);
                                dsRecipient.Tables.Add(dtbl);
                            }
                            dsRecipient.AcceptChanges();

                            // Each remaining pool row adds one recipient row and extends the
                            // semicolon list, so logins ab and cd give "ab;cd;".
                            for (int iRow = 0; iRow < dsResourcePoolNotifiy.Tables[0].Rows.Count; iRow++)
                            {
                                DataRow dr = dsRecipient.Tables[0].NewRow();
                                dr["LOGIN_NAME"] = dsResourcePoolNotifiy.Tables[0].Rows[iRow]["LOGIN_NAME"].ToString();
                                sNotiLogin = sNotiLogin + dsResourcePoolNotifiy.Tables[0].Rows[iRow]["LOGIN_NAME"].ToString() + ';';
                                dsRecipient.Tables[0].Rows.Add(dr);
                            }
                            dsRecipient.AcceptChanges();

                            // The recipient dataset is passed by ref together with the joined
                            // login list; a result of -1 means validation failed and its message
                            // is thrown.
                            if ((oMailTool.ValidateLoginAndMailId(ref dsRecipient, sNotiLogin, "", "", true, true, ref sGetMsg) == -1)) throw (new Exception(sGetMsg));
                            // Sends from the current login with the empty attachment dataset; -1
                            // means failure, and the tool's message is thrown.
                            iResult = oMailTool.SendMail(oTools.LoginName, dsRecipient, sSubj, sBody, dsAttachedfile, (int)Shared.NucleusEnumerators.Nucleus_Objects.CLIENT_DOCUMENT, Shared.NucleusEnumerators.Nucleus_Objects.PART.ToString(), 0, Shared.Enumerators.Mail.ExternalMailList.External_Notification, ref sSendMsg);
                            if (iResult == -1) throw (new Exception(sSendMsg));


                            // Uses the mail id the mail tool holds after SendMail to set
                            // MAIL_ORIGIN to 1 on that MAIL_BOX row.
                            sSQL[0] = " Update  MAIL_BOX set MAIL_ORIGIN = 1 WHERE MAIL_ID = " + oMailTool.iMail_ID + "";
                            iRecInACT = oTools.ExecuteSQL(oTools.Native, sSQL, ref sFields, ref sMsg);
                            // The success message appears only when the update does not return -1;
                            // otherwise the database message, or a fallback message when that is
                            // empty, is thrown.
                            if (iRecInACT != -1) MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_1971"), 1000029, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            else
                                if (sMsg.Length > 0) throw (new Exception(sMsg));
                                else
                                    throw (new Exception(WMsg.MsgManager.GetMessage("M_16772")));
                        }
                    }

                }

            }
            catch (Exception eX)
            {
                // Every failure from parsing, security, the form, mailing or the update ends here
                // as a warning box, and the method still returns normally, so the caller cannot
                // tell that it failed.
                MessageBox.Show(eX.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                oMailTool = null;
                dsResourcePoolNotifiy = null;
                dsRecipient = null;
                dsAttachedfile = null;
                oFrmNotificationMultiple = null;
            }
            return;
        }

        #region Legacy

        public enum AttachmentColumnName
        {
            USER_ACCESS_ATTACHMENT,
            USER_ACCESS_CLIENT_COMMENTS,
            USER_ACCESS_COMMENT_MARKUP,
            USER_ACCESS_LINK,
            /// <summary>
            /// Setting 5 here leaves 4 without a name, so the first four members are 0 to 3 and the
            /// later ones are 5, 6, 7 and 8.
            /// </summary>
            USER_ACCESS_REFER = 5,
            USER_ACCESS_SPECTER,
            USER_ACCESS_SQUADCHECK,
            USER_ACCESS_REFER_DOCUMENT
        }

        public enum AttachmentAllow
        {
            DENY,
            ALLOW
        }

        //To Specify the Called from 
        public enum CalledFrom
        {
            Normal = 0,
            OutBox,
            Workspace,
            Part,
            BOM,
            SentItems
        }

        public enum SendUIOption
        {
            ShowDetails = 0,
            Send
        }

        public enum WorkflowType
        {
            SendUnguided,
            SendGuided
        }

        /// <summary>
        /// With None at -1, Send through ActivateDeactivateStage run from 0 to 6, and Reject is
        /// pinned at 8, leaving 7 without a name; RejectClose is 9 and Return is 10.
        /// </summary>
        public enum SendOption
        {
            None = -1,
            Send,
            ByPass,
            Forward,
            Approve,
            Recall,
            Close,
            ActivateDeactivateStage,
            /// <summary>Completion of the step (cSendObjects.CompleteObject), done as Approve is.</summary>
            Complete = Approve,
            /// <summary>
            /// Because Complete equals Approve (3), comparing a value against either name matches
            /// both.
            /// </summary>
            Reject = 8,
            RejectClose,
            Return
        }

        public enum SequenceStatus
        {
            NonLastUser,
            PreviousPending,
            LastUser
        }

        public enum SendType
        {
            Forwarded,
            Routed,
            Complete
        }

        public enum DefaultWorkflowTab
        {
            AttachmentDetails,
            Send,
            WorkflowPreview,
            LogDetails
        }

        public enum WorkFlowPreview
        {
            CalledForNormal,
            CalledForTask
        }

        /// <summary>
        /// Handlers get the sender and a WSargs instance.
        /// </summary>
        public delegate void WSeventHandler(object sender, WSargs oWSargs);


        /// <summary>
        /// Carries no data beyond System.EventArgs.
        /// </summary>
        public class WSargs : System.EventArgs
        {
            public WSargs()
            {
            }
        }

        public enum SiteWEI
        {
            Wrench,
            Meltalor
        }

        /// <summary>
        /// SendNotificationMultiple declares a local with this same name, which hides this static
        /// field inside that method.
        /// </summary>
        private static int iResult = 0;
        #endregion

    }
}
