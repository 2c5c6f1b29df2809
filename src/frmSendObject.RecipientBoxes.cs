/*
 * Manages the To and Cc recipient boxes and the attach menus of the send form. When a To or Cc box
 * is left empty, it gets gray italic hint text chosen by workflow type, stage type and send
 * option. The hint is cleared again when the user enters or clicks the box. RunningTextToCcUser
 * writes each hint with the box's TextChanged handler detached and stores the same text in the
 * box's Tag, so the Click handlers can tell an untouched hint from typed names. The two load
 * methods read the allowed attachment kinds for the current object and either show the matching
 * menu items or wire a single allowed action straight to the parent button. The remaining handlers
 * toggle the Outlook flag and move to the next stage, restoring hints before the stage is chosen
 * and setting planned dates after it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraNavBar;

using System.Data.OleDb;
using Utilities;
using Shared;
using CustomizedControls;
using AutoVue;
using EPCBL;
using FileManager;
using CustomProperties;
using WMsg;

using WSecurity;
namespace Workflow
{
    public partial class frmSendObject : System.Windows.Forms.Form
    {
        #region autocompletetextbox home grown functions

        ////////////////////////////////////// Applying default control Appearance event starts /////////////////////////////////////
        private void RunningTextToCcUser(bool bFlag, int iToTxtBx, int iCcTxtBx)
        {
            // Each flag records that the matching box had its TextChanged handler removed, so the
            // finally block re-adds only those handlers; a box that was left alone keeps its
            // existing subscription.
            bool bTextToUser = false;
            bool bTextCcUser = false;

            try
            {
                // Three call shapes are recognised: (true, 0, 0) fills both boxes, (false, 1, 0)
                // refills only To and (false, 0, 1) refills only Cc; any other combination does
                // nothing. Every shape first needs CheckReassignSecurity to return 1, otherwise no
                // hint is written.
                if (bFlag == true && iToTxtBx == 0 && iCcTxtBx == 0 )
                {
                    if (CheckReassignSecurity(ref sErr) == 1)
                    {
                        // Guided sends outside stage type 4: To gets the M_8509 caption unless the
                        // send option is Forward, in which case it gets M_8510; Cc then gets
                        // M_8510. A box is only touched when it is blank after trimming and
                        // enabled, so names the user already typed are not overwritten.
                        if (eWFType == cWorkFlow.WorkflowType.SendGuided && iStageType != 4)
                        {
                            if (eSendOption != cWorkFlow.SendOption.Forward)
                            {
                                if (txtToUser.Text.Trim().Length == 0 && txtToUser.Enabled == true)
                                {
                                    // The handler is detached before the text is set so that
                                    // writing the hint does not raise txtToUser_TextChanged; the
                                    // flag is set straight afterwards so the finally block
                                    // restores the handler even if a later line throws.
                                    txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                                    bTextToUser = true;
                                    // Gray italic styling marks the text as a hint; the Enter and
                                    // Click handlers switch back to regular black Tahoma when they
                                    // clear it.
                                    txtToUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                    txtToUser.ForeColor = Color.Gray;
                                    txtToUser.Text = MsgManager.GetCaptions("M_8509");
                                    // The Tag holds the same caption as the Text; txtToUser_Click
                                    // compares the two to recognise a hint the user has not
                                    // changed.
                                    txtToUser.Tag = MsgManager.GetCaptions("M_8509");
                                }
                            }
                            else if (eSendOption == cWorkFlow.SendOption.Forward)
                            {
                                if (txtToUser.Text.Trim().Length == 0 && txtToUser.Enabled == true)
                                {
                                    txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                                    bTextToUser = true;
                                    txtToUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                    txtToUser.ForeColor = Color.Gray;
                                    txtToUser.Text = MsgManager.GetCaptions("M_8510");
                                    txtToUser.Tag = MsgManager.GetCaptions("M_8510");
                                }
                            }
                            // Cc is handled after To whichever send-option branch ran, and in this
                            // workflow branch it receives M_8510.
                            if (txtCcUser.Text.Trim().Length == 0 && txtCcUser.Enabled == true)
                            {
                                txtCcUser.TextChanged -= new EventHandler(txtCcUser_TextChanged);
                                bTextCcUser = true;
                                txtCcUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                txtCcUser.ForeColor = Color.Gray;
                                txtCcUser.Text = MsgManager.GetCaptions("M_8510");
                                txtCcUser.Tag = MsgManager.GetCaptions("M_8510");
                            }
                        }
                        else if (eWFType == cWorkFlow.WorkflowType.SendGuided && iStageType == 4)
                        {
                            // In a guided send at stage type 4 only a forwarded To box gets a
                            // hint; Cc is left as it is, and a non-forward To stays blank.
                            if (eSendOption == cWorkFlow.SendOption.Forward)
                            {
                                if (txtToUser.Text.Trim().Length == 0 && txtToUser.Enabled == true)
                                {
                                    txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                                    bTextToUser = true;
                                    txtToUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                    txtToUser.ForeColor = Color.Gray;
                                    txtToUser.Text = MsgManager.GetCaptions("M_8510");
                                    txtToUser.Tag = MsgManager.GetCaptions("M_8510");
                                }
                            }
                        }
                        else if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                        {
                            // Unguided sends follow the same rules as guided sends outside stage
                            // type 4, whatever the stage type; workflow types other than these two
                            // get no hints at all.
                            if (eSendOption != cWorkFlow.SendOption.Forward)
                            {
                                if (txtToUser.Text.Trim().Length == 0 && txtToUser.Enabled == true)
                                {
                                    txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                                    bTextToUser = true;
                                    txtToUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                    txtToUser.ForeColor = Color.Gray;
                                    txtToUser.Text = MsgManager.GetCaptions("M_8509");
                                    txtToUser.Tag = MsgManager.GetCaptions("M_8509");
                                }
                            }
                            else if (eSendOption == cWorkFlow.SendOption.Forward)
                            {
                                if (txtToUser.Text.Trim().Length == 0 && txtToUser.Enabled == true)
                                {
                                    txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                                    bTextToUser = true;
                                    txtToUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                    txtToUser.ForeColor = Color.Gray;
                                    txtToUser.Text = MsgManager.GetCaptions("M_8510");
                                    txtToUser.Tag = MsgManager.GetCaptions("M_8510");
                                }
                            }

                            if (txtCcUser.Text.Trim().Length == 0 && txtCcUser.Enabled == true)
                            {
                                txtCcUser.TextChanged -= new EventHandler(txtCcUser_TextChanged);
                                bTextCcUser = true;
                                txtCcUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                txtCcUser.ForeColor = Color.Gray;
                                txtCcUser.Text = MsgManager.GetCaptions("M_8510");
                                txtCcUser.Tag = MsgManager.GetCaptions("M_8510");
                            }
                        }
                    }
                }
                else if (bFlag == false && iToTxtBx == 1 && iCcTxtBx == 0)
                {
                    // Refills To only, as requested when focus moves to Cc or the next-stage link
                    // is clicked. The blank test below means nothing happens once the user has
                    // typed into To.
                    if (CheckReassignSecurity(ref sErr) == 1)
                    {
                        if (txtToUser.Text.Trim().Length == 0)
                        {
                            // A guided send at stage type 4 has no branch here, so To stays blank
                            // in that case.
                            if (eWFType == cWorkFlow.WorkflowType.SendGuided && iStageType != 4)
                            {
                                // In this branch the non-forward case does not test Enabled, so a
                                // blank To box receives M_8509 whether or not it is enabled; the
                                // Forward case below does test it.
                                if (eSendOption != cWorkFlow.SendOption.Forward)
                                {
                                    txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                                    bTextToUser = true;
                                    txtToUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                    txtToUser.ForeColor = Color.Gray;
                                    txtToUser.Text = MsgManager.GetCaptions("M_8509");
                                    txtToUser.Tag = MsgManager.GetCaptions("M_8509");
                                }
                                else if (eSendOption == cWorkFlow.SendOption.Forward)
                                {
                                    if (txtToUser.Text.Trim().Length == 0 && txtToUser.Enabled == true)
                                    {
                                        txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                                        bTextToUser = true;
                                        txtToUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                        txtToUser.ForeColor = Color.Gray;
                                        txtToUser.Text = MsgManager.GetCaptions("M_8510");
                                        txtToUser.Tag = MsgManager.GetCaptions("M_8510");
                                    }
                                }
                            }
                            else if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                            {
                                // Unguided sends mirror the guided branch above: M_8509 without an
                                // Enabled test for non-forward sends, and M_8510 for an enabled
                                // box when forwarding.
                                if (eSendOption != cWorkFlow.SendOption.Forward)
                                {
                                    txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                                    bTextToUser = true;
                                    txtToUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                    txtToUser.ForeColor = Color.Gray;
                                    txtToUser.Text = MsgManager.GetCaptions("M_8509");
                                    txtToUser.Tag = MsgManager.GetCaptions("M_8509");
                                }
                                else if (eSendOption == cWorkFlow.SendOption.Forward)
                                {
                                    if (txtToUser.Text.Trim().Length == 0 && txtToUser.Enabled == true)
                                    {
                                        txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                                        bTextToUser = true;
                                        txtToUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                        txtToUser.ForeColor = Color.Gray;
                                        txtToUser.Text = MsgManager.GetCaptions("M_8510");
                                        txtToUser.Tag = MsgManager.GetCaptions("M_8510");
                                    }
                                }
                            }

                        }
                    }
                }
                else if (bFlag == false && iToTxtBx == 0 && iCcTxtBx == 1)
                {
                    // Refills Cc only. Guided sends outside stage type 4 and unguided sends both
                    // get M_8510; a guided send at stage type 4 gets nothing, and Enabled is not
                    // tested.
                    if (CheckReassignSecurity(ref sErr) == 1)
                    {
                        if (txtCcUser.Text.Trim().Length == 0)
                        {
                            if (eWFType == cWorkFlow.WorkflowType.SendGuided && iStageType != 4)
                            {
                                txtCcUser.TextChanged -= new EventHandler(txtCcUser_TextChanged);
                                bTextCcUser = true;
                                txtCcUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                txtCcUser.ForeColor = Color.Gray;
                                txtCcUser.Text = MsgManager.GetCaptions("M_8510");
                                txtCcUser.Tag = MsgManager.GetCaptions("M_8510");
                            }
                            else if (eWFType == cWorkFlow.WorkflowType.SendUnguided)
                            {
                                txtCcUser.TextChanged -= new EventHandler(txtCcUser_TextChanged);
                                bTextCcUser = true;
                                txtCcUser.Font = new System.Drawing.Font("Tahama", (float)8.0, FontStyle.Italic);
                                txtCcUser.ForeColor = Color.Gray;
                                txtCcUser.Text = MsgManager.GetCaptions("M_8510");
                                txtCcUser.Tag = MsgManager.GetCaptions("M_8510");
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged rather than shown; the nested try keeps a failing logger
                // from escaping the method.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "RunningTextToCcUser ", this.Name, " Workflow");
                }
                catch { }
            }
            finally
            {
                // Runs whether or not an exception occurred, so each box whose handler was
                // detached above gets it back exactly once.
                if (bTextToUser == true)
                {
                    txtToUser.TextChanged += new EventHandler(txtToUser_TextChanged);
                }
                if (bTextCcUser == true)
                {
                    txtCcUser.TextChanged += new EventHandler(txtCcUser_TextChanged);
                }
            }
        }

        /// <summary>
        /// To User enter event fires when we click inside To user control. Setting the text to empty and forecolour to black
        /// </summary>
        /// <param name="sender">To user control</param>
        /// <param name="e">Nothing</param>
        private void txtToUser_Enter(object sender, EventArgs e)
        {
            try
            {
                // Before To takes focus, Cc gets its hint back if it was left empty, provided
                // bCheckCc is set.
                if (bCheckCc && txtCcUser.Text.Equals(string.Empty))
                    RunningTextToCcUser(false, 0, 1);

                // Detached for the whole body and re-added in finally, so clearing the hint does
                // not raise txtToUser_TextChanged.
                txtToUser.TextChanged -= new EventHandler(txtToUser_TextChanged);
                // Either caption counts as a hint, because RunningTextToCcUser writes M_8509 or
                // M_8510 to this box. Only Text and style are reset here, so the Tag still holds
                // the old caption.
                if (txtToUser.Text.Contains(MsgManager.GetCaptions("M_8509")) || txtToUser.Text.Contains(MsgManager.GetCaptions("M_8510")))
                {
                    txtToUser.Text = string.Empty;
                    txtToUser.ForeColor = Color.Black;
                    txtToUser.Font = new System.Drawing.Font("Tahoma", (float)8.0, FontStyle.Regular);
                }
                // At stage type 4 a blank box also has its Tag cleared, so a later Click has no
                // stored caption to compare against.
                if (txtToUser.Text.Trim().Length == 0 && iStageType == 4)
                {
                    txtToUser.Text = string.Empty;
                    txtToUser.Tag = null;
                    txtToUser.Font = new System.Drawing.Font("Tahoma", (float)8.0, FontStyle.Regular);
                    txtToUser.ForeColor = Color.Black;
                }
            }
            catch (Exception)
            { }
            finally
            {
                // Re-added unconditionally, balancing the removal at the top of the try.
                txtToUser.TextChanged += new EventHandler(txtToUser_TextChanged);
            }
        }
        
        /// <summary>
        /// Cc User enter event fires when we click inside CC user control. Setting the text to empty and forecolour to black
        /// </summary>
        private void txtCcUser_Enter(object sender, EventArgs e)
        {
            try
            {
                // Mirrors txtToUser_Enter: when focus arrives in Cc and To was left empty, To gets
                // its hint back, provided bCheckToUser is set.
                if (bCheckToUser && txtToUser.Text.Equals(string.Empty))
                    RunningTextToCcUser(false, 1, 0);

                txtCcUser.TextChanged -= new EventHandler(txtCcUser_TextChanged);
                // Only M_8510 is tested because it is the only caption RunningTextToCcUser writes
                // to Cc.
                if (txtCcUser.Text.Contains(MsgManager.GetCaptions("M_8510")))
                {
                    txtCcUser.Text = string.Empty;
                    txtCcUser.ForeColor = Color.Black;
                    txtCcUser.Font = new System.Drawing.Font("Tahoma", (float)8.0, FontStyle.Regular);
                }
                // As in txtToUser_Enter, stage type 4 also drops the stored Tag of a blank box.
                if (txtCcUser.Text.Trim().Length == 0 && iStageType == 4)
                {
                    txtCcUser.Text = string.Empty;
                    txtCcUser.Tag = null;
                    txtCcUser.Font = new System.Drawing.Font("Tahoma", (float)8.0, FontStyle.Regular);
                    txtCcUser.ForeColor = Color.Black;
                }
            }
            catch (Exception)
            { }
            finally
            {
                txtCcUser.TextChanged += new EventHandler(txtCcUser_TextChanged);
            }
        }

        /// <summary>
        /// Clears the box only while its text still equals the caption stored in Tag. Once the text
        /// differs, for example after the Enter handler has emptied it or the user has typed, a
        /// click leaves it alone.
        /// </summary>
        private void txtToUser_Click(object sender, EventArgs e)
        {
            try
            {
                // The sender is cast to RichTextBox, so this handler works only when attached to
                // one; any other control throws here, and the exception is logged.
                string strTextToUser = ((RichTextBox)sender).Text;
                if (txtToUser.Tag != null && strTextToUser == txtToUser.Tag.ToString())
                {
                    // Tag is nulled along with the Text so a later click cannot match the old
                    // caption again.
                    txtToUser.Text = string.Empty;
                    txtToUser.Tag = null;
                    txtToUser.Font = new System.Drawing.Font("Tahoma", (float)8.0, FontStyle.Regular);
                    txtToUser.ForeColor = Color.Black;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "txtToUser_Click ", this.Name, " Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Same as txtToUser_Click, applied to the Cc box and its Tag.
        /// </summary>
        private void txtCcUser_Click(object sender, EventArgs e)
        {
            try
            {
                string strTextCcUser = ((RichTextBox)sender).Text;
                if (txtCcUser.Tag != null && strTextCcUser == txtCcUser.Tag.ToString())
                {
                    txtCcUser.Text = string.Empty;
                    txtCcUser.Tag = null;
                    txtCcUser.Font = new System.Drawing.Font("Tahoma", (float)8.0, FontStyle.Regular);
                    txtCcUser.ForeColor = Color.Black;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "txtCcUser_KeyPress ", this.Name, " Workflow");
                }
                catch { }
            }
        }

        /// <summary>
        /// Sets iEnableOutlook to 1 and checks Yes while unchecking No, so the two bar check items
        /// act as one exclusive choice.
        /// </summary>
        private void bbcYes_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                iEnableOutlook = 1;
                bbcYes.Checked = true;
                bbcNo.Checked = false;                      
            }            
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbcYes_CheckedChanged ", this.Name, " Workflow");
                }
                catch { }
            }
        }


        /// <summary>
        /// Counterpart of bbcYes_ItemClick: iEnableOutlook becomes 0 and only No stays checked.
        /// </summary>
        private void bbcNo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                iEnableOutlook = 0; bbcYes.Checked = false;
                bbcNo.Checked = true;                      
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbcNo_CheckedChanged ", this.Name, " Workflow");
                }
                catch { }
            }
        }



        private void txtCcUser_Leave(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "txtCcUser_Leave ", this.Name, " Workflow");
                }
                catch { }
            }
            finally { }
        }

        private void bbiAttachDoc_Load()
        {
            // iItemId is overwritten by each TryParse, which sets it to 0 when an ID cannot be
            // parsed.
            DataSet oDsAllowedItems = new DataSet();
            int iItemId = -1;
            try
            {
                // A new cWorkFlow built on oTools fills oDsAllowedItems by reference with the
                // attachment kinds allowed for iObjectId and sObjectType.
                cWorkFlow oWF = new cWorkFlow(ref oTools);
                oWF.GetAllowedAttachments(iObjectId, sObjectType, ref oDsAllowedItems);
                if (oDsAllowedItems != null && oDsAllowedItems.Tables.Count > 0)
                {
                    // Only IDs 7 and 8 matter here; the filter compares ID with the quoted strings
                    // '7' and '8'. The row count picks the mode: two or more rows show sub-items,
                    // one row turns the parent button into a direct action, and none disables it.
                    DataRow[] oRow = oDsAllowedItems.Tables[0].Select("ID = '" + 7 + "' OR ID = '" + 8 + "'");
                    // With both IDs present each matching sub-item is set to Always; this branch
                    // hides nothing, so items keep whatever visibility they had before.
                    if (oRow.Length > 1)
                    {
                        for (int i = 0; i < oRow.Length; i++)
                        {
                            Int32.TryParse(Convert.ToString(oRow[i]["ID"]), out iItemId);
                            switch (iItemId)
                            {
                                case 7:
                                    bbiLinkDocument.Visibility = BarItemVisibility.Always; break;
                                case 8:
                                    bbiReferDocument.Visibility = BarItemVisibility.Always; break;
                            }
                        }
                    }
                    else if (oRow.Length == 1)
                    {
                        // Exactly one kind allowed: both sub-items are hidden and the parent
                        // button's click is wired straight to that kind's handler. For example, a
                        // single row with ID 8 routes bbiAttachDoc clicks to
                        // bbiReferDocument_ItemClick. Each call adds another handler to that
                        // event.
                        bbiReferDocument.Visibility = BarItemVisibility.Never;
                        bbiLinkDocument.Visibility = BarItemVisibility.Never;
                        Int32.TryParse(Convert.ToString(oRow[0]["ID"]), out iItemId);
                        switch (iItemId)
                        {
                            case 7:
                                bbiAttachDoc.ItemClick += new ItemClickEventHandler(bbiLinkDocument_ItemClick); ; break;
                            case 8:
                                bbiAttachDoc.ItemClick += new ItemClickEventHandler(bbiReferDocument_ItemClick); ; break;
                            // After the filter this is reached only when the ID fails to parse,
                            // leaving iItemId at 0, and the button is then disabled.
                            default:
                                bbiAttachDoc.Enabled = false; break;
                        }
                    }
                    else
                    {
                        bbiAttachDoc.Enabled = false;
                    }
                }
                else
                {
                    // When no data set or table comes back, the button is enabled and both
                    // sub-items are shown, so nothing is restricted when the allowed list is
                    // absent.
                    bbiAttachDoc.Enabled = true;
                    bbiReferDocument.Visibility = BarItemVisibility.Always;
                    bbiLinkDocument.Visibility = BarItemVisibility.Always;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttachDoc_Load", this.Name, " Workflow");
                }
                catch { }
                // Unlike the text box handlers, load failures are also shown to the user, prefixed
                // with the M_158 message.
                MessageBox.Show(MsgManager.GetMessage("M_158") + ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            { }
        }

        /// <summary>
        /// Same pattern as bbiAttachDoc_Load, applied to the attach-item button and covering every
        /// allowed kind except IDs 7 and 8.
        /// </summary>
        private void bbiAttachItem_Load()
        {
            DataSet oDsAllowedItems = new DataSet();
            int iItemId = -1;
            try
            {
                cWorkFlow oWF = new cWorkFlow(ref oTools);
                oWF.GetAllowedAttachments(iObjectId, sObjectType, ref oDsAllowedItems);
                if (oDsAllowedItems != null && oDsAllowedItems.Tables.Count > 0)
                {
                    DataRow[] oRow = oDsAllowedItems.Tables[0].Select("ID <> '" + 7 + "' AND ID <> '" + 8 + "'");
                    // All seven items are hidden first, so after the loop only the kinds returned
                    // by the query are visible.
                    bbiAddAttachment.Visibility = bbiAddClientComments.Visibility = bbiAddComments.Visibility = bbiAddMAsrkups.Visibility = bbiAddspecter.Visibility = bbiAddSquardCheckComments.Visibility = bsiReferredDocument.Visibility = BarItemVisibility.Never;
                    // Worked example: rows with IDs 1 and 5 leave bbiAddComments and
                    // bbiAddAttachment visible and the other five hidden. IDs outside 1 to 6 and 9
                    // match no case and are ignored.
                    if (oRow.Length > 1)
                    {
                        for (int i = 0; i < oRow.Length; i++)
                        {
                            Int32.TryParse(Convert.ToString(oRow[i]["ID"]), out iItemId);
                            switch (iItemId)
                            {
                                case 5:
                                    bbiAddAttachment.Visibility = BarItemVisibility.Always; break;
                                case 6:
                                    bbiAddClientComments.Visibility = BarItemVisibility.Always; break;
                                case 1:
                                    bbiAddComments.Visibility = BarItemVisibility.Always; break;
                                case 4:
                                    bbiAddMAsrkups.Visibility = BarItemVisibility.Always; break;
                                case 3:
                                    bbiAddspecter.Visibility = BarItemVisibility.Always; break;
                                case 2:
                                    bbiAddSquardCheckComments.Visibility = BarItemVisibility.Always; break;
                                case 9:
                                    bsiReferredDocument.Visibility = BarItemVisibility.Always; break;
                            }
                        }
                    }
                    else if (oRow.Length == 1)
                    {
                        // A single kind is bound straight to bbiAttachItem's click. ID 9 is the
                        // exception: it has no direct handler, so it shows bsiReferredDocument
                        // instead and adds nothing to the button.
                        Int32.TryParse(Convert.ToString(oRow[0]["ID"]), out iItemId);
                        switch (iItemId)
                        {
                            case 5:
                                bbiAttachItem.ItemClick += new ItemClickEventHandler(AddAttachment); break;
                            case 6:
                                bbiAttachItem.ItemClick += new ItemClickEventHandler(AddClientComments); break;
                            case 1:
                                bbiAttachItem.ItemClick += new ItemClickEventHandler(AddComments); break;
                            case 4:
                                bbiAttachItem.ItemClick += new ItemClickEventHandler(AddMarkup); break;
                            case 3:
                                bbiAttachItem.ItemClick += new ItemClickEventHandler(AddSpecter); break;
                            case 2:
                                bbiAttachItem.ItemClick += new ItemClickEventHandler(AddSquadcheck); break;
                            case 9:
                                bsiReferredDocument.Visibility = BarItemVisibility.Always; break;
                            default:
                                bbiAttachItem.Enabled = false; break;
                        }
                    }
                    else
                    {
                        // No remaining kind after excluding 7 and 8, so the button is disabled.
                        bbiAttachItem.Enabled = false;
                    }
                }
                else
                {
                    // Without data, the six add items are shown again, but bsiReferredDocument
                    // stays hidden from the reset above.
                    bbiAttachItem.Enabled = true;
                    bbiAddAttachment.Visibility = bbiAddClientComments.Visibility = bbiAddComments.Visibility = bbiAddMAsrkups.Visibility = bbiAddspecter.Visibility = bbiAddSquardCheckComments.Visibility = BarItemVisibility.Always;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "bbiAttachItem_Load", this.Name, " Workflow");
                }
                catch { }
                MessageBox.Show(MsgManager.GetMessage("M_158") + ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            { }
        }
        #endregion

        /// <summary>
        /// Flips rpiViewStageUser.ValueChecked by comparing its string form; a value whose string
        /// is neither "True" nor "False" is left unchanged.
        /// </summary>
        public void CheckViewStageUser(bool bFlag)
        {
            try
            {
                if (rpiViewStageUser.ValueChecked.ToString() == "True")
                    rpiViewStageUser.ValueChecked = false;
                else if (rpiViewStageUser.ValueChecked.ToString() == "False")
                    rpiViewStageUser.ValueChecked = true;
            }
            catch (Exception ex)
            {
                try
                {
                    // The message and full text are passed in the reverse order from the other
                    // handlers' ErrorLog calls.
                    oTools.ErrorLog(ex.Message, ex.ToString(), "CheckViewStageUser", this.Name, "Workflow");
                }
                catch (Exception) { }
            }
        }
        /////////////////////////////////////////// Applying default control Appearance event Ends/////////////////////////////////

        private void lnklblNextStage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Set back to -1 before a new stage is chosen, so an override from an earlier
                // selection is not kept.
                iOverRidePlanDate = -1;
                // Empty recipient boxes get their hints back before SelectStageFromWorkFlow runs,
                // the same way the Enter handlers restore them.
                if (bCheckToUser && txtToUser.Text.Equals(string.Empty))
                    RunningTextToCcUser(false, 1, 0);
                if (bCheckCc && txtCcUser.Text.Equals(string.Empty))
                    RunningTextToCcUser(false, 0, 1);
                SelectStageFromWorkFlow();
                // Planned dates are set only when oDsWSDetails holds a first table with at least
                // one row; otherwise that step is skipped.
                if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                {
                    PlannedDateSetting();
                } 
            }
            catch (Exception ex)
            {
                try
                {
                    // Errors here are only logged, and the user sees no message.
                    oTools.ErrorLog(ex.Message, ex.ToString(), "lnklblNextStage_LinkClicked", this.Name, "Workflow");
                }
                catch (Exception) { }
            }
        }
    }

}
