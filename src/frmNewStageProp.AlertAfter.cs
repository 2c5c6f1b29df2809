/*
 * Handles the stage-property form's alert-after controls and two dialog links. One link opens a
 * user-accessibility dialog seeded with a copy of the form's stored data, and the dialog's data is
 * kept only when it reports a save. The other link opens a distribution-list dialog for the
 * current workflow and stage. Unchecking the send-alert-after box zeroes the hours, and validating
 * the hours defers to AlertAfterTimeValidate.
 */
using System;
using System.Windows.Forms;

namespace Workflow
{
    public partial class frmNewStageProp : Form
    {
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The dialog gets the shared oTools by reference, along with the team, stage and
                // workflow name set below.
                frmExtendUserAccessibility f1 = new frmExtendUserAccessibility(ref oTools);

                f1.iWfTeamId = iWfTeamId;
                f1.iStageId = iStageId;
                f1.sWfName = sWfName;
                // Hand over a copy of the stored data only when its first table has rows, so an
                // empty result never replaces what the dialog sets up itself, and Cancel leaves
                // the stored data as it was.
                if (oDsUserAccessibilty != null && oDsUserAccessibilty.Tables.Count > 0 && oDsUserAccessibilty.Tables[0].Rows.Count > 0)
                {
                    f1.oDsData = oDsUserAccessibilty.Copy();
                }
                f1.ShowDialog();
                // Only a dialog that set bSave replaces the stored data, so its result survives to
                // the form's own later use.
                if (f1.bSave)
                {
                    oDsUserAccessibilty = f1.oDsData;
                }
            }
            catch (Exception)
            {
            }
        }

        private void lnkAssignDList_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is scoped by the workflow and stage ids held on this form.
                frmAssignDistributionList f = new frmAssignDistributionList(this.iWfId, this.iStageId, ref oTools);
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                 // The logging call is wrapped again so a failure while logging cannot escape the
                 // click handler.
                 try
                 {
                     oTools.ErrorLog(ex.ToString(), ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name, this.Name, this.GetType().Namespace);
                 }
                 catch
                 {
                 }
            }
        }

        private void nudAlertsHrsAfter_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                AlertAfterTimeValidate();
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "nudAlertsHrsAfter_Validating", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }

        private void chkSendAlertAfter_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (chkSendAlertAfter.Checked == false)
                {
                    // Unchecking resets the hours to zero and disables recurrence, so no leftover
                    // interval stays set.
                    nudAlertsHrsAfter.Value = 0.00M;
                    chkIsRecurring.Enabled = false;
                }
                if (chkSendAlertAfter.Checked == true)
                {
                    nudAlertsHrsAfter.Enabled = true;
                    chkIsRecurring.Enabled = true;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Designer components are released only on an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            { components.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
