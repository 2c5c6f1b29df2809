/*
 * Keeps the single-link tab of the workflow mail configuration form in step with the stage chosen
 * in the From and To combo boxes. Each handler turns the combos' SelectedValue into stage ids,
 * finds the link between them in oDsStageDtls or, failing that, oDsLink, fills cboResponse from
 * that link's LINK_TYPE, and loads the matching subject and message from oDsMailMappingDetails.
 * The message body is passed through oTools.ReplaceTags, written to an HTML file in the user's
 * local app data folder, and loaded into lambEditor by URI. Both handlers detach txtSubject's
 * TextChanged handler while they set the subject and reattach it in their finally blocks, and both
 * leave RowFilter values on shared DataTable default views.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.XPath;
using Utilities;
using Lassalle.Flow;
using Lassalle.XMLFlow;
using System.IO;
using EPCBL;
using DevExpress.XtraTreeList;


namespace Workflow
{
    public partial class frmWFMailConfig : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs when the source stage changes: picks a default destination, checks that source and
        /// destination differ, loads the mail for the pair, highlights both stages in afWorkFlow,
        /// and shows the current stage's resources and groups.
        /// </summary>
        private void cboFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Detached so that filling txtSubject from stored data does not fire the edit handler;
            // removing a delegate that is not attached does nothing, so the later repeated
            // removals are harmless, and the finally block adds it back once, even after the early
            // returns.
            txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
            try
            {
                // Only a change made while the single tab has focus is handled, so selection
                // changes made from code elsewhere on the form do not reload the mail.
                if (!tbpSingle.ContainsFocus) return;
                // -2 remains only when a combo has no SelectedValue; if SelectedValue is present
                // but not a number, int.TryParse sets the out value to 0 instead.
                int FromIndex = -2;
                int ToIndex = -2;
                int nResult = 0;
                string sMsg = string.Empty;
                // Cleared first so the response list is rebuilt from the link found below; until
                // then it has no items.
                cboResponse.Items.Clear();

                if (cboFrom.SelectedValue != null)
                {
                    int.TryParse(cboFrom.SelectedValue.ToString(), out FromIndex);
                }

                if (cboTo.SelectedValue != null)
                {
                    int.TryParse(cboTo.SelectedValue.ToString(), out ToIndex);
                }

                // A source id of -1 leaves the destination combo disabled; any other value,
                // including the -2 or 0 fallbacks, enables it.
                if (FromIndex != -1)
                {
                    cboTo.Enabled = true;
                }
                else if (FromIndex == -1)
                {
                    cboTo.Enabled = false;
                }

                // With stage details loaded, the default destination is the highest
                // DESTINATION_STAGE_ID among links leaving the source, ignoring 'MORE INFO' links.
                if (oDsStageDtls != null && oDsStageDtls.Tables.Count > 0 && oDsStageDtls.Tables[0].Rows.Count > 0)
                {
                    DataTable dtMore = new DataTable();
                    int ToID = 0;
                    // This RowFilter stays on the table's DefaultView after the handler returns,
                    // so anything else reading that view sees only this source's rows until the
                    // filter is replaced.
                    oDsStageDtls.Tables[0].DefaultView.RowFilter = "SOURCE_STAGE_ID=" + FromIndex + " and LINK_TEXT <>'MORE INFO'";
                    DataView dv = oDsStageDtls.Tables[0].DefaultView;
                    // Descending order puts the largest id first: links to stages 4 and 7 give
                    // ToID = 7.
                    dv.Sort = "DESTINATION_STAGE_ID DESC";
                    dtMore = dv.ToTable();
                    if (dtMore != null && dtMore.Rows.Count > 0)
                    {
                        int.TryParse(dtMore.Rows[0]["DESTINATION_STAGE_ID"].ToString(), out ToID);
                        // The destination is set by display text, and ToIndex follows the id from
                        // the same row so the lookups below use that stage.
                        cboTo.Text = dtMore.Rows[0]["DEST_STAGE_NAME"].ToString();
                        ToIndex = ToID;
                    }
                }
                else if (oDsLink != null && oDsLink.Tables.Count > 0 && oDsLink.Tables[0].Rows.Count > 0)
                {
                    DataTable dtMore = new DataTable();
                    int ToID = 0;
                    // Without stage details the links come from oDsLink, filtered on the source
                    // only, and the stage name is resolved separately through oDtDestinationStage.
                    oDsLink.Tables[0].DefaultView.RowFilter = "SOURCE_STAGE_ID=" + FromIndex + " ";
                    DataView dv = oDsLink.Tables[0].DefaultView;
                    dv.Sort = "DESTINATION_STAGE_ID DESC";
                    dtMore = dv.ToTable();
                    
                    if (dtMore != null && dtMore.Rows.Count > 0)
                    {
                        int.TryParse(dtMore.Rows[0]["DESTINATION_STAGE_ID"].ToString(), out ToID);
                        // If the destination id has no row in oDtDestinationStage, neither cboTo
                        // nor ToIndex is changed.
                        DataRow[] dr = oDtDestinationStage.Select("STAGE_ID=" + ToID + "");
                        if (dr != null && dr.Length > 0)
                        {
                            cboTo.Text = dr[0]["STAGE_NAME"].ToString();
                            ToIndex = ToID;
                        }
                    }
                    DataRow[] dr2 = null;
                    // The response list was emptied at the start of the handler, so neither count
                    // matches here and nResult stays 0; this lookup therefore uses RESPONSE=0.
                    if (cboResponse.Items.Count == 2)
                    {
                        nResult = cboResponse.SelectedIndex + 1;
                    }
                    if (cboResponse.Items.Count == 1)
                    {
                        nResult = 0;
                    }
                    // The mail mapping is keyed by destination, source and response; only the
                    // first matching row is used.
                    if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                    {
                        dr2 = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + " AND RESPONSE=" + nResult + "");
                    }
                    
                    txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
                    if (dr2 != null && dr2.Length > 0)
                    {
                        // Clearing DocumentText first keeps the old body from showing while the
                        // new file is written.
                        lambEditor.DocumentText = string.Empty;
                        txtSubject.Text = dr2[0]["SUBJECT"].ToString().Trim();
                        // The folder is emptied and removed before being recreated; only files are
                        // deleted, and Directory.Delete without the recursive flag throws if
                        // anything else is left inside, which would end in the catch block.
                        if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        {
                            DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            foreach (FileInfo file in di.GetFiles())
                            {
                                file.Delete();
                            }
                            Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        }
                        if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                            File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                        // ReplaceTags turns the stored MESSAGE into the HTML written to disk; sMsg
                        // is passed by reference and is not read afterwards in this handler.
                        File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(dr2[0]["MESSAGE"].ToString().Trim(), false, ref sMsg));
                        // The editor loads the body from the file path rather than from a string,
                        // so the file must be fully written before this assignment.
                        lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                    }
                    else
                    {
                        // With no stored mail for this pair, both subject and body are blanked so
                        // no earlier stage pair's mail stays visible.
                        lambEditor.DocumentText = string.Empty;
                        txtSubject.Text = string.Empty;
                    }

                }
                // FromIndex and ToIndex can match either because both combos hold the same stage
                // or because both fell back to the same value, for example two non-numeric values
                // that both parse to 0.
                if (FromIndex == ToIndex)
                {
                    // Only an identical SelectedValue text counts as the same stage; the user is
                    // told, the three action buttons are disabled, and the handler stops before
                    // any further loading.
                    if (cboTo.SelectedValue.ToString() == cboFrom.SelectedValue.ToString())
                    {
                        MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_9023"), 708000, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        btnImportMail.Enabled = false;
                        btnOk.Enabled = false;
                        btnSave.Enabled = false;
                        return;
                    }
                    else
                    {
                        // The buttons are re-enabled only when bApplyChecking is true; otherwise
                        // their current state is left unchanged.
                        if (bApplyChecking.Equals(true))
                        {
                            btnImportMail.Enabled = true;
                            btnOk.Enabled = true;
                            btnSave.Enabled = true;
                        }
                    }
                }
                else
                {
                    if (bApplyChecking.Equals(true))
                    {
                        btnImportMail.Enabled = true;
                        btnOk.Enabled = true;
                        btnSave.Enabled = true;
                    }
                }

                // Highlights the source and destination in the flow diagram; the From item sits
                // one position lower than its combo index.
                afWorkFlow.SelectedItems.Clear();
                if (afWorkFlow.Items.Count > 0)
                {
                    // A source combo index of 3 selects flow item 2, while indexes 0 to 2 select
                    // no source item at all; the destination uses its combo index directly.
                    if (cboFrom.SelectedIndex - 1 > 0)
                        afWorkFlow.Items[cboFrom.SelectedIndex - 1].Selected = true;
                    afWorkFlow.Items[cboTo.SelectedIndex].Selected = true;
                }

                // This second pass reads the link type for the exact pair; DataTable.Select
                // searches all rows of the table, so the RowFilter set on its DefaultView above
                // does not narrow it.
                if (oDsStageDtls != null && oDsStageDtls.Tables.Count > 0 && oDsStageDtls.Tables[0].Rows.Count > 0)
                {
                    DataRow[] dr11 = oDsStageDtls.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + "");
                    if (dr11 != null && dr11.Length > 0)
                    {
                        // LINK_TYPE 0 gives a single OK response, and 1 gives REJECTED and MORE
                        // INFO.
                        int.TryParse(dr11[0]["LINK_TYPE"].ToString(), out nResult);
                        if (nResult == 0)
                        {
                            cboResponse.Items.Clear();
                            cboResponse.Items.Add("OK");
                        }
                        else if (nResult == 1)
                        {
                            cboResponse.Items.Clear();
                            cboResponse.Items.Add("REJECTED");
                            cboResponse.Items.Add("MORE INFO");
                        }
                        // Selecting the first item may raise cboResponse's own selection event
                        // before the mail lookup below runs.
                        cboResponse.SelectedIndex = 0;
                    }

                    DataRow[] dr = null;
                    txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
                    // nResult still holds the LINK_TYPE here, so a type 1 link is looked up with
                    // RESPONSE=1.
                    if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                    {
                        // The mail is looked up with the response code of the first item
                        // selected above.
                        dr = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + " AND RESPONSE=" + nResult);
                    }
                    
                    if (dr != null && dr.Length > 0)
                    {
                        lambEditor.DocumentText = string.Empty;
                        txtSubject.Text = dr[0]["SUBJECT"].ToString().Trim();
                        if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        {
                            DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            foreach (FileInfo file in di.GetFiles())
                            {
                                file.Delete();
                            }
                            Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        }
                        if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                            File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                        File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(dr[0]["MESSAGE"].ToString().Trim(), false, ref sMsg));
                        lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                    }
                    else
                    {
                        lambEditor.DocumentText = string.Empty;
                        txtSubject.Text = string.Empty;
                    }
                }
                else if (oDsLink != null && oDsLink.Tables.Count > 0 && oDsLink.Tables[0].Rows.Count > 0)
                {
                    // Same link-type step for the case where only oDsLink holds links; when no
                    // link matches, the source id decides what follows.
                    DataRow[] dr12 = oDsLink.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + "");
                    if (dr12 != null && dr12.Length > 0)
                    {
                        int.TryParse(dr12[0]["LINK_TYPE"].ToString(), out nResult);
                        if (nResult == 0)
                        {
                            cboResponse.Items.Clear();
                            cboResponse.Items.Add("OK");
                        }
                        else if (nResult == 1)
                        {
                            cboResponse.Items.Clear();
                            cboResponse.Items.Add("REJECTED");
                            cboResponse.Items.Add("MORE INFO");
                        }
                        cboResponse.SelectedIndex = 0;

                        DataRow[] dr = null;
                        txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
                        if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                        {
                            dr = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + " AND RESPONSE=" + nResult);
                        }
                        
                        // There is no else here, so when the link exists but has no stored mail,
                        // the subject and body keep whatever the first pass loaded.
                        if (dr != null && dr.Length > 0)
                        {
                            lambEditor.DocumentText = string.Empty;
                            txtSubject.Text = dr[0]["SUBJECT"].ToString().Trim();
                            if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            {
                                DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                foreach (FileInfo file in di.GetFiles())
                                {
                                    file.Delete();
                                }
                                Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            }
                            if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                                File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                            File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(dr[0]["MESSAGE"].ToString().Trim(), false, ref sMsg));
                            lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                        }
                    }
                    else if (FromIndex == -1)
                    {
                        // A source of -1 with no outgoing link in oDsLink gets a single OK
                        // response and a fixed destination id of 1.
                        cboResponse.Items.Clear();
                        cboResponse.Items.Add("OK");
                        cboResponse.SelectedIndex = 0;
                        // Forcing ToIndex to 1 also keeps the source-equals-destination clearing
                        // at the end from firing, since the source is -1.
                        ToIndex = 1;

                        DataRow[] dr = null;
                        txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
                        if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                        {
                            // The response code here is the literal 0 rather than nResult,
                            // matching the single OK item.
                            dr = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + " AND RESPONSE=0");
                        }
                        
                        if (dr != null && dr.Length > 0)
                        {
                            lambEditor.DocumentText = string.Empty;
                            txtSubject.Text = dr[0]["SUBJECT"].ToString().Trim();
                            if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            {
                                DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                                foreach (FileInfo file in di.GetFiles())
                                {
                                    file.Delete();
                                }
                                Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            }
                            if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                                Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                                File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                            File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(dr[0]["MESSAGE"].ToString().Trim(), false, ref sMsg));
                            lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                        }
                    }
                    else
                    {
                        // Any other pair with no link gets an empty subject and body.
                        txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
                        lambEditor.DocumentText = string.Empty;
                        txtSubject.Text = string.Empty;
                    }
                }

                // With a source of -1 the destination combo is reset to its first entry, whatever
                // the lookups above selected.
                if (FromIndex == -1)
                    cboTo.SelectedIndex = 0;


                // Even after a mail was loaded, a source and destination with equal ids end with
                // an empty subject and body.
                if (FromIndex == ToIndex)
                {
                    txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
                    lambEditor.DocumentText = string.Empty;
                    txtSubject.Text = string.Empty;
                }

                if (oDsRes != null && oDsRes.Tables.Count > 0 && oDsRes.Tables[0].Rows.Count > 0)
                {
                    // Shows the source stage's resources, hiding rows whose ROW_STATUS is 'D'; the
                    // filter is left on the shared default view bound to xtlResCurrent.
                    oDsRes.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + FromIndex + "";
                    // The key field name is set before DataSource so the tree list builds its
                    // nodes with that key.
                    xtlResCurrent.KeyFieldName = "LOGIN_NAMe";
                    xtlResCurrent.DataSource = oDsRes.Tables[0].DefaultView;
                }
                if (oDsGroup != null && oDsGroup.Tables.Count > 0 && oDsGroup.Tables[0].Rows.Count > 0)
                {
                    // Same binding for groups; here the key field is set before the filter rather
                    // than after, which does not change the result.
                    xtlGrpCurrent.KeyFieldName = "GROUP_CODe";
                    oDsGroup.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + FromIndex + "";
                    xtlGrpCurrent.DataSource = oDsGroup.Tables[0].DefaultView;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is shown to the user and then logged; the handler
                // does not rethrow.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    // A failure while logging is swallowed so the error message already shown is
                    // the only visible effect.
                    oTools.ErrorLog(ex.ToString(), ex.Message, "cboFrom_SelectedIndexChanged", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                // Runs on every path through the try, including the early returns, so the subject
                // edit handler is attached again after each call.
                txtSubject.TextChanged += new System.EventHandler(this.txtSubject_TextChanged);
            }
        }

        /// <summary>
        /// Runs when the destination stage changes: checks that source and destination differ,
        /// highlights both stages, loads the mail for the pair, and shows the next stage's
        /// resources and groups.
        /// </summary>
        private void cboTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The focus test comes before the handler is detached, so this early return leaves
            // TextChanged attached and skips the finally block.
            if (!tbpSingle.ContainsFocus) return;
            txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
            try
            {
                int FromIndex = -2;
                int ToIndex = -2;
                int nResult = 0;
                string sMsg = string.Empty;
                cboResponse.Items.Clear();
                // Both ids are still -2 here, so this test is always true and the same-value check
                // below runs on every call before any id is parsed.
                if (FromIndex == ToIndex)
                {
                    // Matching SelectedValue text disables the action buttons and ends the
                    // handler; the finally block still reattaches TextChanged.
                    if (cboTo.SelectedValue.ToString() == cboFrom.SelectedValue.ToString())
                    {
                        MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_9023"), 708000, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        btnImportMail.Enabled = false;
                        btnOk.Enabled = false;
                        btnSave.Enabled = false;
                        return;
                    }
                    else
                    {
                        if (bApplyChecking.Equals(true))
                        {
                            btnImportMail.Enabled = true;
                            btnOk.Enabled = true;
                            btnSave.Enabled = true;
                        }
                    }
                }

                // Parsed only after the same-value check; a missing SelectedValue keeps -2 and a
                // non-numeric one becomes 0.
                if (cboFrom.SelectedValue != null)
                {
                    int.TryParse(cboFrom.SelectedValue.ToString(), out FromIndex);
                }

                if (cboTo.SelectedValue != null)
                {
                    int.TryParse(cboTo.SelectedValue.ToString(), out ToIndex);
                }

                // Same diagram highlighting as the From handler: the source item is one position
                // below its combo index, and indexes up to 2 select no source item.
                afWorkFlow.SelectedItems.Clear();
                if (afWorkFlow.Items.Count > 0)
                {
                    if (cboFrom.SelectedIndex - 1 > 0)
                        afWorkFlow.Items[cboFrom.SelectedIndex - 1].Selected = true;
                    afWorkFlow.Items[cboTo.SelectedIndex].Selected = true;
                }

                // The list was cleared at the start, so items are added without another Clear; a
                // link type other than 0 or 1 adds no items.
                if (oDsStageDtls != null && oDsStageDtls.Tables.Count > 0 && oDsStageDtls.Tables[0].Rows.Count > 0)
                {
                    DataRow[] dr = oDsStageDtls.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + "");
                    if (dr != null && dr.Length > 0)
                    {
                        // The parsed LINK_TYPE also becomes the RESPONSE value in the mail lookup,
                        // so a type 1 link looks up RESPONSE=1.
                        int.TryParse(dr[0]["LINK_TYPE"].ToString(), out nResult);
                        if (nResult == 0)
                        {
                            cboResponse.Items.Add("OK");
                        }
                        else if (nResult == 1)
                        {
                            cboResponse.Items.Add("REJECTED");
                            cboResponse.Items.Add("MORE INFO");
                        }
                        cboResponse.SelectedIndex = 0;
                    }

                    DataRow[] dr1 = null;
                    if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                    {
                        // With no matching link row, nResult is still 0 and the lookup uses
                        // RESPONSE=0.
                        dr1 = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + " AND RESPONSE=" + nResult + "");
                    }
                    
                    // Detached again before the subject is set; this repeats the earlier removal
                    // and has no further effect.
                    txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
                    if (dr1 != null && dr1.Length > 0)
                    {
                        lambEditor.DocumentText = string.Empty;
                        txtSubject.Text = dr1[0]["SUBJECT"].ToString().Trim();
                        // The mail folder is emptied, removed and recreated before the body is
                        // written, as in the From handler; a subfolder inside it would make the
                        // delete throw.
                        if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        {
                            DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            foreach (FileInfo file in di.GetFiles())
                            {
                                file.Delete();
                            }
                            Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        }
                        if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                            File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                        File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(dr1[0]["MESSAGE"].ToString().Trim(), false, ref sMsg));
                        lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                    }
                    else
                    {
                        lambEditor.DocumentText = string.Empty;
                        txtSubject.Text = string.Empty;
                    }
                }
                else if (oDsLink != null && oDsLink.Tables.Count > 0 && oDsLink.Tables[0].Rows.Count > 0)
                {
                    // Without stage details, the link for the pair comes from oDsLink.
                    DataRow[] dr = oDsLink.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + "");
                    if (dr != null && dr.Length > 0)
                    {
                        int.TryParse(dr[0]["LINK_TYPE"].ToString(), out nResult);
                        if (nResult == 0)
                        {
                            cboResponse.Items.Clear();
                            cboResponse.Items.Add("OK");
                        }
                        else if (nResult == 1)
                        {
                            cboResponse.Items.Clear();
                            cboResponse.Items.Add("REJECTED");
                            cboResponse.Items.Add("MORE INFO");
                        }
                        cboResponse.SelectedIndex = 0;
                    }
                    else if (FromIndex == -1)
                    {
                        // A source of -1 with no link gets a single OK response, and the
                        // destination id is forced to 1 for the mail lookup.
                        cboResponse.Items.Clear();
                        cboResponse.Items.Add("OK");
                        cboResponse.SelectedIndex = 0;
                        ToIndex = 1;
                    }

                    DataRow[] dr1 = null;
                    if (oDsMailMappingDetails != null && oDsMailMappingDetails.Tables.Count > 0)
                    {
                        // In the -1 case nResult was not set from a link, so the lookup is
                        // destination 1, source -1, RESPONSE 0.
                        dr1 = oDsMailMappingDetails.Tables[0].Select(" DESTINATION_STAGE_ID=" + ToIndex + " and SOURCE_STAGE_ID=" + FromIndex + " AND RESPONSE=" + nResult + "");
                    }
                    
                    txtSubject.TextChanged -= new System.EventHandler(this.txtSubject_TextChanged);
                    if (dr1 != null && dr1.Length > 0)
                    {
                        lambEditor.DocumentText = string.Empty;
                        txtSubject.Text = dr1[0]["SUBJECT"].ToString().Trim();

                        if (Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                        {
                            DirectoryInfo di = new DirectoryInfo(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                            foreach (FileInfo file in di.GetFiles())
                            {
                                file.Delete();
                            }
                            Directory.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        }
                        if (!Directory.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent"))
                            Directory.CreateDirectory(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent");
                        if (File.Exists(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html"))
                            File.Delete(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html");
                        File.WriteAllText(oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html", oTools.ReplaceTags(dr1[0]["MESSAGE"].ToString().Trim(), false, ref sMsg));
                        lambEditor.URI = oTools.LocalUserAppDataPath + "\\WrenchHtmlMailContent\\HtmlMailContent.html";
                    }
                    else
                    {
                        // With no stored mail the subject and body are blanked, unlike the
                        // link-found branch of the From handler, which leaves them as they were.
                        lambEditor.DocumentText = string.Empty;
                        txtSubject.Text = string.Empty;
                    }

                }

                // Shows the destination stage's resources, excluding ROW_STATUS 'D'; ToIndex may
                // be the forced 1 from the -1 case.
                if (oDsResNext != null && oDsResNext.Tables.Count > 0 && oDsResNext.Tables[0].Rows.Count > 0)
                {
                    oDsResNext.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + ToIndex + "";
                    xtlResNext.KeyFieldName = "LOGIN_NAMe";
                    xtlResNext.DataSource = oDsResNext.Tables[0].DefaultView;
                    // Refresh redraws the list with the newly filtered view after the data source
                    // is set.
                    xtlResNext.Refresh();
                }
                // Same filtering and binding for the destination stage's groups, using ToIndex.
                if (oDsGroupNext != null && oDsGroupNext.Tables.Count > 0 && oDsGroupNext.Tables[0].Rows.Count > 0)
                {
                    oDsGroupNext.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D' and STAGE_ID = " + ToIndex + "";
                    xtlGrpNext.KeyFieldName = "GROUP_CODe";
                    xtlGrpNext.DataSource = oDsGroupNext.Tables[0].DefaultView;
                    xtlGrpNext.Refresh();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and logged in the same way as in the From handler, and the
                // event is not rethrown.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "cboTo_SelectedIndexChanged", this.Name, "Workflow");
                }
                catch { }
            }
            finally
            {
                // Reattaches the subject edit handler after every path that passed the focus test.
                txtSubject.TextChanged += new System.EventHandler(this.txtSubject_TextChanged);
            }
        }
    }
}
