/*
 * Shows a grid of documents and routes the ones the user selects in bulk through the workflow
 * engine, reporting any that could not be sent. The Load handler binds the grid to the caller's
 * dataset, and the Send button gathers the selected rows and hands them to Route_Selected.
 * Route_Selected runs the lookup queries and checks stage and sequence rules. It then either
 * routes the documents directly or, when a linked task run exists, passes control to Route_Tasks,
 * which routes the tasks instead. After routing, the Send handler removes rows that are no longer
 * pending from the grid and closes the form once none remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Shared;
using WMsg;
using Nucleus_GateWay;
using Utilities;
using DevExpress.XtraGrid.Views.Grid;


namespace Workflow
{
    public partial class frmBulkRouteSelection : Form
    {
        private Tools oTools;
        /// <summary>
        /// Holds the caller's dataset; its first table backs the grid, so rows that btnRoute_Click
        /// removes also disappear from the caller's table, which is the same object.
        /// </summary>
        private DataSet oDsDocDetails;
        private string sObjectType;
        public frmBulkRouteSelection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Use this overload to open the form: Load and the routing methods read oDsDocDetails and
        /// oTools, which only this constructor sets.
        /// </summary>
        public frmBulkRouteSelection(DataSet oDsDocDetails, string sObjectType, ref Tools roTools)
        {
            InitializeComponent();
            this.oDsDocDetails = oDsDocDetails;
            this.sObjectType = sObjectType;
            oTools = roTools;
        }

        /// <summary>
        /// Binds the grid and hides the two key columns; OBJECT_ID and ROUTING_ID stay in the data
        /// because the Send handler reads them from the selected rows.
        /// </summary>
        private void frmBulkRouteSelection_Load(object sender, EventArgs e)
        {
            // Binding to the DefaultView rather than the table lets the Send handler cast
            // DataSource back to DataView and reach the underlying table.
            this.gcBulkRoute.DataSource = oDsDocDetails.Tables[0].DefaultView;

            if (this.gvBulkRoute.Columns["OBJECT_ID"] != null)
            { this.gvBulkRoute.Columns["OBJECT_ID"].Visible = false; }

            if (this.gvBulkRoute.Columns["ROUTING_ID"] != null)
            { this.gvBulkRoute.Columns["ROUTING_ID"].Visible = false; }

            // The team column is grouped under whichever of the two spellings exists, the first
            // one taking priority; if neither exists, the grid stays ungrouped.
            if (this.gvBulkRoute.Columns["WorkFlow Team"] != null)
            { this.gvBulkRoute.Columns["WorkFlow Team"].Group(); }
            else if (this.gvBulkRoute.Columns["Workflow Team"] != null)
            { this.gvBulkRoute.Columns["Workflow Team"].Group(); }
        }

        /// <summary>
        /// Routes the selected rows, then prunes the grid. With nothing selected it does nothing.
        /// Any exception is only logged, so the user sees no message in that case.
        /// </summary>
        private void btnRoute_Click(object sender, EventArgs e)
        {
            DataSet oDsSelectedObjects = new DataSet();
            DataSet oDsRouteCheck = new DataSet();
            string sErr = "";
            string[] sSQL = new string[1];
            int iReturnValue = -1;

            try
            {
                if (this.gvBulkRoute.SelectedRowsCount > 0)
                {
                    DocumentTools oDocTools = new DocumentTools(ref oTools);
                    // Fills oDsSelectedObjects from the focused grid view using OBJECT_ID as the
                    // key; the loop below reads OBJECT_ID and ROUTING_ID from its first table.
                    oDocTools.GetGridsSelectedObjectsAndGroupedObjects(gcBulkRoute.FocusedView as GridView, "OBJECT_ID", ref oDsSelectedObjects);

                    // A result below 1, including the -1 that Route_Selected returns from its
                    // catch block, shows the error text that Route_Selected placed in sErr.
                    if (Route_Selected(oDsSelectedObjects, ref sErr) < 1)
                    {
                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        DataTable dt = ((DataView)gcBulkRoute.DataSource).Table;
                        // For each selected row, checks whether its routing now has history that
                        // is no longer in the pending state (STATUS 0). Only then is the row
                        // dropped from the grid, so rows still pending for this user stay visible.
                        foreach (DataRow dr in oDsSelectedObjects.Tables[0].Rows)
                        {
                            int iRoutingId = Convert.ToInt32(dr["ROUTING_ID"].ToString());
                            sSQL[0] = "*, SELECT STATUS FROM WF_RUN_ROUTING_HISTORY WHERE STATUS <> 0 AND ROUTING_ID=" + iRoutingId.ToString();
                            // The same oDsRouteCheck is passed on every pass of the loop; a failed
                            // query leaves that row in the grid.
                            iReturnValue = oTools.GetData(oTools.Native, sSQL, ref oDsRouteCheck, ref sErr);

                            if (iReturnValue == (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.Success)
                            {
                                if (oDsRouteCheck != null && oDsRouteCheck.Tables.Count > 0 && oDsRouteCheck.Tables[0].Rows.Count > 0)
                                {
                                    // Only the first grid row with a matching OBJECT_ID is
                                    // removed; for example, if OBJECT_ID 42 appears twice, one
                                    // copy remains.
                                    DataRow[] drRemove = dt.Select("OBJECT_ID=" + dr["OBJECT_ID"].ToString());
                                    if (drRemove != null && drRemove.Length > 0)
                                        dt.Rows.Remove(drRemove[0]);
                                }
                            }
                        }
                        // Commits the removals so that Rows.Count below counts only surviving
                        // rows, not rows marked as deleted.
                        dt.AcceptChanges();
                        if (dt.Rows.Count == 0)
                        {
                            MessageBox.Show("Documents are routed successfully.", oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            this.Close();
                        }
                        // Rebinds the grid to the pruned table so the remaining rows are
                        // redisplayed.
                        gcBulkRoute.DataSource = dt.DefaultView;
                    }

                    
                }
            }
            catch (Exception Ex)
            {
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Workflow");
                }
                catch
                {
                }
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Routes the documents in oDsDoc's first table for the logged-in user and returns a
        /// gateway return code, or -1 if anything throws. On failure, sErr carries the exception
        /// message. If the table has no rows, no query runs and the initial value 1 is returned.
        /// </summary>
        private int Route_Selected(DataSet oDsDoc, ref string sErr)
        {
            string sObjIDs = string.Empty;
            string[] sSQL = null;
            int iReturn = 1;
            int iTotalCount = 0;
            int iCount = 0;
            bool blnFailed = false;
            DataSet oDsData = new DataSet();
            // Works on a copy so that the column rename further down leaves the caller's dataset
            // untouched.
            DataSet oDsIdocs = oDsDoc.Copy();
            DataSet oDsOut = new DataSet();
            DataSet oDs = new DataSet();
            DataTable oDTError = new DataTable();
            DataRow dr = null;
            DataRow[] aFailed = null;
            DataRow[] aRoutedSuccess = null;
            // Receives the sequence status from IsLastUserInSequence for each row in the loop
            // further down.
            cWorkFlow.SequenceStatus enmSequenceSt = cWorkFlow.SequenceStatus.NonLastUser;
            bool tasksPresent = false;

            try
            {
                // Four query slots; the code reads result table i as the answer to sSQL[i]. The
                // fourth slot stays null until a linked task is found.
                sSQL = new string[4];
                // Builds a comma-separated id list and a count. For example, OBJECT_IDs 5 and 9
                // give "5,9," and iTotalCount 2; the trailing comma is trimmed below.
                foreach (DataRow dRow in oDsDoc.Tables[0].Rows)
                {
                    sObjIDs = sObjIDs + dRow["OBJECT_ID"].ToString() + ",";
                    iTotalCount++;
                }
                if (sObjIDs != string.Empty)
                {
                    sObjIDs = sObjIDs.Substring(0, sObjIDs.Length - 1);
                    // Query 0 returns the pending (STATUS 0) routing history rows sent to the
                    // login user for the listed DOC objects. Each row is joined to stage settings,
                    // document and order details. MIN_VALUE is the smallest pending SEQUENCE on
                    // the same routing.
                    sSQL[0] = "*,SELECT WS.*, WTSD.STAGE_NAME,WTM.WF_ID, WTSD.APPROVAL_OF_STAGE, " +
                        "WTSD.APPROVAL_OF_PARALLEL_STAGES, WTSD.ACCEPTED, WTSD.REJECTED,  " +
                        "WTSD.MOREINFO, WTSD.TIME_ALLOT, WTSD.STAGE_TYPE, WTSD.IS_COND, " +
                        "DOCDETAILS_VIEW.*, ORDER_MASTER.* " +
                        "FROM (SELECT     WR.OBJECT_TYPE, WR.OBJECT_ID, WFRH.ROUTING_ID, " +
                        "WFRH.ROUTING_SUB_ID ,WFRH.ROUTE_SUB_TYPE, WFRH.RUN_ID, " +
                        "WFRH.GUIDED_UNGUIDED,  WFRH.SENT_BY, WFRH.SENT_DATE, WFRH.FROM_STAGE_ID, " +
                        "WRSS.IS_EXTERNAL, WFRH.SENT_TO_STAGE_ID, WFRH.SENT_TO,  ISNULL(MCM.MESSAGE_CONTENT,WFRH.ROUTING_COMMENTS) ROUTING_COMMENTS, WFRH.USR_ACCESS, WFRH.REQUEST, WFRH.PROGRESS_MODE, WRSS.STAGE_ID,  " +
                        "WFRH.PROGRESS_AND_CLOSURE, WR.WF_TEAM_ID, WR.GUIDED_UNGUIDED AS OBJECT_GUID_UNGUIDED, " +
                        "WFRH.DUE_DATE, SEQUENCE, " +
                        "(SELECT MIN(SEQUENCE) FROM WF_RUN_ROUTING_HISTORY I " +
                        " WHERE I.ROUTING_ID =WFRH.ROUTING_ID AND STATUS = 0) MIN_VALUE " +
                        " FROM WF_RUN_ROUTING_HISTORY WFRH "+
                        " OUTER APPLY(SELECT MESSAGE_CONTENT FROM MESSAGE_CONTENT_MASTER "+
                        " WHERE MESSAGE_CONTENT_ID=WFRH.ROUTING_COMMENTS_ID\t)MCM INNER JOIN WF_RUN_STAGE_STATUS WRSS ON WFRH.ROUTING_ID = " +
                        "WRSS.ROUTING_ID INNER JOIN WF_RUN WR ON WFRH.RUN_ID = WR.RUN_ID " +
                        "WHERE WFRH.SENT_TO =  N'" + oTools.CompileSQL(oTools.LoginName) + "' " +
                        "AND WFRH.STATUS = 0 AND WR.OBJECT_TYPE = 'DOC' " +
                        "AND WR.OBJECT_ID IN (" + sObjIDs + ")) WS " +
                        "LEFT OUTER JOIN DOCDETAILS_VIEW ON WS.OBJECT_ID = DOCDETAILS_VIEW.IDOC_ID " +
                        "LEFT OUTER JOIN ORDER_MASTER ON DOCDETAILS_VIEW.ORDER_ID = ORDER_MASTER.ORDER_ID " +
                        "LEFT OUTER JOIN WF_TEAM_STAGE_DET WTSD ON WS.WF_TEAM_ID = WTSD.WF_TEAM_ID AND " +
                        "WS.STAGE_ID = WTSD.STAGE_ID " +
                        "LEFT OUTER JOIN WF_TEAM_MST WTM ON WS.WF_TEAM_ID = WTM.WF_TEAM_ID";
                    // Query 1 returns the login user's transmittal-queue entries with STATUS below
                    // 2. A history row qualifies when its sub id falls in the half-open range from
                    // NEXT_ROUTING_SUB_ID up to NEXT_ROUTING_SUB_ID plus NEXT_STAGE_USER_COUNT.
                    // For example, start 3 and count 2 accept sub ids 3 and 4.
                    sSQL[1] = "*, SELECT TRANS_QUEUE.OBJECT_ID , 'DOC' OBJECT_TYPE, " +
                        " TRANS_QUEUE.QUEUE_ID , TRANS_QUEUE.QUEUE_TYPE, TRANS_QUEUE.STATUS, " +
                        " TRANS_QUEUE.RUN_ID, TRANS_QUEUE.NEXT_ROUTING_ID, TRANS_QUEUE.ROUTING_SUB_IDS   FROM " +
                        " (SELECT T3.* FROM (SELECT T1.*, T2.ROUTING_SUB_ID ROUTING_SUB_IDS, SENT_TO " +
                        " FROM TRANS_QUEUE T1 INNER JOIN (SELECT RUN_ID,ROUTING_ID,ROUTING_SUB_ID, SENT_TO " +
                        " FROM  " +
                        "  WF_RUN_ROUTING_HISTORY R1 WHERE " +
                        " STATUS = 0 AND SENT_TO =  N'" + oTools.CompileSQL(oTools.LoginName) + "' " +
                        " AND EXISTS (SELECT QUEUE_ID FROM TRANS_QUEUE R2 WHERE " +
                        " R1.RUN_ID = R2.RUN_ID  AND R1.ROUTING_ID = R2.NEXT_ROUTING_ID AND R1.ROUTING_SUB_ID >= R2.NEXT_ROUTING_SUB_ID " +
                        " AND R1.ROUTING_SUB_ID < R2.NEXT_ROUTING_SUB_ID + R2.NEXT_STAGE_USER_COUNT AND STATUS < 2 " +
                        " )) T2  ON T1.RUN_ID = T2.RUN_ID AND T1.NEXT_ROUTING_ID = T2.ROUTING_ID) T3 " +
                        " WHERE ROUTING_SUB_IDS >= NEXT_ROUTING_SUB_ID AND ROUTING_SUB_IDS <  NEXT_ROUTING_SUB_ID " +
                        " + NEXT_STAGE_USER_COUNT AND STATUS < 2 ) TRANS_QUEUE WHERE (TRANS_QUEUE.SENT_TO =  N'" + oTools.CompileSQL(oTools.LoginName) + "') " +
                        " AND (TRANS_QUEUE.OBJECT_TYPE = 'DOC') " +
                        " AND (TRANS_QUEUE.STATUS < 2) ";
                    // Query 2 lists the distinct tasks linked to the selected documents through
                    // WBS_OBJECTS (object type 0, link type 0) that have their own TSK workflow
                    // run.
                    sSQL[2] = "*, SELECT DISTINCT TASK_ID FROM WBS_OBJECTS WO INNER JOIN WF_RUN WR ON WR.OBJECT_ID=WO.TASK_ID " +
                        "WHERE WO.OBJECT_TYPE=0 AND WO.LINK_TYPE=0" +
                        "    AND WO.OBJECT_ID IN(" + sObjIDs + ") AND WR.OBJECT_TYPE='TSK' ";

                    iReturn = oTools.GetData(oTools.Native, sSQL, ref oDsData, ref sErr);

                    // A failed lookup is turned into an exception, so the catch block below
                    // returns -1 with the gateway's message.
                    if (iReturn != (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.Success)
                        throw new Exception(sErr);

                    if (oDsData != null && oDsData.Tables.Count > 2 && oDsData.Tables[2].Rows.Count > 0)
                    {
                        int iCOunt = oDsData.Tables[2].Rows.Count;
                        int iOut = -1;
                        // Only the first linked TASK_ID is checked; if it does not parse, TryParse
                        // leaves iOut at 0.
                        int.TryParse(oDsData.Tables[2].Rows[0]["TASK_ID"].ToString(), out iOut);
                        if (iCOunt > 0)
                        {
                            sSQL[3] = "*, SELECT * FROM WF_RUN WHERE  OBJECT_TYPE='TSK' AND OBJECT_ID = " + iOut;
                            // Runs all four queries again into oDsData; the code then reads table
                            // 3 as the WF_RUN rows for that task.
                            iReturn = oTools.GetData(oTools.Native, sSQL, ref oDsData, ref sErr);

                            if (oDsData != null && oDsData.Tables.Count > 3 && oDsData.Tables[3].Rows.Count > 0)
                            {
                                tasksPresent = true;
                            }
                            else
                            {
                                tasksPresent = false;
                            }

                            // When a task run exists, the documents are routed through their
                            // tasks, and the document-level BulkRoute below is skipped.
                            if (tasksPresent)
                                iReturn = Route_Tasks(oDsData, oDsDoc, ref sErr);

                            // A non-success result with empty error text is not thrown; it is
                            // returned to the caller as is.
                            if (iReturn != (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.Success && sErr.Trim() != "")
                            {
                                throw new Exception(sErr);
                            }
                        }
                    }

                    if (!tasksPresent)
                    {
                        // Documents not pending for this user are absent from table 0. If none
                        // remain, the whole request fails. If only some are missing, blnFailed
                        // marks the request as a partial send that is reported after routing.
                        if (oDsData == null || oDsData.Tables.Count < 1 || oDsData.Tables[0].Rows.Count < 1)
                            throw new Exception("Selected document(s) is not in your Workspace ");
                        if (oDsData.Tables[0].Rows.Count < iTotalCount)
                            blnFailed = true;

                        foreach (DataRow drData in oDsData.Tables[0].Rows)
                        {
                            // A document whose stage has STAGE_TYPE 2 aborts the whole batch
                            // before anything is routed; an empty STAGE_TYPE (no stage match in
                            // the left join) is allowed.
                            if (drData["STAGE_TYPE"].ToString() != string.Empty)
                            {
                                if (Convert.ToInt32(drData["STAGE_TYPE"].ToString()) == 2)
                                {
                                    throw new Exception("Some of the document(s) are in Transmittal Stage.");
                                }
                            }
                        }
                        // Adds the IS_TRANS and QUEUE_ID columns, left empty here, to the table
                        // handed to BulkRoute.
                        oDsData.Tables[0].Columns.Add("IS_TRANS", System.Type.GetType("System.Int32"));
                        oDsData.Tables[0].Columns.Add(new DataColumn("QUEUE_ID", typeof(int)));
                        // Error table rows hold the document id, number, description and reason;
                        // before display, the id column is dropped and the rest get user-facing
                        // headers.
                        oDTError.Columns.Add(new DataColumn("IDOC_ID", typeof(int)));
                        oDTError.Columns.Add(new DataColumn("DOC_NO", typeof(string)));
                        oDTError.Columns.Add(new DataColumn("DOC_NAME", typeof(string)));
                        oDTError.Columns.Add(new DataColumn("ERROR", typeof(string)));
                        oDTError.AcceptChanges();

                        // Drops the transmittal-queue result, so the set passed to BulkRoute does
                        // not carry it.
                        oDsData.Tables.Remove(oDsData.Tables[1]);
                        cWorkFlow oWorkflow = new cWorkFlow(ref oTools);
                        int iRunValue = 0;
                        // Checks each pending routing row's position in its user sequence. The
                        // SEQUENCE test skips rows where it is null. A PreviousPending status
                        // aborts the batch. A non-success call leaves that row unchecked.
                        foreach (DataRow drData in oDsData.Tables[0].Rows)
                        {
                            iCount = Convert.ToInt32(drData["ROUTING_ID"].ToString());
                            if (drData["SEQUENCE"].ToString() != string.Empty || drData["SEQUENCE"] != System.DBNull.Value)
                            {
                                iRunValue = Convert.ToInt32(drData["SEQUENCE"].ToString());
                                iReturn = oWorkflow.IsLastUserInSequence(iCount, oTools.LoginName, ref enmSequenceSt, iRunValue);
                                if (iReturn == (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.Success)
                                {
                                    if (enmSequenceSt == cWorkFlow.SequenceStatus.PreviousPending)
                                    {
                                        throw new Exception("Some users in the sequence have not completed their assignments.");
                                    }
                                }
                            }
                        }
                        CommonSearch oDsBulkRoute = new CommonSearch(ref oTools);
                        if (!oDsIdocs.Tables[0].Columns.Contains("OBJECT_ID"))
                            oDsIdocs.Tables[0].Columns["IDOC_ID"].ColumnName = "OBJECT_ID";
                        oDsBulkRoute.Origin = "TRANS";
                        // Routes every row of oDsData table 0 as DOC objects. Per-document
                        // failures come back in oDsOut, whose first table is read for IDOC_ID (or
                        // OBJECT_ID), DOC_NO, DOC_DESCRIPTION and ERROR_TEXT.
                        iReturn = oDsBulkRoute.BulkRoute(ref oDsData, "DOC", ref oDsOut, ref sErr);

                        if (iReturn != (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.Success)
                        {
                            switch (iReturn)
                            {
                                case (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.Error:
                                    // The failure list is shown only if the user answers OK;
                                    // either way, the Error code is returned, so the Send handler
                                    // shows sErr as well.
                                    if (MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7812"), 2400036, true), oTools.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                                    {
                                        // Normalises the output key to IDOC_ID so the row copy
                                        // below can read it under one name.
                                        if (!oDsOut.Tables[0].Columns.Contains("IDOC_ID") && oDsOut.Tables[0].Columns.Contains("OBJECT_ID"))
                                        {
                                            oDsOut.Tables[0].Columns["OBJECT_ID"].ColumnName = "IDOC_ID";
                                            oDsOut.AcceptChanges();
                                        }
                                        foreach (DataRow drSent in oDsOut.Tables[0].Rows)
                                        {
                                            dr = oDTError.NewRow();
                                            dr["IDOC_ID"] = Convert.ToUInt32(drSent["IDOC_ID"].ToString());
                                            dr["DOC_NO"] = drSent["DOC_NO"].ToString();
                                            dr["DOC_NAME"] = drSent["DOC_DESCRIPTION"].ToString();
                                            dr["ERROR"] = drSent["ERROR_TEXT"].ToString();
                                            oDTError.Rows.Add(dr);
                                        }

                                        // For a partial send, also lists selected rows flagged
                                        // ROUTE_ON_RELEASE=1 that had no pending routing row in
                                        // table 0, matched by IDOC_ID.
                                        if (blnFailed)
                                        {
                                            aFailed = oDsDoc.Tables[0].Select("ROUTE_ON_RELEASE=1");
                                            foreach (DataRow drRow in aFailed)
                                            {
                                                aRoutedSuccess = oDsData.Tables[0].Select("IDOC_ID=" + drRow["IDOC_ID"].ToString());
                                                if (aRoutedSuccess == null || aRoutedSuccess.Length < 1)
                                                {
                                                    dr = oDTError.NewRow();
                                                    dr["IDOC_ID"] = Convert.ToUInt32(drRow["IDOC_ID"].ToString());
                                                    dr["DOC_NO"] = drRow["DOC_NO"].ToString();
                                                    dr["DOC_NAME"] = drRow["DOC_DESCRIPTION"].ToString();
                                                    dr["ERROR"] = "Document is not in your works space or in Release status.";
                                                    oDTError.Rows.Add(dr);
                                                }
                                            }
                                        }
                                        // Removes the internal id and renames the columns to
                                        // display headers; oDs then holds a single table for the
                                        // help grid.
                                        oDTError.Columns.Remove("IDOC_ID");
                                        oDTError.Columns["DOC_NO"].ColumnName = "Document Number";
                                        oDTError.Columns["DOC_NAME"].ColumnName = "Document Description";
                                        oDTError.Columns["ERROR"].ColumnName = "Error Description";
                                        oDTError.AcceptChanges();
                                        oDs.Merge(oDTError);
                                        oDs.AcceptChanges();

                                        // Shown modally, so the method returns only after the user
                                        // closes the list.
                                        frmHelpGrid oFail = new frmHelpGrid("The following documents could not be Sent...", oDs, "Document NumbeR");
                                        oFail.ShowDialog();
                                    }
                                    break;
                                // An interface error shows nothing here; its code is returned to
                                // the caller.
                                case (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.InterfaceError:
                                    break;
                                case (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.SendFailed:
                                    if (sErr.Length > 0)
                                        MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    break;
                            }
                        }
                        else if (blnFailed)
                        {
                            // The send itself succeeded, but some selected documents had no
                            // pending routing. After the user confirms, they are listed with the
                            // ROUTE_ON_RELEASE filter used above, and only if at least one is
                            // found.
                            if (blnFailed &&
                                MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7811"), 2400036, true), oTools.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                            {

                                aFailed = oDsDoc.Tables[0].Select("ROUTE_ON_RELEASE=1");
                                foreach (DataRow drRow in aFailed)
                                {
                                    aRoutedSuccess = oDsData.Tables[0].Select("IDOC_ID=" + drRow["IDOC_ID"].ToString());
                                    if (aRoutedSuccess == null || aRoutedSuccess.Length < 1)
                                    {
                                        dr = oDTError.NewRow();
                                        dr["IDOC_ID"] = Convert.ToUInt32(drRow["IDOC_ID"].ToString());
                                        dr["DOC_NO"] = drRow["DOC_NO"].ToString();
                                        dr["DOC_NAME"] = drRow["DOC_DESCRIPTION"].ToString();
                                        dr["ERROR"] = "Document is not in your works space or in Release status";
                                        oDTError.Rows.Add(dr);
                                    }
                                }
                                if (oDTError.Rows.Count > 0)
                                {
                                    oDTError.Columns.Remove("IDOC_ID");
                                    oDTError.Columns["DOC_NO"].ColumnName = "Document Number";
                                    oDTError.Columns["DOC_NAME"].ColumnName = "Document Description";
                                    oDTError.Columns["ERROR"].ColumnName = "Error Description";
                                    oDTError.AcceptChanges();
                                    oDs.Merge(oDTError);
                                    oDs.AcceptChanges();

                                    frmHelpGrid oFail = new frmHelpGrid("The following documents could not be Send...", oDs, "Document NumbeR");
                                    oFail.ShowDialog();
                                }
                            }
                        }
                    }
                }


                // On success this is BulkRoute's result, or Route_Tasks' result when the task path
                // ran.
                return iReturn;
            }
            catch (Exception Ex)
            {
                // Every failure ends here with the message in sErr. ErrorLog's own failure is
                // swallowed so that -1 is still returned.
                sErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Transmittal");
                }
                catch
                {
                }
                return -1;
            }
            finally
            {
                // Releases the working datasets, including those filled by GetData and BulkRoute,
                // after either return path.
                sObjIDs = string.Empty;
                sSQL = null;
                blnFailed = false;
                if (oDsData != null) oDsData.Dispose();
                if (oDsIdocs != null) oDsIdocs.Dispose();
                if (oDsOut != null) oDsOut.Dispose();
                if (oDs != null) oDs.Dispose();
                if (oDTError != null) oDTError.Dispose();
            }
        }
        /// <summary>
        /// Routes the tasks linked to the selected documents rather than the documents themselves.
        /// oDsDocs is Route_Selected's result set, with tasks in table 2; oDsGrid holds the
        /// selected rows. Returns a gateway code or -1, with sErr set on failure.
        /// </summary>
        private int Route_Tasks(DataSet oDsDocs, DataSet oDsGrid, ref string sErr)
        {
            DataSet oDsFailedData = new DataSet();
            DataSet oDsOut = new DataSet();
            DataSet oDs = new DataSet();
            DataTable oDTError = new DataTable();
            string sPO = string.Empty;
            string strOut = string.Empty;
            string sTaskIds = string.Empty;
            string sObjIds = string.Empty;
            string sNotTasks = string.Empty;
            string[] sSQL = new string[2];
            string _sSQL = string.Empty;
            int iReturn = -1;
            int iTotalCount = 0;
            bool blnFailed = false;
            DataRow dr = null;
            DataRow[] aFailed = null;
            DataRow[] aRoutedSuccess = null;

            try
            {
                // The number of linked tasks; if fewer come back from the workspace as routable,
                // the send is treated as partial.
                iTotalCount = oDsDocs.Tables[2].Rows.Count;

                // Builds two filters from the task ids. For example, tasks 7 and 8 give " AND (
                // OBJECT_ID = 7 OR OBJECT_ID = 8" (closed below) and " TASK_ID <> 7 AND TASK_ID <>
                // 8".
                for (int iC = 0; iC < oDsDocs.Tables[2].Rows.Count; iC++)
                {
                    if (sObjIds == "" || sObjIds == string.Empty)
                    {
                        sObjIds = " AND ( OBJECT_ID = " + oDsDocs.Tables[2].Rows[iC]["TASK_ID"].ToString();
                    }
                    else
                    {
                        sObjIds = sObjIds + " OR OBJECT_ID = " + oDsDocs.Tables[2].Rows[iC]["TASK_ID"].ToString();
                    }


                    if (sNotTasks == "" || sNotTasks == string.Empty)
                    {
                        sNotTasks = " TASK_ID <> " + oDsDocs.Tables[2].Rows[iC]["TASK_ID"].ToString();
                    }
                    else
                    {
                        sNotTasks = sNotTasks + " AND TASK_ID <> " + oDsDocs.Tables[2].Rows[iC]["TASK_ID"].ToString();
                    }
                }

                sObjIds += ") ";

                DataSet oDsTasks = new DataSet();

                cWorkBreakdownStructure objWBS = new cWorkBreakdownStructure(ref oTools);

                // Fetches the login user's task workspace restricted by the OBJECT_ID filter; a
                // non-success result throws with the text from strOut.
                if (objWBS.GetTaskWorkspace(oTools.LoginName, 0, "", sObjIds, ref oDsTasks, ref strOut) !=
                    Shared.NucleusEnumerators.ReturnCode_Nucleus.Success)
                    throw new Exception(strOut);


                if (oDsTasks != null && oDsTasks.Tables.Count > 0 && oDsTasks.Tables[0].Rows.Count > 0)
                {
                    // Keeps only workspace rows whose ROUTE_SUB_TYPE is 2. If none match,
                    // CopyToDataTable throws InvalidOperationException, which the catch turns into
                    // -1.
                    var oDr = oDsTasks.Tables[0].Select("ROUTE_SUB_TYPE = 2");

                    DataTable oDt = (oDr as System.Data.DataRow[]).CopyToDataTable();

                    oDsFailedData = new DataSet();
                    oDsFailedData.Tables.Add(oDt);
                    if (oDsFailedData == null || oDsFailedData.Tables.Count < 0 || oDsFailedData.Tables[0].Rows.Count < 1)
                        throw new Exception("Selected document(s) is not in your Workspace ");
                    // Fewer routable task rows than linked tasks marks the send as partial.
                    if (oDsFailedData.Tables[0].Rows.Count < iTotalCount)
                        blnFailed = true;

                    foreach (DataRow drData in oDsFailedData.Tables[0].Rows)
                    {
                        // As on the document path, a task in a stage with STAGE_TYPE 2 aborts the
                        // batch before routing.
                        if (drData["STAGE_TYPE"].ToString() != string.Empty)
                        {
                            if (Convert.ToInt32(drData["STAGE_TYPE"].ToString()) == 2)
                            {
                                throw new Exception("Some of the document(s) are in Transmittal Stage.");
                            }
                        }
                    }
                    // Same layout as the document error table, plus task and project names for the
                    // partial-send report.
                    oDTError.Columns.Add(new DataColumn("IDOC_ID", typeof(int)));
                    oDTError.Columns.Add(new DataColumn("DOC_NO", typeof(string)));
                    oDTError.Columns.Add(new DataColumn("DOC_NAME", typeof(string)));
                    oDTError.Columns.Add(new DataColumn("TASK_NAME", typeof(string)));
                    oDTError.Columns.Add(new DataColumn("PROJECT_NAME", typeof(string)));
                    oDTError.Columns.Add(new DataColumn("ERROR", typeof(string)));
                    oDTError.AcceptChanges();

                    CommonSearch oDsBulkRoute = new CommonSearch(ref oTools);
                    oDsBulkRoute.Origin = "TRANS";
                    // Routes the filtered workspace rows as TSK objects; per-item failures are
                    // returned in oDsOut.
                    iReturn = oDsBulkRoute.BulkRoute(ref oDsFailedData, "TSK", ref oDsOut, ref sErr);

                    if (iReturn != (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.Success)
                    {
                        switch (iReturn)
                        {
                            case (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.Error:
                                // Lists the failures from oDsOut only if the user confirms; the
                                // Error code is returned either way, so Route_Selected throws when
                                // sErr is not empty.
                                if (MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7812"), 2400036, true), oTools.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                                {
                                    // Renames the output key to TASK_ID when needed; the row copy
                                    // below still reads IDOC_ID, DOC_NO, DOC_DESCRIPTION and
                                    // ERROR_TEXT from each row.
                                    if (oDsOut.Tables[0].Columns.Contains("OBJECT_ID") && !oDsOut.Tables[0].Columns.Contains("TASK_ID"))
                                    {
                                        oDsOut.Tables[0].Columns["OBJECT_ID"].ColumnName = "TASK_ID";
                                        oDsOut.AcceptChanges();
                                    }
                                    foreach (DataRow drSent in oDsOut.Tables[0].Rows)
                                    {
                                        dr = oDTError.NewRow();
                                        dr["IDOC_ID"] = Convert.ToUInt32(drSent["IDOC_ID"].ToString());
                                        dr["DOC_NO"] = drSent["DOC_NO"].ToString();
                                        dr["DOC_NAME"] = drSent["DOC_DESCRIPTION"].ToString();
                                        dr["ERROR"] = drSent["ERROR_TEXT"].ToString();
                                        oDTError.Rows.Add(dr);
                                    }
                                    if (blnFailed)
                                    {
                                        // For a partial send, adds selected rows flagged
                                        // ROUTE_ON_RELEASE=1 whose IDOC_ID is missing from
                                        // Route_Selected's table 0.
                                        aFailed = oDsGrid.Tables[0].Select("ROUTE_ON_RELEASE=1");
                                        foreach (DataRow drRow in aFailed)
                                        {
                                            aRoutedSuccess = oDsDocs.Tables[0].Select("IDOC_ID=" + drRow["IDOC_ID"].ToString());
                                            if (aRoutedSuccess == null || aRoutedSuccess.Length < 1)
                                            {
                                                dr = oDTError.NewRow();
                                                dr["IDOC_ID"] = Convert.ToUInt32(drRow["IDOC_ID"].ToString());
                                                dr["DOC_NO"] = drRow["DOC_NO"].ToString();
                                                dr["DOC_NAME"] = drRow["DOC_DESCRIPTION"].ToString();
                                                dr["ERROR"] = "Document is not in your works space or in Release status.";
                                                oDTError.Rows.Add(dr);
                                            }
                                        }
                                    }
                                    oDTError.Columns.Remove("IDOC_ID");
                                    oDTError.Columns["DOC_NO"].ColumnName = "Document Number";
                                    oDTError.Columns["DOC_NAME"].ColumnName = "Document Description";
                                    oDTError.Columns["ERROR"].ColumnName = "Error Description";
                                    oDTError.AcceptChanges();
                                    oDs.Merge(oDTError);
                                    oDs.AcceptChanges();

                                    frmHelpGrid oFail = new frmHelpGrid("The following documents could not be Sent...", oDs, "Document NumbeR");
                                    oFail.ShowDialog();
                                }
                                // Each case sets iReturn to the code it matched, so the caller
                                // sees BulkRoute's failure code unchanged.
                                iReturn = (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.Error;
                                break;
                            case (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.InterfaceError:
                                iReturn = (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.InterfaceError;
                                break;
                            case (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.SendFailed:
                                iReturn = (int)Nucleus_GateWay.cNetworkConstants.ReturnCode.SendFailed;
                                if (sErr.Length > 0)
                                    MessageBox.Show(sErr, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                break;
                        }
                    }
                    else if (blnFailed)
                    {
                        // Success with a partial send: finds which selected documents belong to
                        // tasks that were not routed. The OR filter over every grid IDOC_ID looks
                        // like " ( WO.OBJECT_ID = 5 OR WO.OBJECT_ID = 9) ".
                        sObjIds = string.Empty;
                        DataSet _oDsFailedData = new DataSet();
                        DataRow[] drs;
                        for (int i = 0; i < oDsGrid.Tables[0].Rows.Count; i++)
                        {
                            if (sObjIds == "" || sObjIds == string.Empty)
                                sObjIds = " ( WO.OBJECT_ID = " + oDsGrid.Tables[0].Rows[i]["IDOC_ID"].ToString();
                            else
                                sObjIds = sObjIds + " OR WO.OBJECT_ID = " + oDsGrid.Tables[0].Rows[i]["IDOC_ID"].ToString();
                        }

                        sObjIds += ") ";

                        // Returns each selected document's linked task with its document number
                        // and description, task name, project (WBS) name and order.
                        sSQL[0] = "*,SELECT WO.TASK_ID, IDOC_ID, DI.DOC_NO, DOC_DESCRIPTION, WD.TASK_NAME, WH.WBS_NAME AS PROJECT_NAME, OM.ORDER_ID FROM WBS_OBJECTS WO  INNER JOIN DOC_INFO DI ON WO.OBJECT_ID = DI.IDOC_ID  INNER JOIN WBS_DETAILS WD ON WD.TASK_ID = WO.TASK_ID  INNER JOIN WBS_HEADER WH ON WH.WBS_ID = WD.WBS_ID  INNER JOIN ORDER_MASTER OM ON OM.ORDER_ID = WH.ORDER_ID  WHERE " + sObjIds;
                        sNotTasks = string.Empty;
                        // This result replaces iReturn, so the method returns the status of this
                        // lookup rather than BulkRoute's Success.
                        iReturn = oTools.GetData(oTools.Native, sSQL, ref _oDsFailedData, ref sErr);

                        // Builds an exclusion filter from the routed task ids in the workspace
                        // rows' OBJECT_ID column; for example, routed tasks 7 and 8 give " TASK_ID
                        // <> 7 AND TASK_ID <> 8".
                        for (int i = 0; i < oDsFailedData.Tables[0].Rows.Count; i++)
                        {
                            if (sNotTasks == "" || sNotTasks == string.Empty)
                            {
                                sNotTasks = " TASK_ID <> " + oDsFailedData.Tables[0].Rows[i]["OBJECT_ID"].ToString();
                            }
                            else
                            {
                                sNotTasks = sNotTasks + " AND TASK_ID <> " + oDsFailedData.Tables[0].Rows[i]["OBJECT_ID"].ToString();
                            }
                        }
                        // The rows left are documents whose task was not among those routed; the
                        // prompt and list appear only if there is at least one.
                        drs = _oDsFailedData.Tables[0].Select(sNotTasks);
                        if (blnFailed && drs.Length > 0 &&
                            MessageBox.Show(oTools.GetMessage(WMsg.MsgManager.GetMessage("M_7811"), 2400036, true), oTools.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                        {
                            foreach (DataRow drRow in drs)
                            {
                                // Each unrouted document is reported with its task and project
                                // names and a fixed reason.
                                dr = oDTError.NewRow();
                                dr["IDOC_ID"] = Convert.ToUInt32(drRow["IDOC_ID"].ToString());
                                dr["DOC_NO"] = drRow["DOC_NO"].ToString();
                                dr["DOC_NAME"] = drRow["DOC_DESCRIPTION"].ToString();
                                dr["TASK_NAME"] = drRow["TASK_NAME"].ToString();
                                dr["PROJECT_NAME"] = drRow["PROJECT_NAME"].ToString();
                                dr["ERROR"] = "Associated task is not in your works space or in Release status";
                                oDTError.Rows.Add(dr);
                            }

                            if (oDTError.Rows.Count > 0)
                            {
                                // Drops the internal id and applies display headers, including the
                                // two task-specific columns.
                                oDTError.Columns.Remove("IDOC_ID");
                                oDTError.Columns["DOC_NO"].ColumnName = "Document Number";
                                oDTError.Columns["DOC_NAME"].ColumnName = "Document Description";
                                oDTError.Columns["TASK_NAME"].ColumnName = "Task Name";
                                oDTError.Columns["PROJECT_NAME"].ColumnName = "Project Name";
                                oDTError.Columns["ERROR"].ColumnName = "Error Description";
                                oDTError.AcceptChanges();
                                oDs.Merge(oDTError);
                                oDs.AcceptChanges();

                                frmHelpGrid oFail = new frmHelpGrid("The following documents could not be Send...", oDs, "Document NumbeR");
                                oFail.ShowDialog();
                            }

                        }
                    }
                }

                return iReturn;
            }
            catch (Exception Ex)
            {
                // Failures from the workspace lookup, the filters or BulkRoute land here; sErr
                // gets the message and -1 is returned, which Route_Selected then throws on.
                sErr = Ex.Message;
                try
                {
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", this.Name, "Transmittal");
                }
                catch
                {
                }
                return -1;
            }
            finally
            {
                blnFailed = false;
                // Disposes the output, display and error containers after either return path.
                if (oDsOut != null) oDsOut.Dispose();
                if (oDs != null) oDs.Dispose();
                if (oDTError != null) oDTError.Dispose();
            }
        }
    }
}
