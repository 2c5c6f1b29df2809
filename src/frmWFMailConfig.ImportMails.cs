/*
 * Imports the mail notification settings of another workflow team into this form's mail grid and
 * saves them, then refreshes the subject box and HTML editor for the chosen response. ImportMails
 * asks for confirmation, reads the current workflow's name and opens a team search dialog for it.
 * It then loads the chosen team's mail mappings, retargets them to the current team and overlays
 * them onto the rows in oDsMail, matching on source stage, destination stage and response.
 * Leftover imported rows are merged in, oDsMailMappingDetails is replaced with a copy of the
 * result, ReponseChanged redraws the editor, and Save stores everything.
 */
using System;
using System.Data;
using System.Windows.Forms;
using WMsg;

namespace Workflow
{
	public partial class frmWFMailConfig : System.Windows.Forms.Form
	{
        void ImportMails()
        {
            int iRetVal = 1;
            int iWFteamNewID = 0;
            string sErrorDescription = "";
            string sWFname = "";
            string[] SQLStringArray = new string[1];
            object[] pTemp = new object[3];
            DataSet oDsNewWF = new DataSet();
            DataRow oDr;
            DataTable oDTGrid = new DataTable();
            DataTable oMailDetails = new DataTable();
            Nucleus_GateWay.cUtilities oDFClass = new Nucleus_GateWay.cUtilities(ref oTools);
            string sTemp = string.Empty;
            int iObjectTypeId = -1;
            
            try
            {
                // Returns without any message while the save button is disabled.
                if(!btnSave.Enabled)
                    return;
                // Answering No leaves the grid and the stored data untouched.
                if(MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_757"), 2205003, false), oTools.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                SQLStringArray[0] = "*, select WF_NAME from WF_MST where WF_ID = " + iWfId;
                // GetData signals success with 1; any other value shows sErrorDescription after
                // the message and stops.
                iRetVal = oTools.GetData(oTools.Native,SQLStringArray, ref oDsNewWF, ref sErrorDescription);
                if(iRetVal != 1)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4268"),2205004, true) + sErrorDescription, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    oTools.Msg();
                    return;
                }
                if(oDsNewWF == null || oDsNewWF.Tables.Count < 1)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4267"),2205005, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    oTools.Msg();
                    return;
                }
                if(oDsNewWF.Tables[0].Rows.Count < 1)
                {
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4496"),2205006, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    oTools.Msg();
                    return;
                }
                sWFname = oDsNewWF.Tables[0].Rows[0]["WF_NAME"].ToString(); 
                // The dialog is opened with the current workflow name and team id, with
                // bCanChangeWFName set to false, and is shown modally before its result is read.
                frmSearchWFT oWF = new frmSearchWFT(ref oTools, true, sWFname, iWFteamID);
                oWF.bCanChangeWFName = false;
                oWF.ShowDialog();
                // Continues only when the dialog left at least one row in coDs; otherwise the else
                // branch closes it and reports that nothing was chosen.
                if (oWF.coDs != null && oWF.coDs.Tables.Count > 0 && oWF.coDs.Tables[0].Rows.Count > 0)
                {
                    // The result is copied before the dialog is closed, and the first row's
                    // WF_TEAM_ID becomes the team the mails are read from.
                    oDsNewWF = oWF.coDs.Copy();
                    oWF.Close();
                    iWFteamNewID = Convert.ToInt32(oDsNewWF.Tables[0].Rows[0]["WF_TEAM_ID"].ToString());
                    // A SelectedValue that is null or not an integer throws here and is reported
                    // by the outer catch.
                    iObjectTypeId = Convert.ToInt32(cboObject.SelectedValue.ToString());
                    // Fills the form field oDsMailMappingDetails with the source team's mappings
                    // for the selected object type; a code other than RetSuccess shows sTemp and
                    // stops.
                    if(oDFClass.GetMailMappingDetails(ref oDsMailMappingDetails, iWFteamNewID, iObjectTypeId, 0, ref sTemp, -999, -999, -999) != Shared.NucleusEnumerators.ReturnCode_Nucleus.RetSuccess)
                    {
                        MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4268"),2205007, true) + sTemp, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        oTools.Msg();
                        return;
                    }
                    else
                    {
                        iRetVal = 1;
                        // ROW_STATUS is added when the loaded table lacks it, so every row can
                        // carry an "M" or "D" mark.
                        if(!oDsMailMappingDetails.Tables[0].Columns.Contains("ROW_STATUS"))
                        {
                            oDsMailMappingDetails.Tables[0].Columns.Add("ROW_STATUS");
                            oDsMailMappingDetails.AcceptChanges();
                        }
                        // Each imported row is moved to the current team and marked "M";
                        // AcceptChanges leaves these edits as committed values, not pending
                        // changes.
                        for(int i = 0; i<oDsMailMappingDetails.Tables[0].Rows.Count; i++)
                        {
                            oDsMailMappingDetails.Tables[0].Rows[i]["WF_TEAM_ID"] = iWFteamID.ToString();
                            oDsMailMappingDetails.Tables[0].Rows[i]["ROW_STATUS"] = "M";
                            oDsMailMappingDetails.AcceptChanges();
                        }
                        DataTable dtDetails = new DataTable();
                        // A copy is added because a DataTable can belong to only one DataSet; it
                        // becomes Tables[1], beside the dialog result in Tables[0].
                        dtDetails = oDsMailMappingDetails.Tables[0].Copy();
                        oDsNewWF.Tables.Add(dtDetails);
                        if (oDsNewWF == null || oDsNewWF.Tables.Count < 1)
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4267"),2205008, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            oTools.Msg();
                            return;
                        }
                        if (oDsNewWF.Tables[0].Rows.Count < 1)
                        {
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_4015"),2205009, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            oTools.Msg();
                            return;
                        }
                        // The three-column key lets Rows.Find take the three values in pTemp;
                        // duplicate key combinations among imported rows make this assignment
                        // throw, which the outer catch reports.
                        oDsNewWF.Tables[1].PrimaryKey = new DataColumn[] {oDsNewWF.Tables[1].Columns["SOURCE_STAGE_ID"], 
                                                                                  oDsNewWF.Tables[1].Columns["DESTINATION_STAGE_ID"],
                                                                                  oDsNewWF.Tables[1].Columns["RESPONSE"]};
                        // Walks the rows already in the grid. Each row is looked up by its key,
                        // for example source 3, destination 5, response 1 looks up (3,5,1). A
                        // match copies object type, subject and message, stamps editor and date
                        // and marks "M"; no match marks the row "D".
                        foreach (DataRow dRow in oDsMail.Tables[0].Rows)
                        {
                            // Blank or non-numeric key text throws FormatException, ending the
                            // import through the outer catch.
                            pTemp[0] = Convert.ToInt32(dRow["SOURCE_STAGE_ID"].ToString().Trim());
                            pTemp[1] = Convert.ToInt32(dRow["DESTINATION_STAGE_ID"].ToString().Trim());
                            pTemp[2] = Convert.ToInt32(dRow["RESPONSE"].ToString().Trim());
                            oDr = oDsNewWF.Tables[1].Rows.Find(pTemp);
                            if (oDr != null)
                            {
                                dRow["OBJECT_TYPE"] = oDr["OBJECT_TYPE"].ToString();
                                dRow["SUBJECT"] = oDr["SUBJECT"].ToString();
                                dRow["MESSAGE"] = oDr["MESSAGE"].ToString();
                                dRow["LAST_EDITED_BY"] = oTools.LoginName;
                                dRow["LAST_EDITED_ON"] = CurrentDate();
                                dRow["ROW_STATUS"] ="M";
                                // The matched import row is removed, so Tables[1] ends up holding
                                // only imported rows with no counterpart in the grid.
                                oDsNewWF.Tables[1].Rows.Remove(oDr);
                                oDsNewWF.AcceptChanges();
                            }
                            else
                            {
                                dRow["ROW_STATUS"] = "D";
                            }
                        }
                        // Commits the "M" and "D" marks, so the status lives in ROW_STATUS rather
                        // than in the row state.
                        oDsMail.AcceptChanges();
                        oDTGrid = oDsMail.Tables[0].Copy();
                        oMailDetails = oDsNewWF.Tables[1].Copy();
                        oDTGrid.PrimaryKey = new DataColumn[] {oDTGrid.Columns["SOURCE_STAGE_ID"], 
                                                                                  oDTGrid.Columns["DESTINATION_STAGE_ID"],
                                                                                  oDTGrid.Columns["RESPONSE"]};
                        oMailDetails.PrimaryKey = new DataColumn[] {oMailDetails.Columns["SOURCE_STAGE_ID"], 
                                                                                  oMailDetails.Columns["DESTINATION_STAGE_ID"],
                                                                                  oMailDetails.Columns["RESPONSE"]};
                        // With keys on both tables, Merge adds the leftover imported rows as new
                        // grid rows. Example: grid (3,5,1) and (3,6,1), import (3,5,1) and (4,7,2)
                        // give (3,5,1) as "M", (3,6,1) as "D", and (4,7,2) added as "M".
                        oDTGrid.Merge(oMailDetails);
                        // The merged copy replaces the grid table, so oDsMail again holds one
                        // table.
                        oDsMail.Tables.Remove(oDsMail.Tables[0]);
                        oDsMail.Tables.Add(oDTGrid);
                        oDsMail.AcceptChanges();
                        oDsMailMappingDetails = new DataSet();
                        // oDsMailMappingDetails, which held the source team's rows, now holds a
                        // copy of the merged grid data.
                        oDsMailMappingDetails = oDsMail.Copy();
                        // The editor is refreshed only when the response list has entries.
                        if(cboResponse.Items.Count > 0)
                            ReponseChanged();
                    }
                    try
                    {
                        // Save returning 1 shows the success message; 0 shows sErrorDescription
                        // only if it is not empty; any other value shows the failure message
                        // followed by the description.
                        iRetVal = Save(ref sErrorDescription);
                        if(iRetVal != 1)
                        {
                            if (iRetVal == 0)
                            {
                                if (sErrorDescription.Length > 0)
                                    MessageBox.Show(sErrorDescription, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                                MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_1036"), 2205001, true) + " " + sErrorDescription, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                            MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_9321"), 2205001, true) + " " + sErrorDescription, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception oSpc)
                    {

                        // Exceptions from Save are logged under the name btnSave_Click without a
                        // message box, and a failure of the logging itself is ignored.
                        try
                        {
                            oTools.ErrorLog(oSpc.ToString(), oSpc.Message, "btnSave_Click", this.Name, "Workflow");
                        }
                        catch { }
                    }
                }
                else
                {
                    oWF.Close();
                    MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_3257"),2205010, true), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information); 
                    oTools.Msg();
                    return;
                }
            }
            catch(Exception ex)
            {
                // Shows the exception text after the message, then logs the full exception.
                MessageBox.Show(oTools.GetMessage(MsgManager.GetMessage("M_972"),2205011, true) + ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");								
                }
                catch { }
            }
            // Reached only when no return was taken; the returns that follow an error message call
            // oTools.Msg themselves.
            oTools.Msg();
        }
        /// <summary>
        /// Reads the stored subject and template for the selected response and shows them, or
        /// clears both boxes when none is stored; nothing happens while bSelectIndex is false.
        /// </summary>
        void ReponseChanged()
        {
            int iRetVal = 1;
            int iResponseNo = 0;
            string sSubject = "";
            string sTemplate = "";
            bool bExist = false;
            string sErrorDescription = "";
            string[] SQLStringArray = new string[1];
            try
            {
                if(!bSelectIndex)
                    return;
                // With two entries the response number is the index plus one (index 0 gives 1,
                // index 1 gives 2); with one entry it is 0, and with any other count it stays 0.
                if(cboResponse.Items.Count == 2)
                    iResponseNo = cboResponse.SelectedIndex+1;
                if(cboResponse.Items.Count == 1)
                    iResponseNo = 0;
                // A result other than 1 leaves the boxes as they are; the finally block still
                // runs.
                iRetVal = FindRecordExists(iResponseNo, ref bExist, ref sSubject, ref sTemplate, ref sErrorDescription);
                if (iRetVal != 1)
                    return;
                // Detached so the text set below does not run txtSubject_TextChanged; the finally
                // reattaches it after removing it once more, so it is never attached twice when
                // this line was skipped by the early return.
                txtSubject.TextChanged -= new System.EventHandler(txtSubject_TextChanged);
                if (bExist)
                {
                    lambEditor.DocumentText = string.Empty;
                    txtSubject.Text = sSubject;
                    txtSubject.Text = CarrigeReturn(txtSubject.Text);
                    // Only files are deleted, so a subfolder makes the non-recursive
                    // Directory.Delete throw; the catch logs it and the editor keeps the empty
                    // text set above.
                    if (System.IO.Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                    {
                        System.IO.DirectoryInfo oDir = new System.IO.DirectoryInfo(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                        System.IO.FileInfo[] oFiles = oDir.GetFiles();
                        foreach(System.IO.FileInfo oFile in oFiles)
                        {
                            oFile.Delete();
                        }
                        System.IO.Directory.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                    }
                    if (!System.IO.Directory.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent"))
                        System.IO.Directory.CreateDirectory(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent");
                    if (System.IO.File.Exists(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent" + @"\HtmlMailContent.html"))
                        System.IO.File.Delete(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent" + @"\HtmlMailContent.html");
                    // The template goes through CarrigeReturn and then ReplaceTags, and the result
                    // is written to a fresh file that the editor loads by path through URI.
                    System.IO.File.WriteAllText(oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent" + @"\HtmlMailContent.html", 
                                                oTools.ReplaceTags(CarrigeReturn(sTemplate), false,ref sErrorDescription));
                    lambEditor.URI = oTools.LocalUserAppDataPath + @"\WrenchHtmlMailContent" + @"\HtmlMailContent.html";
                }
                else
                {
                    // No stored record for this response, so both the subject and the editor are
                    // cleared.
                    txtSubject.Text = "";
                    lambEditor.DocumentText = "";
                }
            }
            catch (Exception ex)
            {
                // The message is kept only in this local variable; the exception itself is logged
                // below and any logging failure is ignored.
                sErrorDescription = ex.Message;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }
            finally
            {
                txtSubject.TextChanged -= new System.EventHandler(txtSubject_TextChanged);
                txtSubject.TextChanged += new System.EventHandler(txtSubject_TextChanged);
            }
        }
	}
}
