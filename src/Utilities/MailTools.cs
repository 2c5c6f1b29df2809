using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Shared;

namespace Utilities
{
    /// <summary>
    /// Mail functions: checks the recipients' login names and queues mails in MAIL_BOX.
    /// Methods return 1 on success and -1 with the reason in the ref error string.
    /// </summary>
    public class MailTools
    {
        #region Types
        /// <summary>Which attachments a mail from the history carries.</summary>
        public enum MsgHistoryAttachmentsType { NoAttachments = 0, AllAttachments = 1, SelectedAttachments = 2 }
        #endregion

        #region Fields
        private Tools oTools;
        /// <summary>Id of the last mail queued by SendMail.</summary>
        public int iMail_ID = -1;
        #endregion

        /// <summary>Creates the tools for the session.</summary>
        public MailTools(ref Tools roTools)
        {
            oTools = roTools;
        }

        #region Recipients
        /// <summary>
        /// Checks the To and Cc login names (separated by ';' or ',') against the active users and
        /// returns them in roDs.Tables[0] (LOGIN_NAME, USER_NAME, DISPLAY_NAME, MAIL_ID, CC). An
        /// unknown login gives -1 with its name in rsErr.
        /// </summary>
        public int ValidateLoginAndMailId(ref DataSet roDs, string sToLogins, string sCcLogins, string sMailIds,
                                          bool bValidateLogin, bool bValidateMail, bool bActiveOnly, ref string rsErr)
        {
            try
            {
                DataTable oDtOut = new DataTable("Table");
                oDtOut.Columns.Add("LOGIN_NAME", typeof(string));
                oDtOut.Columns.Add("USER_NAME", typeof(string));
                oDtOut.Columns.Add("DISPLAY_NAME", typeof(string));
                oDtOut.Columns.Add("MAIL_ID", typeof(string));
                oDtOut.Columns.Add("CC", typeof(int));
                List<string> lUnknown = new List<string>();
                if (AddUsers(oDtOut, sToLogins, 0, bValidateLogin, bActiveOnly, lUnknown, ref rsErr) != 1) return -1;
                if (AddUsers(oDtOut, sCcLogins, 1, bValidateLogin, bActiveOnly, lUnknown, ref rsErr) != 1) return -1;
                if (!string.IsNullOrEmpty(sMailIds))
                {
                    foreach (string sMail in Split(sMailIds))
                    {
                        if (bValidateMail && !sMail.Contains("@")) lUnknown.Add(sMail);
                        else oDtOut.Rows.Add(string.Empty, sMail, sMail, sMail, 0);
                    }
                }
                roDs = new DataSet();
                roDs.Tables.Add(oDtOut);
                if (lUnknown.Count > 0)
                {
                    rsErr = "Unknown or inactive recipients: " + string.Join("; ", lUnknown.ToArray());
                    return -1;
                }
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>Checks the To login names (no Cc, no mail ids).</summary>
        public int ValidateLoginAndMailId(ref DataSet roDs, string sToLogins, string sCcLogins, string sMailIds,
                                          bool bValidateLogin, bool bActiveOnly, ref string rsErr)
        {
            return ValidateLoginAndMailId(ref roDs, sToLogins, sCcLogins, sMailIds, bValidateLogin, false, bActiveOnly, ref rsErr);
        }

        private int AddUsers(DataTable oDtOut, string sLogins, int iCc, bool bValidate, bool bActiveOnly, List<string> lUnknown, ref string rsErr)
        {
            foreach (string sLogin in Split(sLogins))
            {
                DataTable oDt = null;
                if (oTools.QueryParams("SELECT LOGIN_NAME, USER_NAME, COALESCE(USERDISABLED, 0) AS USERDISABLED FROM USER_MSTR WHERE UPPER(LOGIN_NAME) = UPPER($1)",
                                       ref oDt, ref rsErr, sLogin) != 1) return -1;
                bool bKnown = oDt.Rows.Count > 0 && (!bActiveOnly || Convert.ToInt32(oDt.Rows[0]["USERDISABLED"]) == 0);
                if (!bKnown)
                {
                    if (bValidate) lUnknown.Add(sLogin);
                    continue;
                }
                string sLoginName = Convert.ToString(oDt.Rows[0]["LOGIN_NAME"]);
                if (oDtOut.Select("LOGIN_NAME = '" + sLoginName.Replace("'", "''") + "' AND CC = " + iCc).Length > 0) continue;
                string sUserName = Convert.ToString(oDt.Rows[0]["USER_NAME"]);
                oDtOut.Rows.Add(sLoginName, sUserName, sUserName, string.Empty, iCc);
            }
            return 1;
        }

        private static IEnumerable<string> Split(string sList)
        {
            if (string.IsNullOrEmpty(sList)) yield break;
            foreach (string s in sList.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string sEntry = s.Trim();
                // "<Type the To users>" is the boxes' input hint, not a recipient.
                if (sEntry.Length == 0 || (sEntry.StartsWith("<") && sEntry.EndsWith(">"))) continue;
                // The send boxes show a user as LOGIN(User name).
                int iParen = sEntry.IndexOf('(');
                if (iParen > 0 && sEntry.EndsWith(")")) sEntry = sEntry.Substring(0, iParen).Trim();
                yield return sEntry;
            }
        }
        #endregion

        #region Sending
        /// <summary>
        /// Queues a mail in MAIL_BOX for the recipients (LOGIN_NAME column of roDsRecipients.Tables[0])
        /// and sets iMail_ID. 1 on success, -1 with the reason in rsErr.
        /// </summary>
        public int SendMail(string sFromLogin, DataSet oDsRecipients, string sSubject, string sBody, DataSet oDsAttachments,
                            int iObjectType, string sOrigin, int iObjectId, Shared.Enumerators.Mail.ExternalMailList eList, ref string rsErr)
        {
            try
            {
                StringBuilder sbTo = new StringBuilder();
                if (oDsRecipients != null && oDsRecipients.Tables.Count > 0 && oDsRecipients.Tables[0].Columns.Contains("LOGIN_NAME"))
                    foreach (DataRow oDr in oDsRecipients.Tables[0].Rows)
                        sbTo.Append(Convert.ToString(oDr["LOGIN_NAME"])).Append(';');
                DataTable oDt = null;
                if (oTools.QueryParams("SELECT COALESCE(MAX(MAIL_ID), 0) + 1 AS MAIL_ID FROM MAIL_BOX", ref oDt, ref rsErr) != 1) return -1;
                int iMailId = Convert.ToInt32(oDt.Rows[0][0]);
                if (oTools.ExecuteParams("INSERT INTO MAIL_BOX (MAIL_ID, MAIL_FROM, MAIL_TO, SUBJECT, MESSAGE, OBJECT_ID, OBJECT_TYPE, MAIL_ORIGIN, CREATED_ON) " +
                                         "VALUES ($1, $2, $3, $4, $5, $6, $7, 0, LOCALTIMESTAMP)",
                                         ref rsErr, iMailId, sFromLogin, sbTo.ToString(), sSubject ?? string.Empty, sBody ?? string.Empty, iObjectId, iObjectType) < 0)
                    return -1;
                iMail_ID = iMailId;
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Opens a new mail of the mail program (mailto:) with the recipients (Tables[0] LOGIN_NAME
        /// or MAIL_ID), subject and message.
        /// </summary>
        public int SendMailToOutlook(string sFromLogin, DataSet oDsValues, string sSubject, string sMessage, int iAttachmentsType,
                                     ref string rsErr, bool bSendDirect)
        {
            try
            {
                StringBuilder sbTo = new StringBuilder();
                if (oDsValues != null && oDsValues.Tables.Count > 0)
                {
                    DataTable oDt = oDsValues.Tables[0];
                    string sCol = oDt.Columns.Contains("MAIL_ID") ? "MAIL_ID" : (oDt.Columns.Contains("LOGIN_NAME") ? "LOGIN_NAME" : null);
                    if (sCol != null)
                        foreach (DataRow oDr in oDt.Rows) sbTo.Append(Convert.ToString(oDr[sCol])).Append(';');
                }
                string sUri = "mailto:" + Uri.EscapeDataString(sbTo.ToString()) + "?subject=" + Uri.EscapeDataString(sSubject ?? string.Empty) +
                              "&body=" + Uri.EscapeDataString(sMessage ?? string.Empty);
                System.Diagnostics.Process.Start(sUri);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Fills the tags (&lt;&lt;TAG&gt;&gt;) of a message for an object: rsSubject gets the text with the
        /// object's tags replaced, rsMessage the same text.
        /// </summary>
        public int InterpretMessage(string sText, int iObjectId, string sObjectType, ref string rsSubject, ref string rsMessage)
        {
            string s = sText ?? string.Empty;
            s = s.Replace("<<OBJECT_ID>>", iObjectId.ToString()).Replace("<<OBJECT_TYPE>>", sObjectType ?? string.Empty)
                 .Replace("<<USER_NAME>>", oTools.UserName ?? string.Empty).Replace("<<LOGIN_NAME>>", oTools.LoginName ?? string.Empty)
                 .Replace("<<DATE>>", DateTime.Now.ToString(oTools.sLocalDateFormat));
            rsSubject = s;
            rsMessage = s;
            return 1;
        }
        #endregion
    }
}
