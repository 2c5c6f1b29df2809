/*
 * Turns a semicolon-separated recipient list into login names by expanding groups through database
 * queries, reacts to the response and release toggle buttons, grows the To, Cc and subject boxes
 * when their text gets long, and looks up object types, names, reassign rights and associated
 * documents. The three response handlers share the same steps: each clears the To and Cc boxes,
 * copies the selected stage into iNextStageId and reloads users and messages for it through
 * FillUsers and GetNucleusMessages. Get_SendUsers_List reads oDsActiveUsers for group membership
 * and oDsWSDetails for the order id. Add_AssociatedDocument builds its input row through
 * FillAssoSchema and refreshes ofSendObjAtt after a successful attach.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using WSecurity;
using System.Collections;

using Shared;
using WMsg;

namespace Workflow
{
    public partial class frmSendObject : Form
    {
        /// <summary>
        /// Expands group names in a semicolon-separated recipient list into individual users and
        /// writes the combined list to sLoginNames. Returns true only when at least one entry is a
        /// group and no exception occurs. With no group entries, or with no active users loaded,
        /// sLoginNames gets the input text unchanged and false is returned. On an exception srErr
        /// gets the message and false is returned. Empty text or text of only semicolons yields
        /// false with sLoginNames untouched.
        /// </summary>
        bool Get_SendUsers_List(string sTextBox, ref string sLoginNames, ref string srErr)
        {
            string sText = sTextBox;
            DataSet dsSendUsers = new DataSet();
            DataSet ds = new DataSet();
            DataTable dtCheckResGroup = new DataTable();

            StringBuilder sbSql = new StringBuilder();
            ArrayList Sendto = new ArrayList();
            string strloginnames = string.Empty;
            string strSendToLoginNames = string.Empty;
            string[] strSql = new string[1];
            string strErr = string.Empty;
            string strLogin = string.Empty;

            string strInputGrpUser = string.Empty;
            string strInputUserTbl = string.Empty;

            int iOrderId = 0;
            string strGrpPlusTeamUsers = string.Empty;
            string strUserPlustTeamUsers = string.Empty;
            DataRow[] drr = null;
            DataRow[] drr1 = null;
            string[] sUsers = null;
            bool bFlag = false;
            // RemoveEmptyEntries drops empty pieces such as the one after a trailing semicolon,
            // but entries of only spaces survive and are trimmed later; for example "Eng; bob;"
            // gives "Eng" and " bob".
            sUsers = sText.Split(new char[] { (char)';' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (sUsers.Length > 0)
                {
                    if (oDsActiveUsers != null && oDsActiveUsers.Tables.Count > 0 && oDsActiveUsers.Tables[0].Rows.Count > 0)
                    {
                        for (int iUser = 0; iUser < sUsers.Length; iUser++)
                        {
                            // An entry counts as a group only when a group row (IS_GROUP=1,
                            // USER_NAME='1') has that display name and no individual row
                            // (IS_GROUP=0) shares it, so a name that matches both is treated as a
                            // user. The second loop repeats this exact test, so the two must stay
                            // in step.
                            drr = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME ='" + oTools.CompileSQL(sUsers[iUser].Trim().ToString()) + "' AND USER_NAME='1' AND IS_GROUP=1 ");
                            drr1 = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME ='" + oTools.CompileSQL(sUsers[iUser].Trim().ToString()) + "' AND IS_GROUP=0");
                            if (drr.Length > 0 && drr1.Length == 0)
                            {
                                bFlag = true;
                                // Sendto collects only group entries, to detect a group named
                                // twice. The exception is caught at the end of the method, so a
                                // repeat makes it return false with the message in srErr.
                                if (Sendto.Contains(sUsers[iUser].Trim()))
                                    throw new Exception(MsgManager.GetMessage("M_17061"));
                                Sendto.Capacity += 1;
                                Sendto.Add(sUsers[iUser].Trim());
                            }

                        }
                    }
                    // Expansion runs only when the first loop found a group; otherwise the else
                    // branch passes the original text back.
                    if (bFlag)
                    {
                        if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                        {
                            // TryParse leaves iOrderId at 0 when ORDER_ID is not a number. If the
                            // details set, its rows or the column are missing, the value also
                            // stays 0.
                            if (oDsWSDetails.Tables[0].Columns.Contains("ORDER_ID"))
                                int.TryParse(oDsWSDetails.Tables[0].Rows[0]["ORDER_ID"].ToString(), out iOrderId);
                        }
                        // The order's resource groups are loaded only when an order is defined.
                        // They decide below which groups are expanded from the order's team and
                        // which from plain group membership.
                        if (iOrderId != (int)WF_ORDER_NO_TEMPLATES.NO_ORDER_DEFINED)
                        {

                            //Get all groups defined for the order.
                            sbSql.Append("*,SELECT DISTINCT USER_GROUP_MSTR.GROUP_CODE,USER_GROUP_MSTR.GROUP_DESC ");
                            sbSql.Append(" FROM ORDER_RES_GROUP INNER JOIN USERS_IN_GROUP ON ORDER_RES_GROUP.LOGIN_NAME = USERS_IN_GROUP.LOGIN_NAME");
                            sbSql.Append(" and ORDER_RES_GROUP.USER_GROUP_ID=USERS_IN_GROUP.GROUP_CODE ");
                            sbSql.Append(" INNER JOIN USER_GROUP_MSTR ON USERS_IN_GROUP.GROUP_CODE = USER_GROUP_MSTR.GROUP_CODE ");
                            sbSql.Append(" WHERE ORDER_RES_GROUP.ORDER_ID =" + iOrderId + "" + "");
                            strSql[0] = sbSql.ToString();
                            oTools.GetData(oTools.Native, strSql, ref ds, ref strErr);
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                dtCheckResGroup = ds.Tables[0];
                                // Keying on GROUP_DESC lets Rows.Contains below look up a group by
                                // its description. Setting the key requires the returned
                                // descriptions to be unique; a duplicate throws into the catch.
                                dtCheckResGroup.PrimaryKey = new DataColumn[] { dtCheckResGroup.Columns["GROUP_DESC"] };
                            }
                            sbSql.Clear();
                        }
                        strSql[0] = string.Empty;
                        for (int iUser = 0; iUser < sUsers.Length; iUser++)
                        {
                            sUsers[iUser] = sUsers[iUser].Trim();
                            if (oDsActiveUsers != null && oDsActiveUsers.Tables.Count > 0 && oDsActiveUsers.Tables[0].Rows.Count > 0)
                            {
                                drr = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME ='" + oTools.CompileSQL(sUsers[iUser].Trim().ToString()) + "' AND USER_NAME='1' AND IS_GROUP=1 ");
                                drr1 = oDsActiveUsers.Tables[0].Select("DISPLAY_NAME ='" + oTools.CompileSQL(sUsers[iUser].Trim().ToString()) + "' AND IS_GROUP=0 ");
                                if (drr.Length > 0 && drr1.Length == 0)
                                {
                                    // For a group row, LOGIN_NAME is the value compared with
                                    // GROUP_DESC and placed in the GROUP_DESC IN lists, so here it
                                    // serves as the group's description.
                                    strLogin = drr[0]["LOGIN_NAME"].ToString();
                                    // Groups found among the order's resource groups go to
                                    // strInputGrpUser. All other groups go to strInputUserTbl, and
                                    // so does every group when no order is defined or the order
                                    // has no resource groups. Each name is wrapped in single
                                    // quotes with embedded quotes doubled. For example, with Eng
                                    // and QA entered and only Eng in the order, the lists become
                                    // "'Eng'," and "'QA',".
                                    if (dtCheckResGroup != null && dtCheckResGroup.Rows.Count > 0)
                                    {
                                        if (dtCheckResGroup.Rows.Contains(strLogin))
                                        {
                                            strInputGrpUser = strInputGrpUser + "'" + strLogin.Replace("'", "''") + "',";
                                        }
                                        else
                                        {
                                            strInputUserTbl = strInputUserTbl + "'" + strLogin.Replace("'", "''") + "',";

                                        }
                                    }
                                    else
                                    {
                                        strInputUserTbl = strInputUserTbl + "'" + strLogin.Replace("'", "''") + "',";
                                    }


                                }
                                else if (sUsers[iUser].Length > 0)
                                {
                                    // Non-group entries are trimmed in place, so whitespace-only
                                    // ones fail the length test and are skipped. The rest go into
                                    // two lists, both passed through oTools.CompileSQL: "'bob',"
                                    // for the SQL exclusion and " bob;" for the returned text.
                                    strloginnames = strloginnames + "'" + oTools.CompileSQL(sUsers[iUser].ToString()) + "',";
                                    strSendToLoginNames = strSendToLoginNames + " " + oTools.CompileSQL(sUsers[iUser].ToString()) + ";";
                                }
                            }
                        }
                        // The trailing comma left by each append is removed so the lists can sit
                        // inside IN (...); for example "'Eng','QA'," becomes "'Eng','QA'".
                        if (strloginnames.Length > 0 && strloginnames.EndsWith(","))
                            strloginnames = strloginnames.Substring(0, strloginnames.Length - 1);
                        if (strInputGrpUser.Length > 0 && strInputGrpUser.EndsWith(","))
                            strInputGrpUser = strInputGrpUser.Substring(0, strInputGrpUser.Length - 1);
                        if (strInputUserTbl.Length > 0 && strInputUserTbl.EndsWith(","))
                            strInputUserTbl = strInputUserTbl.Substring(0, strInputUserTbl.Length - 1);
                        //Get users defined in team
                        if (iOrderId != (int)WF_ORDER_NO_TEMPLATES.NO_ORDER_DEFINED && strInputGrpUser.Length > 0)
                        {
                            // Builds the subquery of enabled users who are resources of this order
                            // in the selected groups, each shown as LOGIN_NAME(USER_NAME).
                            // strInputGrpUser is filled only when the order had resource groups,
                            // so this branch runs only with a defined order.
                            sbSql.Append(" SELECT  UN.USER_NAME FROM ");
                            sbSql.Append(" (SELECT DISTINCT USER_MSTR.LOGIN_NAME+'('+USER_MSTR.USER_NAME+')' AS USER_NAME ");
                            sbSql.Append(" FROM   ORDER_RES_GROUP	");
                            sbSql.Append(" INNER JOIN USERS_IN_GROUP ON ORDER_RES_GROUP.LOGIN_NAME = USERS_IN_GROUP.LOGIN_NAME  and  ORDER_RES_GROUP.USER_GROUP_ID=USERS_IN_GROUP.GROUP_CODE ");
                            sbSql.Append(" INNER JOIN  USER_MSTR ON USER_MSTR.LOGIN_NAME=ORDER_RES_GROUP.LOGIN_NAME");
                            sbSql.Append(" INNER JOIN USER_GROUP_MSTR ON USERS_IN_GROUP.GROUP_CODE = USER_GROUP_MSTR.GROUP_CODE ");
                            sbSql.Append(" WHERE  USER_MSTR.USERDISABLED =0 AND ORDER_RES_GROUP.ORDER_ID ="+ iOrderId +" AND USER_GROUP_MSTR.GROUP_DESC in (" + strInputGrpUser + ") )AS UN ");
                            // Names typed directly are removed from the expansion, but only when
                            // the typed text equals the composed LOGIN_NAME(USER_NAME) form.
                            if (strloginnames.Length > 0)
                                sbSql.Append(" where UN.USER_NAME not in(" + strloginnames + ")" );
                            if (sbSql != null)
                            {
                                strGrpPlusTeamUsers = sbSql.ToString();
                            }
                        }
                        sbSql.Clear();
                        //Get users defined in user/grp master
                        if (strInputUserTbl.Length > 0)
                        {
                            // Builds the subquery for the remaining groups from plain group
                            // membership. It is also limited to enabled users and uses the same
                            // LOGIN_NAME(USER_NAME) form and the same exclusion of typed names.
                            sbSql.Append(" SELECT  UN.USER_NAME FROM ");
                            sbSql.Append(" (SELECT DISTINCT UM.LOGIN_NAME+'('+UM.USER_NAME+')' AS USER_NAME ");
                            sbSql.Append(" FROM USER_MSTR UM LEFT OUTER JOIN USERS_IN_GROUP UG ON UG.LOGIN_NAME = UM.LOGIN_NAME 	");
                            sbSql.Append(" LEFT OUTER JOIN USER_GROUP_MSTR UGM ON UG.GROUP_CODE = UGM.GROUP_CODE ");
                            sbSql.Append(" WHERE UM.USERDISABLED =0 AND UGM.GROUP_DESC in (" + strInputUserTbl + ") )AS UN ");
                            if (strloginnames.Length > 0)
                                sbSql.Append("  where UN.USER_NAME not in(" + strloginnames + ") ");
                            if (sbSql != null)
                            {
                                strUserPlustTeamUsers = sbSql.ToString();
                            }
                        }
                        sbSql.Clear();

                        //All result query
                        sbSql.Append("*,SELECT(  SELECT (';'+USER_NAME)  FROM  (");
                        if (strGrpPlusTeamUsers.Length > 0)
                            sbSql.Append(strGrpPlusTeamUsers);
                        if (strGrpPlusTeamUsers.Length > 0 && strUserPlustTeamUsers.Length > 0)
                            sbSql.Append("UNION ");
                        if (strUserPlustTeamUsers.Length > 0)
                            sbSql.Append(strUserPlustTeamUsers);
                        
                            sbSql.Append(")as TBL ORDER BY USER_NAME  FOR XML PATH (''))USER_NAME");
                        if (sbSql != null)
                            strSql[0] = sbSql.ToString();
                        if (strSql.Length > 0)
                            oTools.GetData(oTools.Native, strSql, ref dsSendUsers, ref strErr);
                        if (dsSendUsers != null && dsSendUsers.Tables.Count > 0)
                        {
                            string strFnlLoginNames = string.Empty;
                            if (dsSendUsers.Tables[0].Rows.Count > 0)
                            {
                                // Appends ';' and strips the leading one, so ";al(Al);bo(Bo)"
                                // becomes "al(Al);bo(Bo);". A NULL result from an expansion that
                                // found nobody gives ";" and then an empty string.
                                strFnlLoginNames = dsSendUsers.Tables[0].Rows[0]["USER_NAME"].ToString() + ";";
                                if (strFnlLoginNames.Length > 0 && strFnlLoginNames.StartsWith(";"))
                                    strFnlLoginNames = strFnlLoginNames.Substring(1, strFnlLoginNames.Length - 1);
                                // Typed users come first, then the expanded users; for example "
                                // bob;" plus "al(Al);" gives " bob;al(Al);". With no typed users
                                // the expanded list alone is returned, and it may be empty.
                                if (strSendToLoginNames.Length > 0)
                                    strSendToLoginNames += strFnlLoginNames;
                            }
                            if (strSendToLoginNames.Length > 0)
                                sLoginNames = strSendToLoginNames;
                            else
                                sLoginNames = strFnlLoginNames;
                        }
                    }
                    else
                    {
                        // Without groups, the caller's text is returned exactly as entered,
                        // untrimmed.
                        sLoginNames = sTextBox;
                    }
                }
            }
            catch (Exception oEx)
            {
                // sLoginNames keeps its incoming value here, because it is written only as the
                // last step of the try.
                srErr = oEx.Message;
                bFlag = false;
            }
            return bFlag;
        }


        /// <summary>
        /// Selects the approve response. A click that finds the button up only pushes it back down
        /// and reloads nothing. A click that finds it down releases the reject and more-info
        /// buttons, clears the To and Cc boxes, shows the next stages and reloads recipients and
        /// messages with the WF_APPROVE response code. bRedirectRejectMoreInfo is cleared first, so
        /// it is false even if the reload throws.
        /// </summary>
        private void bbiResponseOK_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string strErr = string.Empty;
            try
            {
                bRedirectRejectMoreInfo = false;
                if (!bbiResponseOK.Down)
                {
                    bbiResponseOK.Down = true;
                }
                else
                {
                    bbiResponseMoreInfo.Down = false;
                    if (bbiResponseMoreInfo.Down)
                    {
                        sSubjectMoreInfo = txtSubject.Text;
                    }
                    bbiResponseRejected.Down = false;
                    if (bbiResponseRejected.Down)
                    {
                        sSubjectRejected = txtSubject.Text;
                    }
                    txtToUser.Text = "";
                    txtCcUser.Text = "";

                    // iNextStageId is taken from iSelectedStageId after DisplayNextStage runs, and
                    // that same stage id drives FillUsers and GetNucleusMessages. Errors they
                    // report through strErr are not acted on.
                    DisplayNextStage(oDsNextStages);
                    iNextStageId = iSelectedStageId;


                    FillUsers(iSelectedStageId, (int)WF_RESPONSE.WF_APPROVE, iRunId, iRoutingId, iRoutingSubId, eSendOption, eSendUIOtpion, ref strErr);
                    GetNucleusMessages(iRoutingId, iRoutingSubId, iWorkflowTeamId, iCurrentStageId, iSelectedStageId, iObjectId, sObjectType, ref strErr);
                }
            }
            catch (Exception oEx)
            {
                // Logging has its own try, so a failure while logging cannot escape the click
                // handler.
                try
                {
                    oTools.ErrorLog(oEx.ToString(), oEx.Message, "bbiResponseOK_ItemClick", this.Name, " Workflow");
                }
                catch
                { }
            }
            finally
            {
                strErr = string.Empty;
            }
        }

        /// <summary>
        /// Selects the reject response with the same pattern as the approve handler, reloading
        /// recipients with the WF_REJECT response code. Before the other buttons are released, the
        /// current subject is saved into sSubjectOK or sSubjectMoreInfo, depending on which button
        /// was down.
        /// </summary>
        private void bbiResponseRejected_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string strErr = string.Empty;
            try
            {
                if (!bbiResponseRejected.Down)
                {
                    bbiResponseRejected.Down = true;
                }
                else
                {
                    if (bbiResponseOK.Down)
                    {
                        sSubjectOK = txtSubject.Text;
                    }
                    bbiResponseOK.Down = false;
                    if (bbiResponseMoreInfo.Down)
                    {
                        sSubjectMoreInfo = txtSubject.Text;
                    }
                    bbiResponseMoreInfo.Down = false;
                    txtToUser.Text = "";
                    txtCcUser.Text = "";

                    DisplayNextStage(oDsNextStages);
                    iNextStageId = iSelectedStageId;

                    FillUsers(iSelectedStageId, (int)WF_RESPONSE.WF_REJECT, iRunId, iRoutingId, iRoutingSubId, eSendOption, eSendUIOtpion, ref strErr);
                    GetNucleusMessages(iRoutingId, iRoutingSubId, iWorkflowTeamId, iCurrentStageId, iSelectedStageId, iObjectId, sObjectType, ref strErr);

                }
                // Set after the if/else, so it becomes true both when the click only re-presses
                // the button and after a full reload, but not when an exception is thrown before
                // this line.
                bRedirectRejectMoreInfo = true;
            }
            catch (Exception oEx)
            {
                try
                {
                    oTools.ErrorLog(oEx.ToString(), oEx.Message, "bbiResponseRejected_ItemClick", this.Name, " Workflow");
                }
                catch
                { }
            }
            finally
            {
                strErr = string.Empty;
            }
        }

        /// <summary>
        /// Selects the more-info response with the same pattern. It saves the subject into
        /// sSubjectRejected if the reject button was down, releases the other two buttons, clears
        /// the recipients and reloads users and messages for the selected stage.
        /// </summary>
        private void bbiResponseMoreInfo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string strErr = string.Empty;
            try
            {
                if (!bbiResponseMoreInfo.Down)
                {
                    bbiResponseMoreInfo.Down = true;
                }
                else
                {
                    bbiResponseOK.Down = false;
                    if (bbiResponseOK.Down)
                    {
                        sSubjectOK = txtSubject.Text;
                    }
                    if (bbiResponseRejected.Down)
                    {
                        sSubjectRejected = txtSubject.Text;
                    }
                    bbiResponseRejected.Down = false;
                    txtToUser.Text = "";
                    txtCcUser.Text = "";
                    DisplayNextStage(oDsNextStages);
                    iNextStageId = iSelectedStageId;
                    FillUsers(iSelectedStageId, (int)WF_RESPONSE.WF_REJECT, iRunId, iRoutingId, iRoutingSubId, eSendOption, eSendUIOtpion, ref strErr);
                    GetNucleusMessages(iRoutingId, iRoutingSubId, iWorkflowTeamId, iCurrentStageId, iSelectedStageId, iObjectId, sObjectType, ref strErr);
                }
                bRedirectRejectMoreInfo = true;
            }
            catch (Exception oEx)
            {
                try
                {
                    oTools.ErrorLog(oEx.ToString(), oEx.Message, "bbiResponseMoreInfo_ItemClick", this.Name, " Workflow");
                }
                catch
                { }
            }
            finally
            {
                strErr = string.Empty;
            }
        }

        /// <summary>
        /// Keeps transmittal and final release mutually exclusive. Pressing this button releases
        /// the final-release button and sets iUnguided_Trans_Rel_Final to the transmittal value;
        /// releasing it sets the value back to none.
        /// </summary>
        private void bbiTransmittalRelease_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string strErr = string.Empty;
            try
            {
                if (!bbiTransmittalRelease.Down)
                {
                    iUnguided_Trans_Rel_Final = (int)DOC_UNGUIDED_TRANS_REL_FINAL.DOC_UNGUIDED_NONE;
                }
                else
                {
                    bbiFinalRelease.Down = false;
                    iUnguided_Trans_Rel_Final = (int)DOC_UNGUIDED_TRANS_REL_FINAL.DOC_UNGUIDED_TRANSMITTAL;
                }
            }
            catch (Exception oEx)
            {
                try
                {
                    oTools.ErrorLog(oEx.ToString(), oEx.Message, "bbiTransmittalRelease_ItemClick", this.Name, " Workflow");
                }
                catch
                { }
            }
            finally
            {
                strErr = string.Empty;
            }
        }

        /// <summary>
        /// Mirror of the transmittal handler: pressing selects final release and releases the
        /// transmittal button, and releasing resets iUnguided_Trans_Rel_Final to none.
        /// </summary>
        private void bbiFinalRelease_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string strErr = string.Empty;
            try
            {
                if (!bbiFinalRelease.Down)
                {
                    iUnguided_Trans_Rel_Final = (int)DOC_UNGUIDED_TRANS_REL_FINAL.DOC_UNGUIDED_NONE;
                }
                else
                {
                    bbiTransmittalRelease.Down = false;
                    iUnguided_Trans_Rel_Final = (int)DOC_UNGUIDED_TRANS_REL_FINAL.DOC_UNGUIDED_FINAL;
                }
            }
            catch (Exception oEx)
            {
                try
                {
                    oTools.ErrorLog(oEx.ToString(), oEx.Message, "bbiFinalRelease_ItemClick", this.Name, " Workflow");
                }
                catch
                { }
            }
            finally
            {
                strErr = string.Empty;
            }
        }

        /// <summary>
        /// Once the To text passes 140 characters, the box becomes multiline with a vertical scroll
        /// bar. The height test limits growth: a 20-pixel box doubles once to 40 and then no longer
        /// qualifies, while a 15-pixel box grows to 30 and then to 60. Each growth also moves the
        /// splitter by 20 and realigns the Cc button and the subject and attachment labels with
        /// their controls. Shortening the text undoes none of this.
        /// </summary>
        private void txtToUser_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (txtToUser.Text.Length > 140)
                {
                    txtToUser.Multiline = true;
                    txtToUser.ScrollBars = RichTextBoxScrollBars.Vertical;
                    if (txtToUser.Height < 40)
                    {
                        spcMessage.SplitterDistance = spcMessage.SplitterDistance + 20;
                        txtToUser.Height = txtToUser.Height + txtToUser.Height;
                        btnCcUser.Top = txtCcUser.Top;
                        lblSubject.Top = txtSubject.Top;
                        lblAttached.Top = grdAttachMents.Top;

                    }
                }
            }
            catch (Exception oEx)
            {
                try
                {
                    oTools.ErrorLog(oEx.ToString(), oEx.Message, "bbiResponseMoreInfo_ItemClick", this.Name, " Document");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Applies the To box's growth rule to the Cc box, at the same 140-character limit.
        /// </summary>
        private void txtCcUser_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (txtCcUser.Text.Length > 140)
                {
                    txtCcUser.Multiline = true;
                    txtCcUser.ScrollBars = RichTextBoxScrollBars.Vertical;
                    if (txtCcUser.Height < 40)
                    {
                        spcMessage.SplitterDistance = spcMessage.SplitterDistance + 20;
                        txtCcUser.Height = txtCcUser.Height + txtCcUser.Height;
                        btnCcUser.Top = txtCcUser.Top;
                        lblSubject.Top = txtSubject.Top;
                        lblAttached.Top = grdAttachMents.Top;

                    }
                }
            }
            catch (Exception oEx)
            {
                try
                {
                    oTools.ErrorLog(oEx.ToString(), oEx.Message, "bbiResponseMoreInfo_ItemClick", this.Name, " Document");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Applies the same growth rule to the subject box, with a 150-character limit instead of
        /// 140.
        /// </summary>
        private void txtSubject_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (txtSubject.Text.Length > 150)
                {
                    txtSubject.Multiline = true;
                    txtSubject.ScrollBars = RichTextBoxScrollBars.Vertical;
                    if (txtSubject.Height < 40)
                    {
                        spcMessage.SplitterDistance = spcMessage.SplitterDistance + 20;
                        txtSubject.Height = txtSubject.Height + txtSubject.Height;
                        btnCcUser.Top = txtCcUser.Top;
                        lblSubject.Top = txtSubject.Top;
                        lblAttached.Top = grdAttachMents.Top;

                    }
                }
            }
            catch (Exception oEx)
            {
                try
                {
                    oTools.ErrorLog(oEx.ToString(), oEx.Message, "bbiResponseMoreInfo_ItemClick", this.Name, " Document");
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Maps an object type code to the enum after trimming it. The comparison is
        /// case-sensitive, so any unmatched code, such as "doc" or "XYZ", yields DOC. A null code
        /// throws NullReferenceException from Trim, and the try/finally does not catch it.
        /// </summary>
        Enumerators.ObjectType GetObjectTypeEnum(string rsObjectType)
        {
            Enumerators.ObjectType iObj = Enumerators.ObjectType.DOC;
            try
            {
                if (rsObjectType.Trim().Equals("BOM"))
                {
                    iObj = Enumerators.ObjectType.BOM;
                }
                else if (rsObjectType.Trim().Equals("DCN"))
                {
                    iObj = Enumerators.ObjectType.DCN;
                }
                else if (rsObjectType.Trim().Equals("DCR"))
                {
                    iObj = Enumerators.ObjectType.DCR;
                }
                else if (rsObjectType.Trim().Equals("DOC"))
                {
                    iObj = Enumerators.ObjectType.DOC;
                }
                else if (rsObjectType.Trim().Equals("MOM"))
                {
                    iObj = Enumerators.ObjectType.MOM;
                }
                else if (rsObjectType.Trim().Equals("PRT"))
                {
                    iObj = Enumerators.ObjectType.PRT;
                }
                else if (rsObjectType.Trim().Equals("TSK"))
                {
                    iObj = Enumerators.ObjectType.TSK;
                }
            }
            finally
            {
            }
            return iObj;
        }

        /// <summary>
        /// Returns the SUCCESS code when the current login may reassign object iObjectId of type
        /// sObjectType, and -1 otherwise. Unlike GetObjectTypeEnum, sObjectType is matched exactly,
        /// without trimming.
        /// </summary>
        int CheckReassignSecurity(ref string rsErr)
        {
            int iRet = -1;
            cWorkFlow clsAuth = new cWorkFlow(ref oTools);
            try
            {
                Enumerators.ObjectType objType = Enumerators.ObjectType.CR;
                Enumerators.Workflow_operation OperationType = Enumerators.Workflow_operation.ReAssign;

                switch (sObjectType)
                {
                    case "DOC":
                        objType = Enumerators.ObjectType.DOC;
                        break;

                    case "TSK":
                        objType = Enumerators.ObjectType.TSK;
                        break;

                    case "DCR":
                        objType = Enumerators.ObjectType.DCR;
                        break;

                    case "DCN":
                        objType = Enumerators.ObjectType.DCN;
                        break;
                    case "MOM":
                        objType = Enumerators.ObjectType.MOM;
                        break;
                    case "PRT":
                        objType = Enumerators.ObjectType.PRT;
                        break;
                    case "BOM":
                        objType = Enumerators.ObjectType.BOM;
                        break;
                    // An unknown type stores message M_7225 in rsErr but does not stop the method.
                    // The check still runs with objType left at CR, and rsErr is passed on by ref,
                    // so the stored message may be replaced.
                    default:
                        rsErr = MsgManager.GetMessage("M_7225");
                        break;
                }

                int iRetCode = clsAuth.CheckReassignResourceSecurity(oTools.LoginName, iObjectId, -1, objType, OperationType, ref rsErr);
                // Only an exact SUCCESS return turns the result into SUCCESS. Any exception
                // reaches the caller, since there is no catch.
                if (iRetCode == (int)Enumerators.RetCode.SUCCESS)
                {
                    iRet = (int)Enumerators.RetCode.SUCCESS;
                }
            }
            finally
            {
                clsAuth = null;
            }
            return iRet;
        }

        /// <summary>
        /// Looks up an object's display name. Documents give DOC_NO and tasks give TASK_NAME; CR
        /// and DCN items give their reference number; MOM items give the reference number through
        /// their master row; parts give the part number and a BOM gives its parent part number.
        /// iRet holds each query's return code, while iREt holds the method's result, which becomes
        /// SUCCESS only when a row is read.
        /// </summary>
        int GetObjectName(string sObjType, int iObjId, ref string rsObjectName, ref string rsErr)
        {
            int iRet = (int)Enumerators.RetCode.FAILED;
            int iREt = (int)Enumerators.RetCode.FAILED;
            string[] strSql = new string[1];
            DataSet ds = new DataSet();

            try
            {
                // Every case follows one pattern: a failed query returns FAILED at once, and a
                // query with no rows also returns FAILED but leaves rsObjectName untouched. The id
                // is an int, so it enters the SQL as a plain number; for example 42 gives "...
                // WHERE IDOC_ID =42".
                switch (sObjType)
                {
                    case "DOC":
                        strSql[0] = "*, SELECT DOC_NO FROM DOC_INFO WHERE IDOC_ID =" + iObjId;
                        iRet = oTools.GetData(oTools.Native, strSql, ref ds, ref rsErr);
                        if (iRet != (int)Enumerators.RetCode.SUCCESS)
                        {
                            return iREt;
                        }
                        else
                        {
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                rsObjectName = ds.Tables[0].Rows[0]["DOC_NO"].ToString();
                                iREt = (int)Enumerators.RetCode.SUCCESS;
                            }
                        }
                        break;

                    case "TSK":
                        strSql[0] = "*, SELECT TASK_NAME FROM WBS_DETAILS WHERE TASK_ID =" + iObjId;
                        iRet = oTools.GetData(oTools.Native, strSql, ref ds, ref rsErr);
                        if (iRet != (int)Enumerators.RetCode.SUCCESS)
                        {
                            return iREt;
                        }
                        else
                        {
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                rsObjectName = ds.Tables[0].Rows[0]["TASK_NAME"].ToString();
                                iREt = (int)Enumerators.RetCode.SUCCESS;
                            }
                        }
                        break;

                    case "DCR":
                        strSql[0] = "*,SELECT CR_REF_NO FROM CR_MST WHERE CR_ID =" + iObjId;
                        iRet = oTools.GetData(oTools.Native, strSql, ref ds, ref rsErr);
                        if (iRet != (int)Enumerators.RetCode.SUCCESS)
                        {
                            return iREt;
                        }
                        else
                        {
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                rsObjectName = ds.Tables[0].Rows[0]["CR_REF_NO"].ToString();
                                iREt = (int)Enumerators.RetCode.SUCCESS;
                            }
                        }
                        break;

                    case "DCN":
                        strSql[0] = "*,SELECT DCN_REF_NO FROM DCN_MST WHERE DCN_ID =" + iObjId;
                        iRet = oTools.GetData(oTools.Native, strSql, ref ds, ref rsErr);
                        if (iRet != (int)Enumerators.RetCode.SUCCESS)
                        {
                            return iREt;
                        }
                        else
                        {
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                rsObjectName = ds.Tables[0].Rows[0]["DCN_REF_NO"].ToString();
                                iREt = (int)Enumerators.RetCode.SUCCESS;
                            }
                        }
                        break;
                    case "MOM":
                        // For minutes, the id is an item id, and the reference number comes from
                        // the MOM_MASTER row joined through MOM_DETAILS.
                        strSql[0] = "*,SELECT MOM_REF_NO  FROM MOM_DETAILS INNER JOIN MOM_MASTER ON  MOM_MASTER.MOM_ID=MOM_DETAILS.MOM_ID WHERE ITEM_ID=" + iObjId;
                        iRet = oTools.GetData(oTools.Native, strSql, ref ds, ref rsErr);
                        if (iRet != (int)Enumerators.RetCode.SUCCESS)
                        {
                            return iREt;
                        }
                        else
                        {
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                rsObjectName = ds.Tables[0].Rows[0]["MOM_REF_NO"].ToString();
                                iREt = (int)Enumerators.RetCode.SUCCESS;
                            }
                        }
                        break;
                    case "PRT":
                        strSql[0] = "*,SELECT PART_NO FROM PART_MASTER WHERE PART_ID =" + iObjId;
                        iRet = oTools.GetData(oTools.Native, strSql, ref ds, ref rsErr);
                        if (iRet != (int)Enumerators.RetCode.SUCCESS)
                        {
                            return iREt;
                        }
                        else
                        {
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                rsObjectName = ds.Tables[0].Rows[0]["PART_NO"].ToString();
                                iREt = (int)Enumerators.RetCode.SUCCESS;
                            }
                        }
                        break;
                    case "BOM":
                        // A BOM's name is taken from the part number of the parent part in its
                        // BOM_HDR row.
                        strSql[0] = "*, SELECT PART_NO FROM PART_MASTER INNER JOIN BOM_HDR ON  BOM_HDR.PARENT_PART_ID= PART_MASTER.PART_ID WHERE BOM_HDR.BOM_ID=" + iObjId;
                        iRet = oTools.GetData(oTools.Native, strSql, ref ds, ref rsErr);
                        if (iRet != (int)Enumerators.RetCode.SUCCESS)
                        {
                            return iREt;
                        }
                        else
                        {
                            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                            {
                                rsObjectName = ds.Tables[0].Rows[0]["PART_NO"].ToString();
                                iREt = (int)Enumerators.RetCode.SUCCESS;
                            }
                        }
                        break;
                    // Unknown types set M_7225 in rsErr and return FAILED without running a query.
                    default:
                        rsErr = MsgManager.GetMessage("M_7225");
                        break;
                }
            }
            finally
            {
                ds = null;
                strSql = null;
            }
            return iREt;
        }

        /// <summary>
        /// Fetches the associated-document schema into oDsAssoSchema and appends one row carrying
        /// the selected object, run, routing and routing sub ids. AcceptChanges marks the new row
        /// as unchanged rather than added. Success is judged only by whether the schema has at
        /// least one table. That table must have the four columns set here; a missing one throws,
        /// and with no catch the exception reaches the caller.
        /// </summary>
        int FillAssoSchema(int viSelectedObjId, int viRunId, int viRoutingId, int viRoutingSubId, ref DataSet oDsAssoSchema, ref string rsErr)
        {
            int iRet = (int)Enumerators.RetCode.FAILED;
            DataRow dr = null;
            try
            {
                oTools.oIShowObj.GetAssociatedSchema(ref oDsAssoSchema, ref rsErr);
                if (oDsAssoSchema != null && oDsAssoSchema.Tables.Count > 0)
                {
                    dr = oDsAssoSchema.Tables[0].NewRow();
                    dr["IDOC_ID"] = viSelectedObjId;
                    dr["RUN_ID"] = viRunId;
                    dr["ROUTING_ID"] = viRoutingId;
                    dr["ROUTING_SUB_ID"] = viRoutingSubId;
                    oDsAssoSchema.Tables[0].Rows.Add(dr);
                    oDsAssoSchema.AcceptChanges();
                    iRet = (int)Enumerators.RetCode.SUCCESS;
                }
            }
            finally
            {
                dr = null;
            }
            return iRet;
        }

        /// <summary>
        /// Attaches associated documents for a DOC or TSK object. On success it refreshes the
        /// related-document list in ofSendObjAtt, when that form exists. Any other object type, any
        /// other association type for a task, and any failing step return FAILED.
        /// </summary>
        int Add_AssociatedDocument(int viObjectId, string vsObjectType, int viRunId,
            int viRoutingId, int viRoutingSubId, int iAssoType, ref string rsErr)
        {
            DataSet oDsAssoSchema = new DataSet();
            int iRet = (int)Enumerators.RetCode.FAILED;
            try
            {
                // For a document, rsErr is cleared and a one-row schema built by FillAssoSchema is
                // passed to AddAssociatedDocument as a regular document.
                if (vsObjectType.Trim().Equals("DOC"))
                {
                    rsErr = string.Empty;
                    if (FillAssoSchema(viObjectId, viRunId, viRoutingId, viRoutingSubId, ref oDsAssoSchema, ref rsErr) != (int)Enumerators.RetCode.SUCCESS)
                    {
                        return iRet;
                    }
                    if (oTools.oIShowObj.AddAssociatedDocument(viObjectId, iAssoType, oDsAssoSchema, ref rsErr, (int)CUSTOMER_DOC_TYPE.REGULAR_DOC) != (int)Enumerators.RetCode.SUCCESS)
                    {
                        return iRet;
                    }
                    iRet = (int)Enumerators.RetCode.SUCCESS;
                }
                else if (vsObjectType.Trim().Equals("TSK"))
                {
                    // For a task, a task relation attaches as task deliverables and a submittal
                    // relation as customer submittals, both in view mode. The attach gets a copy
                    // of the first table of oDsWSDetails, not the form's own table.
                    if (iAssoType == (int)DOC_ASSO_TYPE.DOC_TASK_RELATION || iAssoType == (int)DOC_ASSO_TYPE.DOC_SUBMITTAL_RELATION)
                    {
                        int iDocType = 0;
                        if (iAssoType == (int)DOC_ASSO_TYPE.DOC_TASK_RELATION)
                        {
                            iDocType = (int)CUSTOMER_DOC_TYPE.TASKDELIVERABLE;
                        }
                        else if (iAssoType == (int)DOC_ASSO_TYPE.DOC_SUBMITTAL_RELATION)
                        {
                            iDocType = (int)CUSTOMER_DOC_TYPE.CUSTOMER_SUBMITTAL;
                        }
                        if (oTools.oIShowObj.BulkAttachAssociatedDoc(oDsWSDetails.Tables[0].Copy(), vsObjectType, (int)Enumerators.Cust_Wrkspc_Option.CUST_WRKSPC_VIEW, iDocType, ref rsErr) != (int)Enumerators.RetCode.SUCCESS)
                        {
                            return iRet;
                        }
                        iRet = (int)Enumerators.RetCode.SUCCESS;
                    }
                    else if (iAssoType == (int)DOC_ASSO_TYPE.GRAPHICSREFERENCEDOCS)
                    {
                        // The graphics reference case opens the customer workspace. This branch
                        // does not set iRet to SUCCESS, so it returns FAILED and skips the
                        // refresh.
                        if (oTools.oIShowObj.ShowCustomerWorkspace(oDsWSDetails, ref rsErr) != (int)Enumerators.RetCode.SUCCESS)
                        {
                            return iRet;
                        }
                    }
                }
                // Only a successful DOC attach or task/submittal attach reaches this refresh.
                if (iRet == (int)Enumerators.RetCode.SUCCESS)
                {

                    if (ofSendObjAtt != null)
                    {
                        ofSendObjAtt.FillRelatedDocumentDetails();
                    }
                }
            }
            finally
            {
                oDsAssoSchema = null;
            }
            return iRet;

        }
    }
}
