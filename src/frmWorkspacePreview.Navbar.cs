/*
 * Builds the workflow preview's DevExpress navigation bar, where each group stands for one routing
 * id and holds a WebBrowser that shows that routing's message card, and reads card text and
 * tooltips from the first table of oDsRouting. A collapsed group's card is filled the first time
 * its header is clicked. Link and refer menu actions pass a security check and are then added to
 * the WBS through oTools.oIShowObj. Attachment actions pass an object-type check and build a
 * one-row association schema for oIShowObj. Each successful action ends by calling LoadWF. The
 * other handlers show and place the legend box, set label hover colors and open documents from the
 * attachment grid.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Utilities;
using WMsg;
using DevExpress.XtraNavBar;

namespace Workflow
{
    /// <summary>
    /// This form is used to diplay the Workflow Preview.
    /// </summary>
    public partial class frmWorkspacePreview : Form
    {
        /// <summary>
        /// Adds one navbar group for a routing id. The group, its container and its browser are
        /// stored in the shared fields nbg, nbcc and wbMessage, so each call overwrites them and
        /// they always point at the group created last. The int routing id goes into Tag, and
        /// nbcMaster_MouseUp parses it back from there.
        /// </summary>
        private void CreateNavbarGroup(int iGrpTagRoutID, string sCaption, string sCardContent)
        {
            try
            {
                // When nbcMaster is null, nothing is created and no message is shown.
                if (nbcMaster != null)
                {
                    #region Create group
                    nbg = new NavBarGroup();
                    // Control names are built from the trimmed id, so routing id 42 gives "nbg42",
                    // "nbcc42" and "wbMessage42".
                    nbg.Name = "nbg" + iGrpTagRoutID.ToString().Trim();
                    nbg.Caption = sCaption.ToString().Trim();
                    // ControlContainer style lets the group host the container created below, and
                    // each group gets a fixed client area 250 pixels high.
                    nbg.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
                    nbg.GroupClientHeight = 250;
                    nbg.Tag = iGrpTagRoutID;
                    // imgAttach must hold at least one image. If it holds none, the indexer throws
                    // before the group is added and the catch shows the error.
                    nbg.SmallImage = this.imgAttach.Images[0];
                    nbcMaster.Groups.Add(nbg);
                    // Each new group becomes the active one, so after a series of calls the last
                    // group created is active.
                    nbcMaster.ActiveGroup = nbg;
                    #endregion

                    #region Create container
                    nbcc = new NavBarGroupControlContainer();
                    nbcc.Name = "nbcc" + iGrpTagRoutID.ToString().Trim();

                    // The container is added to the navbar's controls and then assigned to the
                    // group. nbcMaster_MouseUp reads the container's first control, which is the
                    // browser added below.
                    nbcMaster.Controls.Add(nbcc);
                    nbg.ControlContainer = nbcc;

                    #region Create and fill webbrowser
                    wbMessage = new WebBrowser();
                    wbMessage.Name = "wbMessage" + iGrpTagRoutID.ToString().Trim();
                    // A group with card text opens expanded. A group without card text stays
                    // collapsed, and its card is loaded when it is expanded by a click.
                    if (sCardContent != null && sCardContent.ToString().ToString() != string.Empty)
                    {
                        wbMessage.DocumentText = sCardContent.ToString().Trim();
                        nbg.Expanded = true;
                    }
                    else
                    {
                        wbMessage.DocumentText = string.Empty;
                        nbg.Expanded = false;
                    }

                    wbMessage.Dock = DockStyle.Fill;
                    // The browser is the only control added to the container, so it is
                    // Controls[0], the control the MouseUp handler checks and fills.
                    nbcc.Controls.Add(wbMessage);
                    #endregion
                    #endregion
                }
            }
            catch (Exception Ex)
            {
                // The failure is shown as a warning captioned with the application name. Any
                // controls already added stay on the navbar.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Fills a group's card the first time it is opened. The handler acts only on a left click
        /// that lands on a group header while that group is still collapsed, and only if the
        /// routing table has rows.
        /// </summary>
        private void nbcMaster_MouseUp(object sender, MouseEventArgs e)
        {
            int iGrpTagRoutID = -1;
            string sCardContent = string.Empty;
            // The empty catch below swallows any error, so a failed load leaves the card blank and
            // the next expand tries again.
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // CalcHitInfo maps the mouse position to the navbar element under it. The cast
                    // assumes this handler is attached to a NavBarControl.
                    NavBarHitInfo hi = (sender as NavBarControl).CalcHitInfo(new Point(e.X, e.Y));

                    if (hi.InGroupButton)
                    {
                        if (hi.Group.Expanded == false)
                        {
                            if (oDsRouting != null && oDsRouting.Tables.Count > 0 && oDsRouting.Tables[0].Rows.Count > 0)
                            {
                                // The first container control's Text is the "already loaded"
                                // marker. The lookup runs only while it is empty, so each group's
                                // card is built once as long as the built text is non-empty.
                                if (((DevExpress.XtraNavBar.NavBarGroupControlContainer)(hi.Group.ControlContainer)).Controls[0].Text == string.Empty)
                                {
                                    if (hi.Group.Tag != null && hi.Group.Tag.ToString().Trim() != string.Empty)
                                    {
                                        // If Tag is not numeric, TryParse sets the id to 0, and
                                        // FillCardOnExpand then returns an empty card because it
                                        // rejects ids below 1.
                                        int.TryParse(hi.Group.Tag.ToString().Trim(), out iGrpTagRoutID);
                                        FillCardOnExpand(iGrpTagRoutID, ref sCardContent);
                                        // An empty result leaves Text empty, so the next expand of
                                        // this group runs the lookup again.
                                        if (sCardContent != null && sCardContent.ToString().Trim() != string.Empty)
                                            (hi.Group.ControlContainer).Controls[0].Text = sCardContent.ToString().Trim();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// To fill navbar card
        /// </summary>
        /// <param name="iGrpTagRoutID"></param>
        /// <param name="sCardContent"></param>
        private void FillCardOnExpand(int iGrpTagRoutID, ref string sCardContent)
        {
            // Builds the card text for one routing id. It selects rows with that ROUTING_ID and
            // ROUTE_SUB_TYPE 2, writes a header from the first matching row, and then picks
            // attachment and message mode 1, 2 or 3. The mode depends on how many rows match and
            // how many rows the row's FROM_ROUTING_ID matches.
            DataRow[] drSecondStageRow = null;
            DataRow[] drFirstStageRow = null;
            int iFrRoutingId = -1;
            string sStageName = string.Empty;
            int iFrStageId = -1;
            try
            {
                // The output is cleared first, so every early return leaves an empty card. Text
                // appended before an exception stays in the output.
                sCardContent = string.Empty;

                // Non-positive ids, including a Tag that failed to parse, produce an empty card
                // without touching the table.
                if (iGrpTagRoutID < 1) return;
                if (oDsRouting == null || (oDsRouting.Tables.Count < 1 || oDsRouting.Tables[0].Rows.Count < 1)) return;

                //Get second row
                drSecondStageRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iGrpTagRoutID + " AND ROUTE_SUB_TYPE=2");
                // When no row matches, nothing is appended and the card stays empty.
                if (drSecondStageRow != null && drSecondStageRow.Length != 0)
                {
                    // FROM_ROUTING_ID stays -1 when it is blank, and becomes 0 when it is not
                    // numeric. Either value skips the source-routing branches below.
                    if (drSecondStageRow[0]["FROM_ROUTING_ID"] != null && drSecondStageRow[0]["FROM_ROUTING_ID"].ToString().Trim() != string.Empty)
                        int.TryParse(drSecondStageRow[0]["FROM_ROUTING_ID"].ToString().Trim(), out iFrRoutingId);

                    // With a FROM_STAGE_ID, the header uses the stage name looked up for that id
                    // and the row's own subject. Without one, sStageName stays empty and the
                    // subject is a fixed line built from sRefNo.
                    if (drSecondStageRow[0]["FROM_STAGE_ID"] != null && drSecondStageRow[0]["FROM_STAGE_ID"].ToString().Trim() != string.Empty)
                    {
                        int.TryParse(drSecondStageRow[0]["FROM_STAGE_ID"].ToString().Trim(), out iFrStageId);
                        GetFromStageName(iFrStageId, ref sStageName);
                        GetStageName(drSecondStageRow[0], sStageName, ref sCardContent);
                        GetSentDate(drSecondStageRow[0], ref sCardContent);
                        GetSubject(drSecondStageRow[0], ref sCardContent);
                    }
                    else
                    {
                        GetStageName(drSecondStageRow[0], sStageName, ref sCardContent);
                        GetSentDate(drSecondStageRow[0], ref sCardContent);
                        // The fixed subject is appended after two CRLF pairs, behind the stage and
                        // sent-date text already in the card.
                        sCardContent = sCardContent + "\r\n\r\n" + "Subject           : " + "Workflow started for  N'" + sRefNo.ToString().Trim() + "'";
                    }

                    // Example with several rows: routing 42 matches 3 rows and FROM_ROUTING_ID is
                    // 17. If 17 matches 2 or more rows, the card gets mode-3 attachments and
                    // routing 17's message, then returns without CC messages. If 17 matches one
                    // row or none, the card gets mode 1 with routing 42's message plus the CC
                    // messages of 17.
                    if (drSecondStageRow.Length > 1)
                    {
                        if (iFrRoutingId > 0)
                        {
                            // This counts the source routing's own rows with ROUTE_SUB_TYPE 2, not
                            // the current routing's rows. Only a count above one selects mode 3.
                            drFirstStageRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iFrRoutingId + " AND ROUTE_SUB_TYPE=2");
                            if (drFirstStageRow != null && drFirstStageRow.Length > 1)
                            {
                                GetAttachments(drSecondStageRow, ref sCardContent, 3);
                                GetMessage(iFrRoutingId, ref sCardContent, 3, true);
                                return;
                            }
                        }
                        GetAttachments(drSecondStageRow, ref sCardContent, 1);
                        GetMessage(iGrpTagRoutID, ref sCardContent, 1, true);
                        GetCCMessages(iFrRoutingId, ref sCardContent);
                        return;
                    }

                    // With a single matching row, mode 2 is used only when the source routing
                    // matches more than one row. The card then shows the source routing's message
                    // and returns.
                    if (drSecondStageRow.Length == 1)
                    {
                        if (iFrRoutingId > 0)
                        {
                            drFirstStageRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iFrRoutingId + " AND ROUTE_SUB_TYPE=2");
                            if (drFirstStageRow != null && drFirstStageRow.Length > 1)
                            {
                                GetAttachments(drSecondStageRow, ref sCardContent, 2);
                                GetMessage(iFrRoutingId, ref sCardContent, 2, true);
                                return;
                            }
                        }
                    }

                    // This is the default path, reached by a single row without a multi-row
                    // source. It adds mode-1 attachments, this routing's own message, and CC
                    // messages for FROM_ROUTING_ID, which may still be -1 or 0 here.
                    GetAttachments(drSecondStageRow, ref sCardContent, 1);
                    GetMessage(iGrpTagRoutID, ref sCardContent, 1, true);
                    GetCCMessages(iFrRoutingId, ref sCardContent);
                }
            }
            catch (Exception Ex)
            {
                // The error is shown as a warning. sCardContent keeps whatever was appended before
                // the failure, and the caller may still display it.
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// To get the navbar tooltip based on the routing id.
        /// </summary>
        /// <param name="iGrpTagRoutID"></param>
        /// <param name="sToolTip"></param>
        private void GetNavbarToolTip(int iGrpTagRoutID, ref string sToolTip)
        {
            // Builds a navbar tooltip of the form "senders wrote to recipients" for a routing id.
            // It uses the same row selection and the same multi-row tests as FillCardOnExpand.
            DataRow[] drSecondStageRow = null;
            DataRow[] drFirstStageRow = null;
            int iFrRoutingId = -1;
            try
            {
                // The tooltip is cleared first. The empty catch means a failure returns whatever
                // text was built so far, possibly none.
                sToolTip = string.Empty;

                if (iGrpTagRoutID < 1) return;
                if (oDsRouting == null || (oDsRouting.Tables.Count < 1 || oDsRouting.Tables[0].Rows.Count < 1)) return;

                //Get second row
                drSecondStageRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iGrpTagRoutID+ "AND ROUTE_SUB_TYPE=2");
                if (drSecondStageRow != null && drSecondStageRow.Length != 0)
                {
                    if (drSecondStageRow[0]["FROM_ROUTING_ID"] != null && drSecondStageRow[0]["FROM_ROUTING_ID"].ToString().Trim() != string.Empty)
                        int.TryParse(drSecondStageRow[0]["FROM_ROUTING_ID"].ToString().Trim(), out iFrRoutingId);

                    // Several rows with a multi-row source: the tooltip lists the source rows'
                    // recipients, then " wrote to ", then the current rows' recipients. For
                    // example, source rows sent to A and B and current rows sent to C and D give
                    // "A,B wrote to C,D". Without such a source, the tooltip is just "C,D".
                    if (drSecondStageRow.Length > 1)
                    {
                        if (iFrRoutingId > 0)
                        {
                            drFirstStageRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iFrRoutingId + "AND ROUTE_SUB_TYPE=2");
                            if (drFirstStageRow != null && drFirstStageRow.Length > 1)
                            {
                                GetCaptionToolTip(drFirstStageRow, ref sToolTip, 3);

                                // The connector is added only when the source rows produced names,
                                // so an empty source list leaves just the current recipients.
                                if (sToolTip != null && sToolTip.ToString().Trim() != string.Empty)
                                {
                                    sToolTip = sToolTip + " wrote to ";
                                }

                                GetCaptionToolTip(drSecondStageRow, ref sToolTip, 3);
                                return;
                            }
                        }
                        GetCaptionToolTip(drSecondStageRow, ref sToolTip, 1);
                    }

                    else if (drSecondStageRow.Length == 1)
                    {
                        // A single row whose source routing matches more than one row gets a
                        // tooltip that is just the source rows' recipient list.
                        if (iFrRoutingId > 0)
                        {
                            drFirstStageRow = oDsRouting.Tables[0].Select("ROUTING_ID=" + iFrRoutingId + "AND ROUTE_SUB_TYPE=2");
                            if (drFirstStageRow != null && drFirstStageRow.Length > 1)
                            {
                                GetCaptionToolTip(drFirstStageRow, ref sToolTip, 2);
                                return;
                            }
                        }

                        // Otherwise the tooltip comes from the row itself. SENT_BY "X" and SENT_TO
                        // "Y" give "X wrote to Y". A blank SENT_BY gives just "Y", and a blank
                        // SENT_TO leaves "X wrote to ".
                        if (drSecondStageRow[0]["SENT_BY"] != null && drSecondStageRow[0]["SENT_BY"].ToString().Trim() != string.Empty)
                        {
                            sToolTip = drSecondStageRow[0]["SENT_BY"].ToString().Trim()+ " wrote to ";                           
                        }
                        if (drSecondStageRow[0]["SENT_TO"] != null && drSecondStageRow[0]["SENT_TO"].ToString().Trim() != string.Empty)
                        {
                            sToolTip = sToolTip + drSecondStageRow[0]["SENT_TO"].ToString().Trim();
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block releases the local row arrays on every exit path, including
                // the early returns.
                drSecondStageRow = null;
                drFirstStageRow = null;
            }
        }

        /// <summary>
        /// Appends the trimmed SENT_TO values of all rows to sToolTip, joined by commas and with
        /// blank values skipped. For example, " A ", "" and "B" append "A,B". Nothing is appended
        /// for a null or empty array or when every value is blank, and the caller supplies any
        /// separator before the list.
        /// </summary>
        private void GetCaptionToolTip(DataRow[] oRow, ref string sToolTip, int iSendUserCount)
        {
            string sSentTo = string.Empty;
            try
            {
                if (oRow != null && oRow.Length > 0)
                {
                    for (int iCnt = 0; iCnt < oRow.Length; iCnt++)
                    {
                        if (oRow[iCnt]["SENT_TO"] != null && oRow[iCnt]["SENT_TO"].ToString().Trim() != string.Empty)
                        {
                            // The first non-blank value starts the list, so there is no leading
                            // comma. Each later value is added after a comma.
                            if (sSentTo == null || sSentTo.ToString().Trim() == string.Empty)
                                sSentTo = oRow[iCnt]["SENT_TO"].ToString().Trim();
                            else
                                sSentTo = sSentTo + "," + oRow[iCnt]["SENT_TO"].ToString().Trim();
                        }                       
                    }
                    if (sSentTo != null && sSentTo.ToString().Trim() != string.Empty)
                    {
                        sToolTip = sToolTip+sSentTo.ToString().Trim();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                sSentTo = null;
            }
        }

        private void rtbDisableEdit_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // SuppressKeyPress is set for every key, not only Backspace, so the attached
                // control takes no typed input at all.
                e.SuppressKeyPress = true;//To disable backspace
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Links (iType 0) or refers (iType 1) the current object. The method checks the matching
        /// task security right, reads the first row of oDsWFRouting, adds the item through
        /// Add_InWBS, and reloads the workflow when a WBS task id comes back.
        /// </summary>
        private void AddLinkRefer(int iType)
        {
            string sSubject = string.Empty;
            int iDocType = -1;
            int iRouteId = -1;
            Shared.Enumerators.DocumentTaskRevsionData DocRevData = new Shared.Enumerators.DocumentTaskRevsionData();
            int iForRefeReroute = 0;
            int iWBSTaskId = -1;
            int iObjectType = -1;
            int iLinkType = -1;
            string sDocNumber = string.Empty;
            string sClientDocNumber = string.Empty;
            string sVendorDocNumber = string.Empty;
            string sSheetNumber = string.Empty;
            int iAddTask = 0;
            int iStatus = -1;
            string sContent = string.Empty;
            string[] xPath = new string[1];
            string[] xVal = new string[1];
            string sServerDate = string.Empty;
            try
            {

                int iObjId = this.iObjId;

                Shared.NucleusEnumerators.SecurityAccess eUserAccess = Shared.NucleusEnumerators.SecurityAccess.SECURITY_NONE;

                // The security gateway is created on first use and kept in the field for later
                // calls.
                if (oNucSecurity == null)
                    oNucSecurity = new Nucleus_GateWay.cSecurity(ref oTools);
                // For an iType other than 0 or 1 no check runs, so eUserAccess stays SECURITY_NONE
                // and the next test returns.
                if (iType == 0)
                    eSuccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.Task.Security>(iObjId,
                    Shared.NucleusEnumerators.Nucleus_Objects.TASK,
                    Shared.NucleusEnumerators.Task.Security.AUTHORIZED_LINK_DOCUMENT,
                    oTools.LoginName, ref eUserAccess, ref sErr);
                else if (iType == 1)
                    eSuccess = oNucSecurity.CheckSecurity<Shared.NucleusEnumerators.Task.Security>(iObjId,
                    Shared.NucleusEnumerators.Nucleus_Objects.TASK,
                    Shared.NucleusEnumerators.Task.Security.AUTHORIZED_REFERRED_DOCUMENT,
                    oTools.LoginName, ref eUserAccess, ref sErr);


                // Either a non-success return code or no access stops the action. A message
                // appears only when sErr holds text.
                if (eSuccess != Shared.NucleusEnumerators.ReturnCode_Nucleus.ERROR_NONE || eUserAccess == Shared.NucleusEnumerators.SecurityAccess.SECURITY_NONE)
                {
                    if (sErr.Length>0)
                    {
                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return;
                }

                // A refer passes 1 as iForRefeReroute, and a link keeps 0.
                if (iType == 1)
                    iForRefeReroute = 1;

                // All values come from the first routing row only. An empty or missing table makes
                // the action do nothing and show nothing.
                if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
                {
                    
                    // STATUS 3 blocks linking with message M_4213, while referring is still
                    // allowed. A non-numeric status parses to 0.
                    int.TryParse(oDsWFRouting.Tables[0].Rows[0]["STATUS"].ToString(),out iStatus);                                      

                    if (iType == 0 && iStatus == 3)
                    {
                        MessageBox.Show(MsgManager.GetMessage("M_4213"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // ORDER_ID is passed as the route id and DOC_GENO_KEY as the document type.
                    // Non-numeric values become 0.
                    int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ORDER_ID"].ToString(), out iRouteId);
                    int.TryParse(oDsWFRouting.Tables[0].Rows[0]["DOC_GENO_KEY"].ToString(), out iDocType);

                    // A refer sends empty document, sheet, client and vendor numbers. A link sends
                    // the values from the routing row.
                    if (iType == 1)
                    {
                        sDocNumber = "";
                        sSheetNumber = "";
                        sClientDocNumber = "";
                        sVendorDocNumber = "";
                    }
                    else
                    {
                        sDocNumber = oDsWFRouting.Tables[0].Rows[0]["DOC_NO"].ToString();
                        sSheetNumber = oDsWFRouting.Tables[0].Rows[0]["SHEET_NO"].ToString();
                        sClientDocNumber = oDsWFRouting.Tables[0].Rows[0]["CLIENT_DOC_NO"].ToString();
                        sVendorDocNumber = oDsWFRouting.Tables[0].Rows[0]["VENDOR_DOC_NO"].ToString();
                    }

                    int.TryParse(oDsWFRouting.Tables[0].Rows[0]["SEQUENCE"].ToString(), out iLinkType);
                    int.TryParse(oDsWFRouting.Tables[0].Rows[0]["MIN_VALUE"].ToString(), out iObjectType);

                    // Only a link sets iAddTask to 1.
                    if (iType == 0)
                    {
                        iAddTask = 1;
                    }

                    oTools.GetDate(ref sServerDate, ref sErr);

                    // Add_InWBS must return 1. Any other result throws with sSubject as the
                    // message, which the catch logs and then shows. On success, iWBSTaskId
                    // receives the new task id.
                    if(oTools.oIShowObj.Add_InWBS(iObjId, iRouteId, ref iWBSTaskId, DocRevData, iForRefeReroute, iDocType, sDocNumber, sClientDocNumber, sVendorDocNumber, sSheetNumber, false, iAddTask, sContent, ref sSubject)!=1)
                        throw new Exception(sSubject);
                    
                    // The workflow is reloaded only when a positive WBS task id came back.
                    if (iWBSTaskId > 0)
                    {
                        LoadWF();
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logging has its own try so that a logging failure still lets the warning appear.
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "AddLinkRefer", this.Name, "Workflow");
                }
                catch
                {
                }
                MessageBox.Show(Ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                sSubject = null;
                sDocNumber = null;
                sClientDocNumber = null;
                sVendorDocNumber = null;
                sSheetNumber = null;
                sContent = null;
                xPath = null;
                xVal = null;
                sServerDate = null;
            }
        }
        
        /// <summary>
        /// The menu handlers below each pass one fixed code and swallow any exception. AddLinkRefer
        /// and the attachment path report their own failures before that point.
        /// </summary>
        private void tsmiLink_Click(object sender, EventArgs e)
        {
            try
            {
                AddLinkRefer(0);
            }
            catch
            {
            }
        }

        private void tsmiRefer_Click(object sender, EventArgs e)
        {
            try
            {
                AddLinkRefer(1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Attachment codes pass through AddAtachments to CallAttachUI. There, 14 and 15 go to
        /// AddReferencedDocument, and every other handled code is passed to AddAssociatedDocument
        /// as the association type.
        /// </summary>
        private void tsmiSpector_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(4);
            }
            catch
            {
            }
        }

        private void tsmiAttachment_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(6);
            }
            catch
            {
            }
        }

        private void tsmiComments_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(1);
            }
            catch
            {
            }
        }

        private void tsmiClientComments_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(11);
            }
            catch
            {
            }
        }

        private void tsmiMarkups_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(0);
            }
            catch
            {
            }
        }

        private void tsmiSquadChkCmnts_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(10);
            }
            catch
            {
            }
        }

        private void tsmiReferredDocumentExisting_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(14);
            }
            catch
            {
            }
        }

        /// <summary>
        /// This item passes the same code 11 as tsmiClientComments_Click, so both menu items do the
        /// same thing.
        /// </summary>
        private void tsmiClientCommentsNew_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(11);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Code 16 follows the AddAssociatedDocument path in CallAttachUI.
        /// </summary>
        private void tsmiClientCommentsExisting_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(16);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Code 15 becomes AddReferencedDocument(0) in CallAttachUI, while code 14 from the
        /// Existing item becomes AddReferencedDocument(1).
        /// </summary>
        private void tsmiReferredDocumentNew_Click(object sender, EventArgs e)
        {
            try
            {
                AddAtachments(15);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks that the current object can take attachments before CallAttachUI runs. A "TSK"
        /// object needs at least one WBS_OBJECTS row with LINK_TYPE 0, a "DOC" object needs a
        /// positive iObjId, and any other type does nothing. The whole check requires a non-empty
        /// oDsWFRouting.
        /// </summary>
        private void AddAtachments(int iAttachType)
        {
            int iViewerType = -1;
            string[] sTaskCount = new string[1];
            DataSet oDsCount = new DataSet();
            int iRetVal = -1;
            int iCount = -1;
            try
            {

                if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
                {
                    switch (sObjType.ToString().Trim())
                    {
                        case "TSK":

                            // The query counts the task's LINK_TYPE 0 rows, with iObjId
                            // concatenated as an integer, and returns the total in the COUNT
                            // column.
                            sTaskCount[0] = "*,SELECT COUNT(TASK_ID) AS COUNT FROM WBS_OBJECTS WHERE LINK_TYPE = 0 AND TASK_ID = " + iObjId;
                            iRetVal = oTools.GetData(oTools.Native, sTaskCount, ref oDsCount, ref sErr);

                            // When the query fails or returns no row, nothing happens and no
                            // message is shown.
                            if (iRetVal > 0 && oDsCount != null && oDsCount.Tables.Count > 0)
                            {

                                if (oDsCount.Tables[0].Rows.Count > 0)
                                {
                                    int.TryParse(oDsCount.Tables[0].Rows[0]["COUNT"].ToString(), out iCount);

                                    // A count of 0 shows information message M_4632 instead of
                                    // opening the attachment flow.
                                    if (iCount < 1)
                                        MessageBox.Show(MsgManager.GetMessage("M_4632"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    else
                                        CallAttachUI(iAttachType);
                                }

                            }

                            break;

                        case "DOC":

                            // A "DOC" object with no positive id shows message M_4631.
                            if (iObjId > 0)
                                CallAttachUI(iAttachType);
                            else
                                MessageBox.Show(MsgManager.GetMessage("M_4631"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;

                        // Unknown object types are ignored without a message.
                        default: break;

                    }

                }
            }
            catch
            {
            }
            finally
            {
                sTaskCount = null;
                oDsCount = null;
             
            }
        }

        /// <summary>
        /// Reads RUN_ID, ROUTING_ID and ROUTING_SUB_ID from the first routing row and dispatches on
        /// the attach code. Blank values stay -1 and non-numeric values become 0. The local sErr
        /// hides the form field of the same name.
        /// </summary>
        private void CallAttachUI(int iAttachType)
        {
            string sErr = string.Empty;
            int iRunId = -1;
            int iRoutingId = -1;
            int iRoutingSubId = -1;

            try
            {
                if (oDsWFRouting != null && oDsWFRouting.Tables.Count > 0 && oDsWFRouting.Tables[0].Rows.Count > 0)
                {
                    if (oDsWFRouting.Tables[0].Rows[0]["RUN_ID"] != null && oDsWFRouting.Tables[0].Rows[0]["RUN_ID"].ToString().Trim() != string.Empty)
                        int.TryParse(oDsWFRouting.Tables[0].Rows[0]["RUN_ID"].ToString().Trim(), out  iRunId);

                    if (oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"] != null && oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString().Trim() != string.Empty)
                        int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_ID"].ToString().Trim(), out  iRoutingId);

                    if (oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"] != null && oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString().Trim() != string.Empty)
                        int.TryParse(oDsWFRouting.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString().Trim(), out  iRoutingSubId);



                    // Codes 0, 1, 4, 6, 10, 11 and 16 call AddAssociatedDocument with that same
                    // code. A result below 1 throws sErr, the empty catch swallows it, and LoadWF
                    // is skipped. AddAssociatedDocument has usually shown its own message by then.
                    switch (iAttachType)
                    {
                        case 4:

                            if (AddAssociatedDocument(sObjType.ToString().Trim(), iRunId, iRoutingId, iRoutingSubId, 4, ref sErr) < 1)
                                throw new Exception(sErr);
                            break;

                        case 6:

                            if (AddAssociatedDocument(sObjType.ToString().Trim(), iRunId, iRoutingId, iRoutingSubId, 6, ref sErr) < 1)
                                throw new Exception(sErr);
                            break;

                        case 1:

                            if (AddAssociatedDocument(sObjType.ToString().Trim(), iRunId, iRoutingId, iRoutingSubId, 1, ref sErr) < 1)
                                throw new Exception(sErr);
                            break;

                        case 11:

                            if (AddAssociatedDocument(sObjType.ToString().Trim(), iRunId, iRoutingId, iRoutingSubId, 11, ref sErr) < 1)
                                throw new Exception(sErr);
                            break;

                        case 0:

                            if (AddAssociatedDocument(sObjType.ToString().Trim(), iRunId, iRoutingId, iRoutingSubId, 0, ref sErr) < 1)
                                throw new Exception(sErr);
                            break;

                        case 10:

                            if (AddAssociatedDocument(sObjType.ToString().Trim(), iRunId, iRoutingId, iRoutingSubId, 10, ref sErr) < 1)
                                throw new Exception(sErr);
                            break;

                        case 14:
                            AddReferencedDocument(1);
                            break;

                        case 15:
                            AddReferencedDocument(0);
                            break;

                        case 16:

                            if (AddAssociatedDocument(sObjType.ToString().Trim(), iRunId, iRoutingId, iRoutingSubId, 16, ref sErr) < 1)
                                throw new Exception(sErr);
                            break;

                    }

                    // The workflow reloads after any case that did not throw, including codes that
                    // match no case.
                    LoadWF();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns 1 when the association is saved and -1 otherwise. A "DOC" object is associated
        /// directly. A "TSK" object first resolves one linked engineering document, associates that
        /// document, and then updates its client comments as correspondence of the task. Other
        /// types return -1 silently, and exceptions are not caught here.
        /// </summary>
        private int AddAssociatedDocument(string vsObjectType, int viRunId, int viRoutingId, int viRoutingSubId, int iAssoType, ref string rsErr)
        {
            DataSet oDsAssoSchema = new DataSet();
            int iRetVal = -1;
            int iSelectedEngineeringDocID = -1;
            string[] sRoutes = new string[2];
            int iWbsCount = -1;
            DataSet oDsWbs = new DataSet();

            try
            {
                if (vsObjectType.Trim().Equals("DOC"))//OBJ_DOC_VERSION
                {
                    rsErr = string.Empty;

                    if (FillAssoSchema(iObjId, viRunId, viRoutingId, viRoutingSubId, ref oDsAssoSchema, ref rsErr) != 1)
                    {
                        MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return iRetVal;
                    }

                    // FillAssoSchema and then the save must both return 1. Either failure shows
                    // rsErr and returns -1.
                    if (oTools.oIShowObj.AddAssociatedDocument(iObjId, iAssoType, oDsAssoSchema, ref rsErr, 1) != 1)
                    {
                        MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return iRetVal;
                    }
                    iRetVal = 1;
                }
                else if (vsObjectType.Trim().Equals("TSK"))
                {
                    // Table 0 holds the task's linked documents (LINK_TYPE 0, OBJECT_TYPE 0).
                    // Table 1 holds all of the task's WBS objects.
                    sRoutes[0] = string.Format("*,SELECT OBJECT_ID FROM WBS_OBJECTS WHERE TASK_ID = {0} AND LINK_TYPE = 0 AND OBJECT_TYPE=0", iObjId);
                    sRoutes[1] = string.Format("*,SELECT OBJECT_ID,OBJECT_TYPE,LINK_TYPE FROM WBS_OBJECTS WHERE TASK_ID = {0} ", iObjId);

                    iWbsCount = oTools.GetData(oTools.Native, sRoutes, ref oDsWbs, ref sErr);

                    // At least one linked document is required. Otherwise message M_1934 is shown
                    // and -1 returned.
                    if (iWbsCount > 0 && oDsWbs != null && oDsWbs.Tables.Count > 0 && oDsWbs.Tables[0].Rows.Count > 0)
                    {
                        // The choice is based on table 1. If the task has more than one WBS object
                        // of any kind, the user picks one, and the dialog's -1 returns silently.
                        // For example, one linked document plus one other object still opens the
                        // dialog, while a single object takes table 0's first id.
                        if (oDsWbs.Tables[1].Rows.Count > 1)
                        {
                            iSelectedEngineeringDocID = GetDocIDFromMultipleWindow();
                            if (iSelectedEngineeringDocID == -1)
                                return iRetVal;
                        }
                        else
                        {
                             int.TryParse(oDsWbs.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iSelectedEngineeringDocID);
                        }

                        rsErr = string.Empty;

                        if (FillAssoSchema(iSelectedEngineeringDocID, viRunId, viRoutingId, viRoutingSubId, ref oDsAssoSchema, ref rsErr) != 1)
                        {
                            MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return iRetVal;
                        }

                        bool bIsLkRef = true;

                        // Saving the association for the chosen document must return 1 before the
                        // correspondence update runs.
                        if (oTools.oIShowObj.AddAssociatedDocument(iSelectedEngineeringDocID, iAssoType, oDsAssoSchema, ref rsErr, 1) != 1)
                        {
                            MessageBox.Show(rsErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return iRetVal;
                        }
                        if (bIsLkRef)
                        {
                            DocumentTools oDocTools = new DocumentTools(ref oTools);

                            // The client-comment correspondence update runs only after the
                            // association was saved.
                            oDocTools.UpdateClientCommentAsCorrespondence(iSelectedEngineeringDocID, iObjId);
                        }
                            iRetVal = 1;
                    }
                    else
                    {
                        MessageBox.Show(MsgManager.GetMessage("M_1934"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        iRetVal = -1;
                    }
                }
            }
            finally
            {
                oDsAssoSchema = null;
                // oDsWbs is disposed on every exit, including the early returns above, while the
                // schema set is only released.
                oDsWbs.Dispose();
            }
            return iRetVal;
        }

        /// <summary>
        /// Shows the selection dialog modally and returns the SelectedDocId it leaves in the shared
        /// oData object. -1 is returned only when showing the dialog throws.
        /// </summary>
        private int GetDocIDFromMultipleWindow()
        {
            int iRetVal = -1;
            cDataTransferObjects oData = new cDataTransferObjects();
            frmSelectLinkReferDoc ofrm = new frmSelectLinkReferDoc(ref oTools, iObjId, ref oData);
            try
            {
                ofrm.ShowDialog();
                return oData.SelectedDocId;
            }
            catch (Exception)
            {
                return iRetVal;
            }
            finally
            {
                oData = null;
                ofrm = null;
            }
        }

        /// <summary>
        /// Gets the association schema and adds one row with IDOC_ID, RUN_ID, ROUTING_ID and
        /// ROUTING_SUB_ID. It returns 1 on success. It returns -1 when no table comes back or any
        /// step throws, and rsErr may then hold the schema call's text.
        /// </summary>
        private int FillAssoSchema(int viSelectedObjId, int viRunId, int viRoutingId, int viRoutingSubId, ref DataSet oDsAssoSchema, ref string rsErr)
        {
            DataRow oRDsAssoResult = null;
            int iRetVal = -1;

            try
            {
                oTools.oIShowObj.GetAssociatedSchema(ref oDsAssoSchema, ref rsErr);

                if (oDsAssoSchema != null && oDsAssoSchema.Tables.Count > 0)
                {
                    oRDsAssoResult = oDsAssoSchema.Tables[0].NewRow();

                    oRDsAssoResult["IDOC_ID"] = viSelectedObjId;
                    oRDsAssoResult["RUN_ID"] = viRunId;
                    oRDsAssoResult["ROUTING_ID"] = viRoutingId;
                    oRDsAssoResult["ROUTING_SUB_ID"] = viRoutingSubId;

                    oDsAssoSchema.Tables[0].Rows.Add(oRDsAssoResult);
                    // AcceptChanges commits the new row, so it reaches AddAssociatedDocument in
                    // Unchanged state rather than Added.
                    oDsAssoSchema.AcceptChanges();

                    iRetVal = 1;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                oRDsAssoResult = null;
            }
            return iRetVal;
        }

        /// <summary>
        /// Toggles the legend box. It is repositioned only when it becomes visible, and errors are
        /// logged rather than shown.
        /// </summary>
        private void lblShowLegends_Click(object sender, EventArgs e)
        {
            try
            {
                if (gbLegends.Visible == false)
                {
                    gbLegends.Visible = true;
                }
                else
                {
                    gbLegends.Visible = false;
                }
                if (gbLegends.Visible)
                {
                    ManageLegendsPosition();
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "lblShowLegends_Click ", this.Name, " Workflow");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Places the legend box in the bottom-right of afWFPreview, 35 pixels from the right edge
        /// and 20 from the bottom. For example, an 800 by 600 preview with a 320 by 80 box gives
        /// location (445, 500).
        /// </summary>
        private void ManageLegendsPosition()
        {
            try
            {
                if (gbLegends.Visible)
                {
                    // SetLegendVisibility runs first so that its fixed width of 320 is already set
                    // when the x position is computed from gbLegends.Width.
                    SetLegendVisibility();
                    int ixPos = -1, iyPos = -1;
                    iyPos = afWFPreview.Height - (gbLegends.Height + 20);
                    ixPos = afWFPreview.Width - (gbLegends.Width + 35);
                    Point p = new Point(ixPos, iyPos);
                    gbLegends.Location = p;
                    gbLegends.BringToFront();
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "ManageLegendsPosition", this.Name, "Workflow");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Shows the guided label set when isGuided is 1 and the unguided set for any other value.
        /// lblUnguidedRecall is hidden in both cases. The empty catch hides failures.
        /// </summary>
        private void SetLegendVisibility()
        {
            try
            {
                gbLegends.Width = 320;
                if (isGuided == 1)
                {
                    lblUnguidedRecall.Visible = false;
                    lblUnguidedFwd.Visible = false;
                    lblUnguidedClosed.Visible = false;
                    lblUnguidedOpen.Visible = false;

                    lblGuidedCurrTxt.Visible = true;
                    lblGuidedCurrImage.Visible = true;
                    lblGuidedCompletedTxt.Visible = true;
                    lblGuidedCompletdImg.Visible = true;
                    lblGuidedUnprocsedTxt.Visible = true;
                    lblGuidedUnProcesdImage.Visible = true;
                }
                else
                {
                    lblUnguidedRecall.Visible = false;
                    lblUnguidedFwd.Visible = true;
                    lblUnguidedClosed.Visible = true;
                    lblUnguidedOpen.Visible = true;
                    // In unguided mode the unguided labels are docked left inside the legend box.
                    lblUnguidedOpen.Dock = DockStyle.Left;
                    lblUnguidedClosed.Dock = DockStyle.Left;
                    lblUnguidedFwd.Dock = DockStyle.Left;
                    lblUnguidedRecall.Dock = DockStyle.Left;

                    lblGuidedCurrTxt.Visible = false;
                    lblGuidedCurrImage.Visible = false;
                    lblGuidedCompletedTxt.Visible = false;
                    lblGuidedCompletdImg.Visible = false;
                    lblGuidedUnprocsedTxt.Visible = false;
                    lblGuidedUnProcesdImage.Visible = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only a borderless label gets the highlight colors. A label with a border keeps its
        /// colors on hover.
        /// </summary>
        private void lblMessage_MouseEnter(object sender, EventArgs e)
        {
            if (lblMessage.BorderStyle == BorderStyle.None)
            {
                lblMessage.BackColor = SystemColors.HotTrack;
                lblMessage.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// The text always returns to black. The background goes back to Transparent for a
        /// borderless label and to the Control color otherwise.
        /// </summary>
        private void lblMessage_MouseLeave(object sender, EventArgs e)
        {
            lblMessage.ForeColor = Color.Black;
            if (lblMessage.BorderStyle == BorderStyle.None)
                lblMessage.BackColor = Color.Transparent;
            else
                lblMessage.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// These link-style labels show Highlight text while hovered and return to ControlText when
        /// the mouse leaves.
        /// </summary>
        private void lblWorkflowPreview_MouseEnter(object sender, EventArgs e)
        {
            lblWorkflowPreview.ForeColor = SystemColors.Highlight;
        }

        private void lblWorkflowPreview_MouseLeave(object sender, EventArgs e)
        {
            lblWorkflowPreview.ForeColor = SystemColors.ControlText;
        }

        private void lblRecentChanges_MouseEnter(object sender, EventArgs e)
        {
            lblRecentChanges.ForeColor = SystemColors.Highlight;
        }

        private void lblRecentChanges_MouseLeave(object sender, EventArgs e)
        {
            lblRecentChanges.ForeColor = SystemColors.ControlText;
        }

        private void lblShowLegends_MouseEnter(object sender, EventArgs e)
        {
            lblShowLegends.ForeColor = SystemColors.Highlight;
        }

        private void lblShowLegends_MouseLeave(object sender, EventArgs e)
        {
            lblShowLegends.ForeColor = SystemColors.ControlText;
        }

        /// <summary>
        /// A double-click anywhere on the attachments grid calls ViewDocuments, and any error it
        /// raises is swallowed.
        /// </summary>
        private void grdAttachMents_DoubleClick(object sender, EventArgs e)
        {
            try
            {

                ViewDocuments();
            }
            catch
            {
            }
        }
    }
}
