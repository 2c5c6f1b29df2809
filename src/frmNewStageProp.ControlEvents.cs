/*
 * Event handlers for the stage-properties form, mostly thin wrappers that call helper routines
 * elsewhere in the class and send any exception to oTools.ErrorLog. The stage-type radio buttons
 * set whether chkReceiptStage and chkCloseRoutingAuto can be used and call AddRemoveSequence with
 * 0 or 1. Tree-list validation and the calendar pickers set a row's ROW_STATUS to "U" unless it is
 * already "A". Clicking a subject box records it in oTextBox1 or oTextBoxExcl; the insert buttons
 * then add the property chosen in cboProperties or cboPropertiesExcl to that target as a
 * placeholder. FilterCombo rebinds those property combos from oDsProperties whenever an object is
 * chosen.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;


using Shared;
using Utilities;
using WSecurity;
using DevExpress;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

namespace Workflow
{
    public partial class frmNewStageProp : System.Windows.Forms.Form
    {
        #region Events

        /// <summary>
        /// Runs LeadTimeValidate and only logs a failure; this handler never sets e.Cancel, so
        /// focus can still leave the control when validation throws.
        /// </summary>
        private void nudLeadTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                LeadTimeValidate();
            }
            catch (Exception Ex)
            {
                // The logging call has its own empty catch, so a failure inside ErrorLog cannot
                // escape the event handler.
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "nudLeadTime_Validating", this.Name, "Workflow"); }
                catch { }
            }

        }
        /// <summary>
        /// Same pattern as the lead-time handler: WeightageValidate does the work, and e.Cancel is
        /// left untouched.
        /// </summary>
        private void nudWeightage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                WeightageValidate();
            }

            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "nudWeightage_Validating", this.Name, "Workflow"); }
                catch { }
            }
        }
        /// <summary>
        /// The apply logic is in ApplyClicked; a failure is logged only, and this handler shows the
        /// user no message.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            try
            {
                ApplyClicked();
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "btnApply_Click", this.Name, "Workflow"); }
                catch { }
            }
        }
        private void lblMrkUp_Click(object sender, System.EventArgs e)
        {
            try
            {
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "lblMrkUp_Click", this.Name, "Workflow"); }
                catch { }
            }
        }
        /// <summary>
        /// Work is done in optCondClick; CheckedChanged fires both when the button becomes checked
        /// and when it becomes unchecked.
        /// </summary>
        private void optCond_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                optCondClick();
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "optCond_CheckedChanged", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Work is done in optNonCondClick, which also runs on both check and uncheck.
        /// </summary>
        private void optNonCond_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                optNonCondClick();
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "optNonCond_CheckedChanged", this.Name, "Workflow"); }
                catch { }
            }

        }

        /// <summary>
        /// CheckedChanged fires on both transitions, so the receipt-stage reset and the
        /// AddRemoveSequence call run whether optStart is gaining or losing the check; only the
        /// Checked branch touches chkCloseRoutingAuto.
        /// </summary>
        private void optStart_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The receipt-stage box is cleared as well as disabled, so a value picked under
                // the ordinary stage type is not carried into a start stage.
                chkReceiptStage.Checked = false;
                chkReceiptStage.Enabled = false;

                // Start, release and transition stages pass 0 and ordinary and external stages
                // pass 1, so switching between the two sets changes the argument.
                AddRemoveSequence(0);

                if (optStart.Checked == true)
                {
                    chkCloseRoutingAuto.Enabled = true;
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "optStart_CheckedChanged", this.Name, "Workflow"); }
                catch { }
            }


        }

        /// <summary>
        /// The ordinary stage type is the only one here that leaves chkReceiptStage enabled, but
        /// the box is still unchecked, so the user must tick it again after each switch.
        /// </summary>
        private void optOrdinary_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                chkReceiptStage.Checked = false;
                chkReceiptStage.Enabled = true;
                AddRemoveSequence(1);

                if (optOrdinary.Checked == true)
                {
                    chkCloseRoutingAuto.Enabled = true;
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "optOrdinary_CheckedChanged", this.Name, "Workflow"); }
                catch { }
            }

        }

        /// <summary>
        /// Unlike start and ordinary, checking the external type disables chkCloseRoutingAuto and
        /// also clears it, so a value set under another type is not saved.
        /// </summary>
        private void optExternal_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                chkReceiptStage.Checked = false;
                chkReceiptStage.Enabled = false;
                AddRemoveSequence(1);
                if (optExternal.Checked == true)
                {
                    // Disabling alone would keep the old checked state, so Checked is also set to
                    // false.
                    chkCloseRoutingAuto.Enabled = false;
                    chkCloseRoutingAuto.Checked = false;
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "optExternal_CheckedChanged", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Passes 0 like the start type, but also clears and disables chkCloseRoutingAuto the way
        /// the external type does.
        /// </summary>
        private void optRelease_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                chkReceiptStage.Checked = false;
                chkReceiptStage.Enabled = false;
                AddRemoveSequence(0);
                if (optRelease.Checked == true)
                {
                    chkCloseRoutingAuto.Enabled = false;
                    chkCloseRoutingAuto.Checked = false;
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "optRelease_CheckedChanged", this.Name, "Workflow"); }
                catch { }
            }

        }

        /// <summary>
        /// Same effect on the receipt and auto-close boxes as the release type, with
        /// AddRemoveSequence(0).
        /// </summary>
        private void optTrans_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                chkReceiptStage.Checked = false;
                chkReceiptStage.Enabled = false;
                optTrans.Enabled = true;
                AddRemoveSequence(0);


                if (optTrans.Checked == true)
                {
                    chkCloseRoutingAuto.Enabled = false;
                    chkCloseRoutingAuto.Checked = false;
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "optTrans_CheckedChanged", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Sets a row's ROW_STATUS to "U" after the row is edited. A blank or whitespace-only
        /// status is left unchanged, "A" is kept, and any other value becomes "U". For example, "X"
        /// becomes "U" and "A" stays "A". A DBNull value converts to an empty string, so it counts
        /// as blank.
        /// </summary>
        private void xtlResource_ValidateNode(object sender, DevExpress.XtraTreeList.ValidateNodeEventArgs e)
        {
            try
            {
                if (e.Node != null)
                {
                    // The blank test trims, so a status of "  " counts as blank and the method
                    // returns without writing.
                    if (e.Node.GetValue("ROW_STATUS").ToString().Trim() == string.Empty)
                        return;
                    if (e.Node.GetValue("ROW_STATUS").ToString() != "A") e.Node.SetValue("ROW_STATUS", "U");
                }
            }
            catch (Exception ex)
            {
                // Unlike the Validating wrappers, this handler shows the user the error as well as
                // logging it.
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Same rule as for xtlResource: blank is left alone, "A" is kept, anything else becomes
        /// "U".
        /// </summary>
        private void xtlGroups_ValidateNode(object sender, DevExpress.XtraTreeList.ValidateNodeEventArgs e)
        {
            try
            {
                if (e.Node != null)
                {
                    if (e.Node.GetValue("ROW_STATUS").ToString().Trim() == string.Empty)
                        return;                    
                    if (e.Node.GetValue("ROW_STATUS").ToString() != "A") e.Node.SetValue("ROW_STATUS", "U");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// When the groups list loses focus, this runs the same status rule on the focused row by
        /// building a ValidateNodeEventArgs for it and calling xtlGroups_ValidateNode directly, so
        /// the row is marked even when the grid itself raises no ValidateNode.
        /// </summary>
        private void xtlGroups_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (xtlGroups.FocusedNode != null)
                {
                    // The focused column is moved to GroupCode before the row is checked.
                    xtlGroups.FocusedColumn = GroupCode;
                    DevExpress.XtraTreeList.ValidateNodeEventArgs objEnterNewArgs = new DevExpress.XtraTreeList.ValidateNodeEventArgs(xtlGroups.FocusedNode);
                    xtlGroups_ValidateNode(sender, objEnterNewArgs);
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "xtlGroups_Validating", this.Name, "Workflow"); }
                catch { }
            }

        }

        /// <summary>
        /// Resource-list version of the same step: the focused column moves to ResLoginName, then
        /// the focused row goes through xtlResource_ValidateNode.
        /// </summary>
        private void xtlResource_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (xtlResource.FocusedNode != null)
                {
                    xtlResource.FocusedColumn = ResLoginName;
                    DevExpress.XtraTreeList.ValidateNodeEventArgs objEnterNewArgs = new DevExpress.XtraTreeList.ValidateNodeEventArgs(xtlResource.FocusedNode);
                    xtlResource_ValidateNode(sender, objEnterNewArgs);
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "xtlResource_Validating", this.Name, "Workflow"); }
                catch { }
            }
        }
        private void label5_Click(object sender, System.EventArgs e)
        {
        }

        private void panAdvOpt_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        private void picAdvOpt_Click(object sender, System.EventArgs e)
        {
        }

        private void lblStageRes_Click(object sender, System.EventArgs e)
        {
        }

        #endregion

        #region Insert to LAMB Editor

        /// <summary>
        /// Inserts the property chosen in cboProperties into the text box last stored in oTextBox1.
        /// When that box is txtMessage, the text goes into lambEditor at its insertion point, using
        /// &amp;lt&amp;lt and &amp;gt&amp;gt markers. For any other box it is added to the end of
        /// the text as &lt;&lt;name&gt;&gt;. Nothing happens while the combo shows its "&lt;&lt;
        /// Select from List &gt;&gt;" prompt.
        /// </summary>
        private void btnInsert_Click_1(object sender, System.EventArgs e)
        {
            string sTempValue = string.Empty;
            string bracesStr = string.Empty;

            try
            {
                // This literal is the combo's prompt text, and FilterCombo compares against the
                // same literal, so all of these places must change together.
                if (cboProperties.Text != "<< Select from List >>")
                {
                    // oTextBox1 stays null until a subject box has been clicked, and in that case
                    // the user gets message M_2843.
                    if (oTextBox1 != null)
                    {
                        if (oTextBox1.Name == "txtMessage")
                        {
                            // For the property "Date" this builds "&lt&ltDate&gt&gt", 16
                            // characters, in place of the 8-character "<<Date>>" used for other
                            // targets.
                            sTempValue = "&lt&lt" + cboProperties.Text + "&gt&gt";
                            if (oTextBox1 != null)
                            {
                                // If the placeholder would push the text past MaxLength, the
                                // method returns without any message. For example, with MaxLength
                                // 100 and 90 characters already present, "<<Amount>>" (10) fits
                                // exactly, but "<<Amounts>>" (11) gives 101 and is dropped.
                                if (oTextBox1.Text.Length + sTempValue.Length > oTextBox1.MaxLength)
                                    return;
                                // The length limit is checked against oTextBox1, but the text is
                                // inserted through lambEditor at its insertion point.
                                lambEditor.InsertTextAtPosition(sTempValue);
                            }
                            else
                            {
                                MessageBox.Show(WMsg.MsgManager.GetMessage("M_2843"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                        else if (oTextBox1 != null)
                        {
                            // For a plain text box, the placeholder is always added after the
                            // existing text, not at the caret.
                            sTempValue = "<<" + cboProperties.Text + ">>";
                            if (oTextBox1 != null)
                            {
                                if (oTextBox1.Text.Length + sTempValue.Length > oTextBox1.MaxLength)
                                    return;
                                // The current text is read first and then written back with the
                                // placeholder added, so the result is the old text followed by the
                                // placeholder.
                                bracesStr = oTextBox1.Text;
                                oTextBox1.Text = bracesStr + sTempValue;
                            }
                            else
                            {
                                MessageBox.Show(WMsg.MsgManager.GetMessage("M_2843"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                    }
                    else
                    {
                        // This is reached when a property is chosen but no target text box has
                        // been recorded yet.
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_2843"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any error is shown to the user as well as logged.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow"); }
                catch { }
            }


        }

        #endregion

        #region Filter PropertyCboNotification

        /// <summary>
        /// Rebinds a property combo for the given object. iCalledFrom 1 drives cboProperties, 0
        /// drives cboPropertiesExcl, and any other value changes nothing. For the prompt text,
        /// table 0 is bound as a whole. Otherwise the rows of table 1 whose OBJECT_NAME is '-1' or
        /// the object are copied, sorted by OBJECT_NAME, and bound. If no rows match, the combo is
        /// left with no data source.
        /// </summary>
        private void FilterCombo(string sObject, int iCalledFrom)
        {
            DataSet oTempDs = new DataSet();
            DataSet oTempDsExcl = new DataSet();
            string sSearch = string.Empty;
            string sSearchExcl = string.Empty;
            // Single quotes are doubled because the name is put inside a DataTable.Select filter
            // literal; "Dept's" becomes "Dept''s". A null object name becomes an empty string.
            string sObjectFilter = (sObject ?? string.Empty).Replace("'", "''");

            try
            {
                if (iCalledFrom == 1)
                {
                    sSearch = "OBJECT_NAME ASC";
                    // The prompt case binds table 0 directly with FIELD_DESCR as both display and
                    // value. The filtered case below uses OBJECT_NAME as the value.
                    if ((oDsProperties != null) && (oDsProperties.Tables.Count > 0) && (sObject == "<< Select from List >>"))
                    {
                        cboProperties.DataSource = oDsProperties.Tables[0].DefaultView;
                        cboProperties.DisplayMember = "FIELD_DESCR";
                        cboProperties.ValueMember = "FIELD_DESCR";
                    }
                    else if ((oDsProperties != null) && (oDsProperties.Tables.Count > 0))
                    {
                        // For "DOCUMENT" the filter is " OBJECT_NAME='-1' or
                        // OBJECT_NAME='DOCUMENT'", so rows tagged '-1' appear for every object. If
                        // the data set holds only one table, the Tables[1] access throws
                        // IndexOutOfRangeException, and the catch below shows and logs it.
                        DataRow[] foundRows = oDsProperties.Tables[1].Select(" OBJECT_NAME='-1' or OBJECT_NAME='" + sObjectFilter + "'", sSearch);

                        // The matched rows are merged into a fresh DataSet, so the combo is bound
                        // to copies and not to a view over oDsProperties.
                        oTempDs.Merge(foundRows);
                        // The old source is dropped first, so when nothing matches, the combo ends
                        // up empty rather than still listing the previous object's properties.
                        cboProperties.DataSource = null;
                        if (foundRows.Length != 0)
                        {
                            cboProperties.DataSource = oTempDs.Tables[0].DefaultView;
                            cboProperties.DisplayMember = "FIELD_DESCR";
                            cboProperties.ValueMember = "OBJECT_NAME";
                        }
                    }
                }

                if (iCalledFrom == 0)
                {
                    // Each call replaces oDsPropertiesExcl with a new copy of oDsProperties, so
                    // the escalation combo gets its own tables and does not share views with
                    // cboProperties. If oDsProperties is null, Copy throws and the catch reports
                    // it.
                    oDsPropertiesExcl = oDsProperties.Copy();
                    sSearchExcl = "OBJECT_NAME ASC";

                    if ((oDsPropertiesExcl != null) && (oDsPropertiesExcl.Tables.Count > 0) && (sObject == "<< Select from List >>"))
                    {
                        // Unlike the notification prompt case, the escalation prompt binding uses
                        // OBJECT_NAME as the value member.
                        cboPropertiesExcl.DataSource = oDsPropertiesExcl.Tables[0].DefaultView;
                        cboPropertiesExcl.DisplayMember = "FIELD_DESCR";
                        cboPropertiesExcl.ValueMember = "OBJECT_NAME";
                    }
                    else if ((oDsPropertiesExcl != null) && (oDsProperties.Tables.Count > 0))
                    {
                        // Same '-1'-or-object filter and sort as the notification branch, applied
                        // to the copied tables.
                        DataRow[] foundRowsExcl = oDsPropertiesExcl.Tables[1].Select(" OBJECT_NAME='-1' or OBJECT_NAME='" + sObjectFilter + "'", sSearchExcl);

                        oTempDsExcl.Merge(foundRowsExcl);
                        cboPropertiesExcl.DataSource = null;
                        if (foundRowsExcl.Length != 0)
                        {
                            cboPropertiesExcl.DataSource = oTempDsExcl.Tables[0].DefaultView;
                            cboPropertiesExcl.DisplayMember = "FIELD_DESCR";
                            cboPropertiesExcl.ValueMember = "OBJECT_NAME";
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Errors are shown in a message box and then logged; the combo keeps whatever
                // binding it had when the error occurred.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow"); }
                catch { }
            }
            finally
            {
                oTempDs = null;
            }


            #endregion
        }

        #region Notifications for User and All-Mail

        /// <summary>
        /// Records txtSubject as the target for btnInsert_Click_1, which appends placeholders to
        /// this box's text.
        /// </summary>
        private void txtSubject_Click(object sender, System.EventArgs e)
        {
            try
            {
                oTextBox1 = txtSubject;
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "txtSubject_Click ", "frmNewStageProp", " Workflow"); }
                catch { }
            }

        }

        private void txtMessage_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The combo's displayed Text is used as the object name, not its SelectedValue. With
        /// nothing selected, sObject stays empty and the filter then matches only the '-1' rows.
        /// </summary>
        private void cboObject_SelectionChangeCommitted_1(object sender, System.EventArgs e)
        {
            try
            {
                string sObject = string.Empty;
                if (cboObject.SelectedValue != null)
                    sObject = cboObject.Text;
                // 1 routes FilterCombo to the notification combo cboProperties.
                int iCalledFrom = 1;
                FilterCombo(sObject, iCalledFrom);
            }
            catch (Exception Ex)
            {

                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "cboObject_SelectionChangeCommitted_1 ", "frmNewStageProp", " Workflow"); }
                catch { }
            }

        }

        /// <summary>
        /// Opens the group selection through GroupClick(true); failures are logged with an empty
        /// message argument.
        /// </summary>
        private void btnCustMailGroup_Click(object sender, System.EventArgs e)
        {
            try
            {
                GroupClick(true);
            }
            catch (Exception Dex)
            {
                try { oTools.ErrorLog(Dex.ToString(), "", "", this.Name, "WorkFlow"); }
                catch { }
            }
        }

        private void chkView_CheckStateChanged(object sender, System.EventArgs e)
        {
            try
            {

            }
            catch (Exception Dex)
            {
                try { oTools.ErrorLog(Dex.ToString(), "", "", this.Name, "WorkFlow"); }
                catch { }
            }
        }

        #endregion

        private void txtStageName_TextChanged(object sender, System.EventArgs e)
        {
        }

        private void textBox1_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void label9_Click(object sender, System.EventArgs e)
        {

        }

        private void groupBox6_Enter(object sender, System.EventArgs e)
        {

        }

        private void label3_Click(object sender, System.EventArgs e)
        {

        }

        private void label6_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Escalation counterpart of the group button, going through GroupClickExcl(true).
        /// </summary>
        private void btnExclMailGroup_Click(object sender, System.EventArgs e)
        {
            try
            {
                GroupClickExcl(true);
            }
            catch (Exception enNotif)
            {
                try { oTools.ErrorLog(enNotif.ToString(), "", "", this.Name, "WorkFlow"); }
                catch { }
            }
        }

        /// <summary>
        /// Records txtSubjectExcl as the target for btnInsertExcl_Click.
        /// </summary>
        private void txtSubjectExcl_Click(object sender, System.EventArgs e)
        {
            try
            {
                oTextBoxExcl = txtSubjectExcl;
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "txtSubjectExcl_Click ", "frmNewStageProp", " Workflow"); }
                catch { }
            }
        }

        private void textBox2_Click(object sender, System.EventArgs e)
        {

        }

        private void txtMessageExcl_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Escalation counterpart of the object change: Text is used as the object name, and an
        /// empty selection leaves only '-1' rows.
        /// </summary>
        private void cboObject_SelectionChangeExclCommitted_1(object sender, System.EventArgs e)
        {
            try
            {
                string sObject = string.Empty;

                if (cboObjectExcl.SelectedValue != null)
                    sObject = cboObjectExcl.Text;
                // 0 routes FilterCombo to cboPropertiesExcl and refreshes the oDsPropertiesExcl
                // copy.
                int iCalledFrom = 0;
                FilterCombo(sObject, iCalledFrom);
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "cboObject_SelectionChangeExclCommitted_1 ", "frmNewStageProp", " Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Escalation counterpart of btnInsert_Click_1. The null target is checked first and ends
        /// the method after message M_2843. txtMessageExcl receives the
        /// &amp;lt&amp;lt...&amp;gt&amp;gt form through lambeditorEscalations; any other target
        /// gets &lt;&lt;name&gt;&gt; added to the end of its text.
        /// </summary>
        private void btnInsertExcl_Click(object sender, System.EventArgs e)
        {
            string sTempValue = string.Empty;
            string bracesStr = string.Empty;

            try
            {
                if (cboPropertiesExcl.Text != "<< Select from List >>")
                {

                    if (oTextBoxExcl == null)
                    {
                        MessageBox.Show(WMsg.MsgManager.GetMessage("M_2843"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    else if (oTextBoxExcl.Name == "txtMessageExcl")
                    {
                        sTempValue = "&lt&lt" + cboPropertiesExcl.Text + "&gt&gt";
                        if (oTextBoxExcl != null)
                        {
                            // As in the notification version, going past MaxLength makes the
                            // method return without any message.
                            if (oTextBoxExcl.Text.Length + sTempValue.Length > oTextBoxExcl.MaxLength)
                                return;
                            lambeditorEscalations.InsertTextAtPosition(sTempValue);
                        }
                        else
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_2843"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else if (oTextBoxExcl != null)
                    {
                        sTempValue = "<<" + cboPropertiesExcl.Text + ">>";
                        if (oTextBoxExcl != null)
                        {
                            // The limit counts existing text plus the placeholder; "<<Date>>" adds
                            // 8 characters.
                            if (oTextBoxExcl.Text.Length + sTempValue.Length > oTextBoxExcl.MaxLength)
                                return;
                            bracesStr = oTextBoxExcl.Text;
                            oTextBoxExcl.Text = bracesStr + sTempValue;
                        }
                        else
                        {
                            MessageBox.Show(WMsg.MsgManager.GetMessage("M_2843"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Sets bMailOptionsSelected without opening anything; the MouseClick handler does the rest
        /// of the work.
        /// </summary>
        private void picMailOpt_Click(object sender, System.EventArgs e)
        {
            bMailOptionsSelected = true;
        }

        /// <summary>
        /// The flag is set before picMailOptClick runs and tested again afterwards, so the
        /// properties combo is filtered to "DOCUMENT" only if the flag is still true after that
        /// call.
        /// </summary>
        private void picMailOpt_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                bMailOptionsSelected = true;
                picMailOptClick();
                if (bMailOptionsSelected)
                    FilterCombo("DOCUMENT", 1);
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "picMailOpt_MouseClick", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Calls picMailOptClick without touching bMailOptionsSelected, so that call sees whatever
        /// value the last picture or panel click left.
        /// </summary>
        private void lblMailRules_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                picMailOptClick();
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "lblMailRules_MouseClick", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void panMailOpt_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        /// <summary>
        /// Clearing the flag before picMailOptClick gives the panel click the opposite setting to a
        /// click on the picture.
        /// </summary>
        private void panMailOpt_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                bMailOptionsSelected = false;
                picMailOptClick();
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "panMailOpt_MouseClick", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void txtSubjectExcl_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void txtSubject_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void cboObjectExcl_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// The escalation group rules are in EscalationValidateGroup; failures are logged and
        /// e.Cancel is never set here.
        /// </summary>
        private void xtlExclMailGroup_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                EscalationValidateGroup();
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "xtlExclMailGroup_Validating", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void label6_Click_1(object sender, System.EventArgs e)
        {

        }

        private void groupBox5_Enter(object sender, System.EventArgs e)
        {

        }

        private void ribEscal_Click(object sender, System.EventArgs e)
        {

        }

        private void ribGrpEscal_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Opens the calendar picker as a modal dialog and copies its choice into the selected
        /// escalation row. The change is made only when exactly one row is selected, the returned
        /// name is not empty and the id is not -1. Otherwise the row is left unchanged.
        /// </summary>
        private void ribEscal_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                frmCalendarUserList frmUser = new frmCalendarUserList(ref oTools);
                frmUser.StartPosition = FormStartPosition.CenterScreen;
                frmUser.ShowDialog();
                if (xtlEscalation.Selection.Count == 1 && (frmUser.Calendername != string.Empty) && frmUser.CalenderId != -1)
                {
                    // Unlike ValidateNode, there is no blank check here, so an empty ROW_STATUS
                    // also becomes "U"; only "A" is kept.
                    if (xtlEscalation.Selection[0]["ROW_STATUS"].ToString().Trim() != "A")
                    {
                        xtlEscalation.Selection[0]["ROW_STATUS"] = "U";
                    }
                    xtlEscalation.Selection[0]["CALENDAR_NAME"] = frmUser.Calendername;
                    xtlEscalation.Selection[0]["CALENDAR_ID"] = frmUser.CalenderId;
                }
            }
            catch (Exception Ex)
            {
                // Errors here are shown to the user and not logged.
                System.Windows.Forms.MessageBox.Show(Ex.Message, oTools.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// Same picker flow for the selected row of xtlExclMailGroup, with the same one-row,
        /// non-empty-name and id-not--1 conditions.
        /// </summary>
        private void ribGrpEscl_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                frmCalendarUserList frmUser = new frmCalendarUserList(ref oTools);
                frmUser.StartPosition = FormStartPosition.CenterScreen;
                frmUser.ShowDialog();
                if (xtlExclMailGroup.Selection.Count == 1 && (frmUser.Calendername != string.Empty) && frmUser.CalenderId != -1)
                {
                    // As in the escalation picker, only "A" is kept; any other status, blank
                    // included, becomes "U".
                    if (xtlExclMailGroup.Selection[0]["ROW_STATUS"].ToString().Trim() != "A")
                    {
                        xtlExclMailGroup.Selection[0]["ROW_STATUS"] = "U";
                    }
                    xtlExclMailGroup.Selection[0]["CALENDAR_ID"] = frmUser.CalenderId;
                    xtlExclMailGroup.Selection[0]["CALENDAR_NAME"] = frmUser.Calendername;
                }
            }
            catch (Exception Ex)
            {
                System.Windows.Forms.MessageBox.Show(Ex.Message);
            }
        }

        private void panStageDet_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        private void tabPage5_Click(object sender, System.EventArgs e)
        {

        }

        private void lblEscalationsandNotifications_Click(object sender, System.EventArgs e)
        {

        }

        private void xtlEscalation_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
        }

        private void label6_Click_2(object sender, System.EventArgs e)
        {

        }

        private void pictEscalationsClick()
        {
        }

        private void tabPage6_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// The CC user selection is done by CCUsersClick; failures are logged with an empty method
        /// name.
        /// </summary>
        private void btnCCRes_Click(object sender, System.EventArgs e)
        {
            try
            {
                CCUsersClick();
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// The CC group selection is done by CCGroupClick, with the same logging.
        /// </summary>
        private void btnCCGroup_Click(object sender, System.EventArgs e)
        {

            try
            {
                CCGroupClick();
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow"); }
                catch { }
            }
        }

        #region Access Control

        private void chkCheckIn_CheckOut_CheckStateChanged(object sender, System.EventArgs e)
        {
            try
            {
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Passes the current oDsUsrAcsblty and iEnableAccessibility to the accessibility dialog,
        /// shows it modally, then reads both back. The result is not checked, so whatever the
        /// dialog holds on close replaces the form's values.
        /// </summary>
        private void btnCnfgrUsrAccessibility_Click(object sender, System.EventArgs e)
        {
            try
            {
                frmUserStageAccessibility frmAccessibility = new frmUserStageAccessibility(bEditable, ref oTools);
                frmAccessibility.UserAccessibility = oDsUsrAcsblty;
                frmAccessibility.iExtendAccessibility = iEnableAccessibility;
                frmAccessibility.ShowDialog();
                oDsUsrAcsblty = frmAccessibility.UserAccessibility;
                iEnableAccessibility = frmAccessibility.iExtendAccessibility;
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "btnCnfgrUsrAccessibility_Click", this.Name, "Workflow"); }
                catch { }
            }
        }
        #endregion


        /// <summary>
        /// Clicking the label toggles optStart through SetOpt, which raises the same CheckedChanged
        /// handling as clicking the radio button itself.
        /// </summary>
        private void lblStarStage_Click(object sender, System.EventArgs e)
        {
            try
            {
                SetOpt(ref optStart);
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "lblStarStage_Click", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Clicking the label toggles optOrdinary through SetOpt.
        /// </summary>
        private void lblOrdStage_Click(object sender, System.EventArgs e)
        {
            try
            {
                SetOpt(ref optOrdinary);
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "lblOrdStage_Click", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Toggles the radio button's Checked state, but only when the button is enabled; a
        /// disabled button is not changed. Changing Checked raises CheckedChanged, so the
        /// stage-type handlers run. For example, clicking the label of a checked optStart unchecks
        /// it and calls AddRemoveSequence(0) again.
        /// </summary>
        private void SetOpt(ref System.Windows.Forms.RadioButton optPassed)
        {
            try
            {

                if (optPassed.Enabled == true)
                {
                    if (optPassed.Checked)
                    {
                        optPassed.Checked = false;
                    }
                    else
                    {
                        optPassed.Checked = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "SetOpt", this.Name, "Workflow"); }
                catch { }
            }

        }

        /// <summary>
        /// Checkbox version of SetOpt: flips Checked only when the box is enabled, raising the
        /// box's own change events.
        /// </summary>
        private void SetCheck(ref System.Windows.Forms.CheckBox chkPassed)
        {
            try
            {
                if (chkPassed.Enabled == true)
                {
                    if (chkPassed.Checked)
                    {
                        chkPassed.Checked = false;
                    }
                    else
                    {
                        chkPassed.Checked = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "SetCheck", this.Name, "Workflow"); }
                catch { }
            }

        }

        /// <summary>
        /// Clicking this label toggles optExternal through SetOpt.
        /// </summary>
        private void lblRelStage_Click(object sender, System.EventArgs e)
        {
            try
            {
                SetOpt(ref optExternal);
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "lblRelStage_Click", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Clicking this label toggles optRelease through SetOpt.
        /// </summary>
        private void lblApprStage_Click(object sender, System.EventArgs e)
        {
            try
            {
                SetOpt(ref optRelease);
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "lblApprStage_Click", this.Name, "Workflow"); }
                catch { }
            }
        }

        /// <summary>
        /// Clicking this label flips chkDefaultMail through SetCheck; nothing changes while the box
        /// is disabled.
        /// </summary>
        private void lblDefaultMail_Click(object sender, System.EventArgs e)
        {
            try
            {
                SetCheck(ref chkDefaultMail);
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "lblDefaultMail_Click", this.Name, "Workflow"); }
                catch { }
            }
        }

        private void lblEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
            }
            catch (Exception Ex)
            {
                try { oTools.ErrorLog(Ex.ToString(), Ex.Message, "lblEdit_Click", this.Name, "Workflow"); }
                catch { }
            }
        }
    }
}
