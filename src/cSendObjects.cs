/*
 * Loads object details for workflow screens, draws a run's routing history on an AddFlow control,
 * and performs send and complete actions through the Nucleus gateway. The two Collect methods
 * build one SQL string per object type code and pass it to oTools.GetData, which fills the
 * caller's DataSet. DrawRoutingHistory gives each log row a NODE_LEVEL, then lays nodes out column
 * by column and links each node to the node of the row it came from. GetFillOutboxSchema creates
 * the input table that FillOutbox reads; CompleteObject fills that table after a comment prompt
 * and calls FillOutbox itself. All queries and gateway calls use the Tools instance given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections;
using WMsg;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using Shared;
using Lassalle.Flow;
using Lassalle.PrnFlow;
using WSecurity;
using Utilities;
using CheckList;
using Lassalle.XMLFlow;
using Nucleus_GateWay;
using ReturnCode_Nucleus = Shared.NucleusEnumerators.ReturnCode_Nucleus;
using Int_WorkFlowOperations = Shared.NucleusEnumerators.WorkFlow.Operations;
using RobosActivateOn = Shared.NucleusEnumerators.WorkFlow.RobosActivateOn;

namespace Workflow
{
    /// <summary>
    /// Holds one Tools reference and two pieces of per-instance state: the mail identifiers left by
    /// the last CompleteObject call, and a flag that FillOutbox checks before it updates templates.
    /// FillOutbox expects its values row to have the shape that GetFillOutboxSchema builds; the
    /// other methods can be called in any order.
    /// </summary>
    public class cSendObjects
    {
        /// <summary>
        /// Set once by the constructor. It supplies the connection handle (Native), ServerID for
        /// the color lookup, LoginName for sequence checks and the history footer, the server date,
        /// and the error log.
        /// </summary>
        private Tools oTools;
        private string sMsgbody = null;
        /// <summary>
        /// Receives the MAIL_IDS value that FillOutbox reads back from the gateway when
        /// CompleteObject runs; each call overwrites it.
        /// </summary>
        private string sMailId = string.Empty;
        /// <summary>
        /// When true, FillOutbox skips the DocumentTools.Upd_Template call at the end of a guided
        /// send or complete; the IS_ROUTE_REQ marking on the routing rows still happens.
        /// </summary>
        public bool bDoNotUpdateTemplate = false;

        /// <summary>
        /// Stores the Tools instance that every query and gateway call in this class goes through.
        /// </summary>
        public cSendObjects(ref Tools roTools)
        {
            this.oTools = roTools;
        }

        #region ."INITIALIZE"
        /// <summary>
        /// Builds one query for the object given by iObjId and the type code sObjType (DOC, TSK,
        /// PRT, BOM, DCR, DCN or MOM) and returns GetData's result. Each query yields OBJECT_ID,
        /// OBJECT_NAME, FILE_ICONS and PARENT_ID, so the rows can be shown in one tree. For any
        /// other code sQry[0] stays null and GetData is still called with it. iObjId is
        /// concatenated into the SQL text as a number.
        /// </summary>
        public int CollectAttachedObjectDetails(int iObjId, string sObjType, ref DataSet oDsAttachedObjects, ref string sErr)
        {
            // Every query in this class is a one-element string array whose text starts with '*,'
            // before the SELECT; GetData receives the array as it is.
            string[] sQry = new string[1];
            int iRetVal = -1;
            try
            {
                switch (sObjType)
                {
                    // FILE_ICONS is chosen in this order: a non-empty COUT_BY gives
                    // '.CHECKOUTICON'; otherwise an empty FILE_TYPE gives '.UNKNOWN'; otherwise
                    // FILE_COMPOSITION 1 gives '.FOLDER'; otherwise the file type itself,
                    // upper-cased. For example, an empty COUT_BY with FILE_TYPE '.pdf' and
                    // composition 0 yields '.PDF'. The document row gets PARENT_ID 1.
                    case "DOC":
                        sQry[0] = "*, " +
                            "SELECT IDOC_ID    AS OBJECT_ID, " +
                            "UPPER(CASE ISNULL(FI.COUT_BY, '') " +
	                        "WHEN '' THEN ( " +
                              "CASE ISNULL(FI.FILE_TYPE, '') " +
                                "WHEN '' THEN '.UNKNOWN' " +
                                "ELSE  " +
					              "CASE DOC_INFO.FILE_COMPOSITION " +
                                    " WHEN 1 THEN '.FOLDER' " +
                                    "ELSE FI.FILE_TYPE " +
                                " END " +
                              " END " +
                            ") " +
	                   " ELSE '.CHECKOUTICON' " +
                    " END) AS FILE_ICONS, 1 PARENT_ID,  " +
                    "DOC_NO     AS OBJECT_NAME, DOC_DESCRIPTION,  FI.ORIGINAL_F_NAME " +
	                "FROM   DOC_INFO " +
	                "INNER JOIN FILE_INDEX FI " +
	                "ON FI.FILE_ID = DOC_INFO.FILE_ID " +
	                "WHERE  IDOC_ID = " + iObjId + "";
                        break;
                    // Returns the task's linked objects and the task itself as one UNION. The
                    // parts are documents (stored OBJECT_TYPE 0), parts (2), BOMs (stored 3,
                    // reported as 8), linked tasks (stored 4, reported as 1), and last the task
                    // row, with PARENT_ID 0 and PARENT_Sl_NO '0'. Sl_NO joins an id and the stored
                    // type with a dash, so document 42 under task 7 gives '42-0' and '7-0'. A
                    // document's HAS_FILES_ATTACHED is 1 when ASSOCIATION_STATUS is above 0 or the
                    // document has DOC_REF_DOC rows or DOC_INFO_LINKS rows for its INT_REV_NO.
                    case "TSK":
                        sQry[0] = "* ," +
                        	"SELECT OBJECT_ID, D.DOC_NO OBJECT_NAME, DOC_DESCRIPTION ITEM_DESCRIPTION, LINK_TYPE, " +
                            "CASE LINK_TYPE " +
                            "WHEN 0 THEN 'Link' " +
                            "WHEN 1 THEN 'Refer' " +
                            "END  " +
                            "LINK_TYPE_DESC, OBJECT_TYPE, 'Document' OBJECT_TYPE_DESC, " +
                            "Upper(CASE Isnull(FI.COUT_BY, '') " +
                            "WHEN '' THEN ( CASE Isnull(FI.FILE_TYPE, '') " +
                            "WHEN '' THEN '.UNKNOWN' " +
                            "ELSE " +
                            "CASE D.FILE_COMPOSITION " +
                            "WHEN 1 THEN '.FOLDER' " +
                            "ELSE FI.FILE_TYPE " +
                            "END " +
                            "END ) " +
                            "ELSE '.CHECKOUTICON' " +
                            "END) " +
                            "AS FILE_ICONS, " +
                            "( CASE " +
                            "WHEN D.ASSOCIATION_STATUS = 0 AND DRD.DOC_COUNT IS NULL AND DXREF.XREF_COUNT IS NULL THEN 0 " +
                            "WHEN D.ASSOCIATION_STATUS > 0 OR DRD.DOC_COUNT > 0  " +
                            "     OR DXREF.XREF_COUNT > 0 THEN 1 " +
                            "ELSE 0 " +
                            "END ) " +
                            "HAS_FILES_ATTACHED, W.TASK_ID  PARENT_ID " + 
                            ",cast(OBJECT_ID as nvarchar(16))+'-' + cast(OBJECT_TYPE as nvarchar(16))  Sl_NO " +
                            ", cast(W.TASK_ID as nvarchar(16))+'-' + cast(OBJECT_TYPE as nvarchar(16))  PARENT_Sl_NO " +
                            "FROM   WBS_OBJECTS W " +
                            "INNER JOIN DOC_INFO D     " + 
                            "ON D.IDOC_ID = W.OBJECT_ID   " + 
                            "INNER JOIN FILE_INDEX FI  " + 
                            "ON FI.FILE_ID = D.FILE_ID " +
                            "LEFT JOIN ORDER_MASTER OM " + 
                            "ON OM.ORDER_ID = D.ORDER_ID " +
                            "LEFT JOIN GENEALOGY GL " + 
                            "ON GL.GENO_KEY = D.GENO_KEY " +
                            "LEFT OUTER JOIN (SELECT Count(IDOC_ID) AS DOC_COUNT, IDOC_ID FROM   DOC_REF_DOC GROUP  BY IDOC_ID) " +
                            "AS DRD ON DRD.IDOC_ID = D.IDOC_ID " +
                            "LEFT OUTER JOIN (SELECT Count(IDOC_ID) AS XREF_COUNT, IDOC_ID, INT_REV_NO " +
                            "FROM   DOC_INFO_LINKS GROUP  BY IDOC_ID, INT_REV_NO) " +
                            "AS DXREF ON DXREF.IDOC_ID = D.IDOC_ID " +
                            "AND DXREF.INT_REV_NO = D.INT_REV_NO " +
                            "WHERE  W.TASK_ID = " + iObjId + "   AND OBJECT_TYPE = 0 " +
                            "UNION  SELECT OBJECT_ID,P.PART_NO OBJECT_NAME,PART_DESC ITEM_DESCRIPTION,  LINK_TYPE, " +
                            "CASE LINK_TYPE WHEN 0 THEN 'Link' WHEN 1 THEN 'Refer' END  LINK_TYPE_DESC,  OBJECT_TYPE,'Part' OBJECT_TYPE_DESC, " +
                            "'_part' as FILE_ICONS, 0 AS HAS_FILES_ATTACHED,W.TASK_ID PARENT_ID " +
                            ",cast(OBJECT_ID as nvarchar(16))+'-' + cast(OBJECT_TYPE as nvarchar(16))  Sl_NO " +
                            ", cast(W.TASK_ID as nvarchar(16))+'-' + cast(OBJECT_TYPE as nvarchar(16))  PARENT_Sl_NO " +
                            "FROM WBS_OBJECTS W " +
                            "INNER JOIN PART_MASTER P ON P.PART_ID = W.OBJECT_ID  " +
                            "LEFT JOIN GENEALOGY GL ON GL.GENO_KEY = P.GENO_KEY  " +
                            "LEFT JOIN REV_SERIES_DTL_MSTR RM ON RM.REV_SERIES_ID = P.REV_SERIES_ID " +
                            "AND RM.INTERNAL_REV_NO=P.INT_REV_NO  WHERE W.TASK_ID =" + iObjId + " AND OBJECT_TYPE =2 " + 
                            " UNION  SELECT BOM_ID,P.PART_NO OBJECT_NAME,PART_DESC ITEM_DESCRIPTION,  LINK_TYPE, " +
                            "CASE LINK_TYPE WHEN 0 THEN 'Link' WHEN 1 THEN 'Refer' END  LINK_TYPE_DESC, 8 OBJECT_TYPE, " +
                            "'BOM' OBJECT_TYPE_DESC,  '_bom' as FILE_ICONS,  0 AS HAS_FILES_ATTACHED,W.TASK_ID PARENT_ID , " +
                            "cast(OBJECT_ID as nvarchar(16))+'-' + cast(OBJECT_TYPE as nvarchar(16))  Sl_NO , " +
                            "cast(W.TASK_ID as nvarchar(16))+'-' + cast(OBJECT_TYPE as nvarchar(16))  PARENT_Sl_NO " +
                            "FROM WBS_OBJECTS W " +
                            " LEFT JOIN BOM_HDR B ON W.OBJECT_ID=B.BOM_ID INNER JOIN " +
                            "PART_MASTER P ON P.PART_ID = B.PARENT_PART_ID " + 
                            "LEFT OUTER JOIN BOM_USAGE_MASTER BUM ON B.BOM_USAGE_ID = BUM.BOM_USAGE_ID " +
                            "LEFT OUTER JOIN BOM_GROUP_MASTER BGM ON B.BOM_GROUP_ID = BGM.BOM_GROUP_ID " + 
                            "LEFT JOIN GENEALOGY GL ON GL.GENO_KEY = P.GENO_KEY " +
                            "LEFT JOIN REV_SERIES_DTL_MSTR RM ON RM.REV_SERIES_ID = P.REV_SERIES_ID " +
                            "AND RM.INTERNAL_REV_NO=P.INT_REV_NO  WHERE W.TASK_ID =" + iObjId + " AND OBJECT_TYPE =3 " +
                            " UNION  SELECT OBJECT_ID,WS.TASK_NAME as OBJECT_NAME,WS.TASK_NAME as ITEM_DESCRIPTION,  LINK_TYPE, " +
                            "CASE LINK_TYPE WHEN 0 THEN 'Link' WHEN 1  THEN 'Refer' END LINK_TYPE_DESC, 1 OBJECT_TYPE,'Task'  OBJECT_TYPE_DESC, " +
                            "'_task' as FILE_ICONS,0 AS HAS_FILES_ATTACHED,W.TASK_ID PARENT_ID  " + 
                            ",cast(OBJECT_ID as nvarchar(16))+'-' + cast(OBJECT_TYPE as nvarchar(16))  Sl_NO , " + 
                            "cast(W.TASK_ID as nvarchar(16))+'-' + cast(OBJECT_TYPE as nvarchar(16))  PARENT_Sl_NO " +
                            "FROM WBS_OBJECTS W " +
                            "INNER JOIN  WBS_DETAILS WS " +
                            "on WS.TASK_ID =W.OBJECT_ID " +
                            "INNER JOIN  WBS_HEADER WH ON  WH.WBS_ID=WS.WBS_ID INNER JOIN " +
                            "ORDER_MASTER OM  ON OM.ORDER_ID=WH.ORDER_ID LEFT JOIN GENEALOGY GL " +
                            "ON GL.GENO_KEY = WS.GENO_KEY  WHERE W.TASK_ID = " + iObjId + " AND W.OBJECT_TYPE =4" +
                            " UNION  SELECT TASK_ID AS OBJECT_ID , TASK_NAME AS OBJECT_NAME, " +
                            " '' ITEM_DESCRIPTION,'' LINK_TYPE,'' LINK_TYPE_DESC, 1 OBJECT_TYPE,  " +
                            "'' OBJECT_TYPE_DESC, '_task' FILE_ICONS, '' HAS_FILES_ATTACHED, 0 PARENT_ID , " +
                            "cast(TASK_ID as nvarchar(16))+'-' + cast(1 as nvarchar(16))  Sl_NO , " +
                            "'0'  PARENT_Sl_NO  " +
                            "FROM WBS_DETAILS WHERE TASK_ID =" + iObjId;
                        break;
                    // Returns a single part row with OBJECT_TYPE 2, icon key '_part' and PARENT_ID
                    // 0.
                    case "PRT":
                        sQry[0] =
                            "* , SELECT PART_ID AS OBJECT_ID , PART_NO AS OBJECT_NAME , 2 OBJECT_TYPE, '_part' as FILE_ICONS,  0 PARENT_ID " +
                            "  FROM PART_MASTER WHERE PART_ID = " + iObjId;
                        break;
                    // The BOM id is echoed back as an nvarchar literal in OBJECT_ID, while
                    // OBJECT_NAME is the PART_NO of the BOM's parent part. No row comes back when
                    // BOM_HDR has no row for that id.
                    case "BOM":
                        sQry[0] =
                            "* , SELECT  N'" + iObjId + "' AS OBJECT_ID , PART_NO AS OBJECT_NAME,  8 OBJECT_TYPE, '_bom' as FILE_ICONS,0 PARENT_ID " +
                            "  FROM PART_MASTER WHERE PART_ID " +
                            " IN (SELECT PARENT_PART_ID FROM BOM_HDR WHERE BOM_ID =" + iObjId + ")";
                        break;
                    // DCR, DCN and MOM each return one header row, with OBJECT_TYPE 3, 4 and 9 and
                    // icon keys '_dcr', '_dcn' and '_mom'.
                    case "DCR":
                        sQry[0] =
                            "* , SELECT CR_ID AS OBJECT_ID, CR_REF_NO AS OBJECT_NAME, 3 OBJECT_TYPE,'_dcr' AS FILE_ICONS,0 PARENT_ID FROM " +
                            " CR_MST WHERE CR_ID = " + iObjId;
                        break;
                    case "DCN":
                        sQry[0] =
                            "*, SELECT DCN_ID AS OBJECT_ID, DCN_REF_NO AS OBJECT_NAME, 4 OBJECT_TYPE , '_dcn' FILE_ICONS,0 PARENT_ID " +
                            "FROM DBO.DCN_MST " +
                            " WHERE DCN_ID = " + iObjId;
                        break;
                    case "MOM":
                        sQry[0] =
                            "*, " +
                            "SELECT MOM_ID AS OBJECT_ID, MOM_REF_NO AS OBJECT_NAME, " +
                            " 9 OBJECT_TYPE, '_mom' FILE_ICONS,0 PARENT_ID " +
                            " FROM DBO.MOM_MASTER " +
                            "WHERE MOM_ID =" + iObjId;
                        break;
                }
                // Runs whichever query the switch built and returns GetData's value unchanged.
                // There is no catch, so an exception from GetData reaches the caller.
                iRetVal = oTools.GetData(oTools.Native, sQry, ref oDsAttachedObjects, ref sErr);
                return iRetVal;
            }
            finally
            {
                sQry = null;
            }
        }

        /// <summary>
        /// Loads the items shown under an object: associated files, referenced documents and
        /// documents linked to a part. Only the codes DOC, PART and BOM are handled here; note
        /// PART, not the PRT used by CollectAttachedObjectDetails. For any other code GetData is
        /// not called and -1 is returned. Rows carry UNIQUE_ID and PARENT_ID so the caller can nest
        /// them, with 0 marking a top-level row.
        /// </summary>
        public int CollectRelatedObjectDetails(int iObjId, string sObjType, ref DataSet oDsRelatedObjects, ref string sErr)
        {
            string[] sQry = new string[2];
            int iRetVal = -1;
            try
            {
                switch (sObjType)
                {
                    case "DOC":
                        // Joins three parts with UNION. First come the files associated with the
                        // document, parented to LINK_OBJECT_ID and limited to associations whose
                        // LINK_OBJECT_INT_REV_NO matches a DOC_INFO revision. ASSOCIATION_TYPE 0,
                        // 1, 4, 6, 10 and 11 map to icon keys, and any other type leaves FILE_TYPE
                        // null. Second comes the document itself, with ASSOCIATION_TYPE -1 and
                        // PARENT_ID 0. Third come the documents it references through DOC_REF_DOC,
                        // keyed '_Reference' and parented to the source document id.
                        sQry[0] ="*,SELECT DIA.DOC_ID_ASSO AS UNIQUE_ID,DESCRIPTION,  " +
                            "FILE_INDEX.ORIGINAL_F_NAME AS DISPLAY_NAME,DIA.ASSOCIATION_TYPE, DIA.FILE_ID,FILE_INDEX.ORIGINAL_F_NAME," +
                            "CASE DIA.ASSOCIATION_TYPE WHEN 0 THEN '_markup' " +
                            "  WHEN 1 THEN  '_comments' " +
                            " WHEN 4 THEN '_specter' " +
                            " WHEN 6 THEN '_attachmt' " +
                            " WHEN 10 THEN '_squadchk' " +
                            " WHEN 11 THEN '_clcomments' " +
                            " END AS FILE_TYPE, " +
                            " DIA.LINK_OBJECT_ID,DIA.LINK_OBJECT_ID AS PARENT_ID FROM DOC_INFO_ASSO  DIA " +
                            " INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DIA.FILE_ID " +
                            " INNER JOIN DOC_INFO DI ON DIA.LINK_OBJECT_ID=DI.IDOC_ID AND DIA.LINK_OBJECT_INT_REV_NO=DI.INT_REV_NO " +
                            " WHERE DIA.LINK_OBJECT_ID = " + iObjId + " " +
                            " UNION  SELECT IDOC_ID AS UNIQUE_ID , DOC_DESCRIPTION AS DESCRIPTION , DOC_NO AS DISPLAY_NAME, -1 AS " +
                            "ASSOCIATION_TYPE,FILE_INDEX.FILE_ID,FILE_INDEX.ORIGINAL_F_NAME,  " +
                            "UPPER(CASE ISNULL(FILE_INDEX.COUT_BY,'') WHEN " +
                            "'' THEN (CASE ISNULL(FILE_INDEX.FILE_TYPE,'') " +
                            " WHEN '' THEN '.UNKNOWN' ELSE " +
                            "CASE DOC_INFO.FILE_COMPOSITION WHEN 1 THEN '.FOLDER' ELSE FILE_INDEX.FILE_TYPE END END) " +
                            "ELSE '.CHECKOUTICON' END) AS FILE_TYPE, IDOC_ID AS LINK_OBJECT_ID , 0 PARENT_ID " +
                            " FROM DOC_INFO INNER JOIN FILE_INDEX " +
                            "ON FILE_INDEX.FILE_ID = DOC_INFO.FILE_ID WHERE IDOC_ID = " + iObjId + "UNION " +
                            "SELECT DI.IDOC_ID    AS UNIQUE_ID, DI.DOC_DESCRIPTION AS DESCRIPTION , DI.DOC_NO AS DISPLAY_NAME, -1 AS ASSOCIATION_TYPE,FI.FILE_ID,FI.ORIGINAL_F_NAME, " +
                            "'_Reference'  As FILE_TYPE, DI.IDOC_ID AS LINK_OBJECT_ID ,DRD.IDOC_ID  PARENT_ID " +
                            "FROM DOC_REF_DOC  DRD " +
                            "INNER JOIN DOC_INFO DI ON DI.IDOC_ID=DRD.REF_IDOC_ID INNER JOIN FILE_INDEX FI " +
                            "ON FI.FILE_ID = DI.FILE_ID WHERE  DRD.IDOC_ID =  " + iObjId + "";
                        iRetVal = oTools.GetData(oTools.Native, sQry, ref oDsRelatedObjects, ref sErr);
                        break;
                    case "PART":
                        // Documents linked to the part with LINK_TYPE 0 and with LINK_TYPE 1 come
                        // back as top-level rows (PARENT_ID 0, ASSOCIATION_TYPE -1). The third
                        // SELECT adds their associated files, limited to LINK_OBJECT_TYPE
                        // MetaDocument and parented by the document id. UNION matches columns by
                        // position, not by name, so the third SELECT lists FILE_TYPE, FILE_ID,
                        // ORIGINAL_F_NAME and ASSOCIATION_TYPE in the same order as the first. Any
                        // new column must go at the same position in all three.
                        sQry[0] = "*, SELECT D.IDOC_ID  AS UNIQUE_ID,  0 PARENT_ID,D.DOC_NO AS DISPLAY_NAME,  " +
                            "FI.FILE_TYPE,D.FILE_ID,FI.ORIGINAL_F_NAME, -1 ASSOCIATION_TYPE    " +
                            "FROM   PART_DOCUMENTS P  LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID" +
                            " LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = D.FILE_ID  " +
                            "LEFT JOIN DOC_SIZE_MSTR DSM ON DSM.SHT_SIZE = D.SHEET_SIZE  " +
                            "LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY WHERE PART_ID= " + iObjId + " AND P.LINK_TYPE = 0 " +
                            " UNION   " +
                            "SELECT D.IDOC_ID, 0 PARENT_ID,D.DOC_NO,  " +
                            "FI.FILE_TYPE,D.FILE_ID,FI.ORIGINAL_F_NAME,-1 ASSOCIATION_TYPE  " +
                            "FROM  PART_DOCUMENTS P   LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID" +
                            " LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = D.FILE_ID" +
                            "  LEFT JOIN DOC_SIZE_MSTR DSM ON DSM.SHT_SIZE = D.SHEET_SIZE   LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY" + 
                            "  WHERE PART_ID= " + iObjId + "  AND P.LINK_TYPE = 1 " +
                            " UNION   SELECT DOC_ID_ASSO AS UNIQUE_ID,LINK_OBJECT_ID AS PARENT_ID,  " +
                            "ORIGINAL_F_NAME AS DISPLAY_NAME, CASE ASSOCIATION_TYPE WHEN 0 THEN '_markup' " +
                            " WHEN 1 THEN  '_comments' " +
                            " WHEN 4 THEN '_specter' " +
                            " WHEN 6 THEN '_attachmt' " +
                            " WHEN 10 THEN '_squadchk' " +
                            " WHEN 11 THEN '_clcomments' " +
                            " END AS FILE_TYPE," +
                            "  FILE_INDEX.FILE_ID,ORIGINAL_F_NAME,ASSOCIATION_TYPE FROM DOC_INFO_ASSO" +
                            " DIA INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DIA.FILE_ID " +
                            " WHERE LINK_OBJECT_ID IN (  SELECT D.IDOC_ID FROM PART_DOCUMENTS P" +
                            "  LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID  LEFT JOIN DOC_SIZE_MSTR" +
                            " DSM ON DSM.SHT_SIZE = D.SHEET_SIZE  LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY" +
                            " WHERE PART_ID=" + iObjId + " AND (P.LINK_TYPE = 0 or P.LINK_TYPE = 1 ) AND " +
                            "D.GENO_KEY IN  (SELECT LINKED_GENO_KEY FROM DP_OBJECT_LINK_GENO WHERE OBJECT_ID= " + iObjId + " )  " +
                            "UNION   SELECT D.IDOC_ID FROM PART_DOCUMENTS P   " +
                            "LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID  LEFT JOIN DOC_SIZE_MSTR " +
                            "DSM ON DSM.SHT_SIZE = D.SHEET_SIZE   LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY " +
                            " WHERE PART_ID=" + iObjId + " AND (P.LINK_TYPE = 0 or P.LINK_TYPE = 1 )) AND " +
                            "LINK_OBJECT_TYPE = " + (int)AppInt.Int_MetaTypes.MetaDocument + "";
                        iRetVal = oTools.GetData(oTools.Native, sQry, ref oDsRelatedObjects, ref sErr);
                        break;
                    case "BOM":
                        // Has the same shape as the PART query, but the part is the BOM's parent
                        // part found through BOM_HDR, so the BOM_ID subquery appears in every
                        // branch. The LINK_TYPE 1 branch inner-joins FILE_INDEX, so a linked
                        // document without a FILE_INDEX row is dropped there but kept in the
                        // LINK_TYPE 0 branch.
                        sQry[0] ="*, SELECT D.IDOC_ID  AS UNIQUE_ID,  0 PARENT_ID,D.DOC_NO AS DISPLAY_NAME,  " +
                            "FI.FILE_TYPE,D.FILE_ID,FI.ORIGINAL_F_NAME, -1 ASSOCIATION_TYPE    FROM   PART_DOCUMENTS P  " +
                            "LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID LEFT JOIN FILE_INDEX FI ON FI.FILE_ID = D.FILE_ID  " +
                            "LEFT JOIN DOC_SIZE_MSTR DSM ON DSM.SHT_SIZE = D.SHEET_SIZE  " +
                            "LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY WHERE PART_ID IN " +
                            "(SELECT  PARENT_PART_ID FROM  BOM_HDR WHERE BOM_ID = " + iObjId + ") AND P.LINK_TYPE = 0  " +
                            "UNION   SELECT D.IDOC_ID, 0 PARENT_ID,D.DOC_NO,  FI.FILE_TYPE,D.FILE_ID,FI.ORIGINAL_F_NAME,-1 ASSOCIATION_TYPE  " +
                            "FROM  PART_DOCUMENTS P   LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID INNER JOIN FILE_INDEX FI ON FI.FILE_ID = D.FILE_ID  " +
                            "LEFT JOIN DOC_SIZE_MSTR DSM ON DSM.SHT_SIZE = D.SHEET_SIZE   LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY  " +
                            "WHERE PART_ID IN (SELECT  PARENT_PART_ID FROM  BOM_HDR WHERE BOM_ID = " + iObjId + ") AND P.LINK_TYPE = 1  " +
                            "UNION   SELECT DOC_ID_ASSO AS UNIQUE_ID,LINK_OBJECT_ID AS PARENT_ID,  ORIGINAL_F_NAME AS DISPLAY_NAME,  " +
                            "CASE ASSOCIATION_TYPE WHEN 0 THEN '_markup' " +
                            " WHEN 1 THEN  '_comments' " +
                            " WHEN 4 THEN '_specter' " +
                            " WHEN 6 THEN '_attachmt' " +
                            " WHEN 10 THEN '_squadchk' " +
                            " WHEN 11 THEN '_clcomments' " +
                            " END AS FILE_TYPE," +
                            "  FILE_INDEX.FILE_ID,ORIGINAL_F_NAME,ASSOCIATION_TYPE FROM DOC_INFO_ASSO DIA INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DIA.FILE_ID  " +
                            "WHERE LINK_OBJECT_ID IN (  SELECT D.IDOC_ID FROM PART_DOCUMENTS P  LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID  " +
                            "LEFT JOIN DOC_SIZE_MSTR DSM ON DSM.SHT_SIZE = D.SHEET_SIZE  LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY " +
                            "WHERE PART_ID IN (SELECT  PARENT_PART_ID FROM  BOM_HDR WHERE BOM_ID = " + iObjId + ") AND (P.LINK_TYPE = 0 " +
                            "or P.LINK_TYPE = 1 ) AND D.GENO_KEY IN  (SELECT LINKED_GENO_KEY FROM DP_OBJECT_LINK_GENO WHERE OBJECT_ID IN (SELECT  PARENT_PART_ID FROM  BOM_HDR WHERE BOM_ID = " + iObjId + "))  " +
                            "UNION   SELECT D.IDOC_ID FROM PART_DOCUMENTS P   LEFT JOIN DOC_INFO D ON P.IDOC_ID=D.IDOC_ID  LEFT JOIN DOC_SIZE_MSTR DSM ON " +
                            "DSM.SHT_SIZE = D.SHEET_SIZE   LEFT JOIN GENEALOGY G ON D.GENO_KEY=G.GENO_KEY  WHERE PART_ID IN (SELECT  PARENT_PART_ID FROM  BOM_HDR WHERE BOM_ID = " + iObjId + ") " +
                            "AND(P.LINK_TYPE = 0 or P.LINK_TYPE = 1 )) " +
                            "AND LINK_OBJECT_TYPE = " + (int)AppInt.Int_MetaTypes.MetaDocument + "";
                        iRetVal = oTools.GetData(oTools.Native, sQry, ref oDsRelatedObjects, ref sErr);
                        break;

                }
                // Still -1 when the type code matched no case; otherwise it is whatever GetData
                // returned.
                return iRetVal;
            }
            finally
            {
                sQry = null;
            }

        }

        #endregion
        /// <summary>
        /// Draws a routing history: a sender node at the left, then one column per NODE_LEVEL group
        /// with each node linked from the node that forwarded to it, and finally a footer node.
        /// oDsLogDetails.Tables[0] must hold ROUTING_ID, ROUTING_SUB_ID, OPERATION_TYPE, STATUS,
        /// SENT_BY, SENT_TO, STAGE_NAME, REQUEST, SENT_DATE and RUN_ID; FROM_ROUTING_ID and
        /// FROM_ROUTING_SUB_ID are optional. NODE_LEVEL and IS_TRAVERSE columns are added to the
        /// caller's table and left filled in. The control is cleared first, even when no rows are
        /// given.
        /// </summary>
        public void DrawRoutingHistory(AddFlow afWorkFlow, DataSet oDsLogDetails)
        {
            /* This is for showing the workflow for an object*/
            decimal x;
            x = 0;
            int y = 0;
            DataRow[] oDrTemp = null;
            DataRow[] oDrTemp1 = null;
            string[] strQry = new string[1];
            DataSet oDsWFColors = new DataSet();
            string sMsg = string.Empty;
            int iCount = 0;
            // Default fill and text colors as OLE color values. They are kept when WF_DEFAULTS has
            // no row for this server or the lookup does not succeed.
            Color colorCompleted = System.Drawing.ColorTranslator.FromOle(16744576);
            Color colorCompletedText = System.Drawing.ColorTranslator.FromOle(16777215);
            Color colorCurrent = System.Drawing.ColorTranslator.FromOle(8454143);
            Color colorCurrentText = System.Drawing.ColorTranslator.FromOle(0);
            Color colorHolded = System.Drawing.ColorTranslator.FromOle(0);
            Color colorHoldedText = System.Drawing.ColorTranslator.FromOle(0);
            string sCurrentToolTip = string.Empty;
            string sText = string.Empty;
            string sTooltip = string.Empty;
            bool bIsInfo = false;
            System.Drawing.Size sySize = new System.Drawing.Size(90, 50);
            System.Drawing.Size sySize2 = new System.Drawing.Size(60, 60);
            // bIsInfo is set only when every log row belongs to the Info team type. In that case
            // node sizes grow from 90x50 and 60x60 to 120x80 and 90x90. A table without a
            // WF_TEAM_ID column leaves it false.
            if (oDsLogDetails != null && oDsLogDetails.Tables.Count > 0 && oDsLogDetails.Tables[ 0].Rows.Count > 0)
            {
                if (oDsLogDetails.Tables[0].Columns.Contains("WF_TEAM_ID"))
                {
                    DataRow[] dRTeam = oDsLogDetails.Tables[ 0].Select("WF_TEAM_ID=" + (int)WTools.ActorTeamType.Info + "");
                    if(dRTeam != null && dRTeam.Length == oDsLogDetails.Tables[0].Rows.Count)
                        bIsInfo = true;
                }
            }
            if (bIsInfo)
            {
                sySize = new System.Drawing.Size(120, 80);
                sySize2 = new System.Drawing.Size(90, 90);
            }

            Node nodeCurrent = null;
            Node nodePrevious = new Node();
            int j = 10;
            int iLevelCount = 0;
            int iNodeLevel = 0;
            int iRoutingID = 0;
            int iRoutingSubID = 0;
            int iFromRoutingID = 0;
            int iFromRoutingSubID = 0;
            int iStatus = 0;
            int iRouting = 0;
            int iOperaType = 0;
            int iMaxLevel = 0;
            List<int> lstOfNodeLevel = new List<int>();
            List<int> lstOfNodeLevelLocation = new List<int>();
            DataTable oDtNodeLevel = new DataTable();
            DataRow[] oDrNodeLevel = null;
            List<int> lstNodeLevel = null;
            try
            {
                afWorkFlow.Items.Clear();
                if (oDsLogDetails != null && oDsLogDetails.Tables.Count > 0 && oDsLogDetails.Tables[0].Rows.Count > 0)
                {
                    x = afWorkFlow.Height / 2;
                    x = Math.Floor(Math.Abs(x));
                    y = Convert.ToInt32(x);
                    // NODE_LEVEL and IS_TRAVERSE are working columns on the caller's table.
                    // IS_TRAVERSE is reset to 0 for every row. Later selections look for the
                    // NotTraversed value, and each drawn row is set to Traversed, so a later pass
                    // at the same level does not pick it up again.
                    if (!oDsLogDetails.Tables[ 0].Columns.Contains("NODE_LEVEL"))
                        oDsLogDetails.Tables[ 0].Columns.Add("NODE_LEVEL", typeof(int));
                    if (!oDsLogDetails.Tables[0].Columns.Contains("IS_TRAVERSE"))
                        oDsLogDetails.Tables[0].Columns.Add("IS_TRAVERSE", typeof(int));
                    oDsLogDetails.Tables[ 0].AcceptChanges();
                    foreach (DataRow oDrWFStage in oDsLogDetails.Tables[0].Rows)
                    {
                        oDrWFStage["IS_TRAVERSE"] = 0;
                    }
                    //condition 1 & 2
                    if (oDsLogDetails.Tables[ 0].Columns.Contains("FROM_ROUTING_ID"))
                    {
                        // Rows with no source routing (FROM_ROUTING_ID null or below 1) are the
                        // roots and get level 0. Their count goes into lstOfNodeLevel, which
                        // collects the size of every group and later supplies the largest fan-out.
                        // When there is no FROM_ROUTING_ID column, every row is put at level 0.
                        oDrTemp = oDsLogDetails.Tables[0].Select(" ISNULL(FROM_ROUTING_ID,0)<1");
                        lstOfNodeLevel.Add(oDrTemp.Length);
                        if (oDrTemp.Length != 0)
                        {
                            foreach (DataRow oDr in oDrTemp)
                            {
                                oDr["NODE_LEVEL"] = 0;
                            }
                        }
                    }
                    else
                    {
                        foreach (DataRow oDr in oDsLogDetails.Tables[0].Rows)
                        {
                            oDr["NODE_LEVEL"] = 0;
                        }
                    }
                    oDsLogDetails.Tables[0].AcceptChanges();
                    //condition 3 & 4
                    if (oDsLogDetails.Tables[0].Columns.Contains("FROM_ROUTING_ID"))
                    {
                        int iWFInfoRoutingId = -1;
                        // Assigns levels to children. Each row whose OPERATION_TYPE is above
                        // Transfer is taken in ascending ROUTING_ID order, and the rows naming it
                        // in FROM_ROUTING_ID get levels after its own. A row's own NODE_LEVEL is
                        // read here, so it must be set before its turn; a null level parses to 0.
                        // Rows that are neither roots nor children of a row taken here keep a null
                        // NODE_LEVEL.
                        foreach (DataRow oDr in oDsLogDetails.Tables[0].Select("OPERATION_TYPE >" + (int)cWorkFlow.OperationType.Transfer + "", "ROUTING_ID ASC"))
                        {
                            int.TryParse(oDr["NODE_LEVEL"].ToString(), out iLevelCount);
                            int.TryParse(oDr["ROUTING_ID"].ToString(), out iWFInfoRoutingId);
                            oDrTemp = oDsLogDetails.Tables[0].Select("FROM_ROUTING_ID =" + iWFInfoRoutingId + "", "FROM_ROUTING_SUB_ID ASC");
                            lstNodeLevel = new List<int>();
                            lstOfNodeLevel.Add(oDrTemp.Length);
                            // Children are grouped by FROM_ROUTING_SUB_ID in ascending order. The
                            // first group gets the parent's level + 1, and each new sub id pushes
                            // the level one further. For a parent at level 2 with children whose
                            // sub ids are 1, 1, 2 and 3, the levels become 3, 3, 4 and 5, so each
                            // source sub-routing gets its own column.
                            foreach (DataRow oDr1 in oDrTemp)
                            {
                                int iFromRoutingSubId = -1;
                                int.TryParse(oDr1["FROM_ROUTING_SUB_ID"].ToString(), out iFromRoutingSubId);
                                if (lstNodeLevel == null || lstNodeLevel.Count == 0)
                                {
                                    oDr1["NODE_LEVEL"] = iLevelCount + 1;
                                    lstNodeLevel.Add(iFromRoutingSubId);
                                }
                                else if (lstNodeLevel.Contains(iFromRoutingSubId))
                                {
                                    oDr1["NODE_LEVEL"] = iLevelCount + 1;
                                }
                                else
                                {
                                    lstNodeLevel.Add(iFromRoutingSubId);
                                    iLevelCount++;
                                    oDr1["NODE_LEVEL"] = iLevelCount + 1;
                                }
                            }

                        }
                        oDsLogDetails.Tables[0].AcceptChanges();
                    }

                    //condition 5
                    int.TryParse(oDsLogDetails.Tables[0].Rows[0]["RUN_ID"].ToString(), out iRouting);
                    // lstOfNodeLevel holds group sizes, not levels, so after sorting its last
                    // entry is the largest number of rows that share one source (or are roots).
                    // That value, iMaxLevel, widens the gap before every drawn column by ten
                    // pixels per row; with a largest group of 3, each column moves 30 further
                    // right.
                    lstOfNodeLevel.Sort();
                    if (lstOfNodeLevel != null && lstOfNodeLevel.Count > 0)
                    {
                        iMaxLevel = lstOfNodeLevel[lstOfNodeLevel.Count - 1];
                        y = iMaxLevel * 70;
                    }
                    //get color info from tables
                    strQry[0] = "*,Select WFD.COMPLETED_STAGE_FORECOLOR, WFD.COMPLETED_STAGE_FILLCOLOR, WFD.CURRENT_STAGE_FORECOLOR, WFD.CURRENT_STAGE_FILLCOLOR, WFD.HOLDED_STAGE_FILLCOLOR, WFD.HOLDED_STAGE_FORECOLOR " +
                          " from WF_DEFAULTS WFD where WFD.SERVER_ID = " + oTools.ServerID.ToString() + "";
                    // Reads the stage colors set for this server from WF_DEFAULTS. The defaults
                    // are replaced only when GetData returns above 0 and a row exists. The stored
                    // values are OLE color integers; a non-numeric value throws in
                    // Convert.ToInt32, and the outer catch then ends the drawing.
                    if (oTools.GetData(oTools.Native, strQry, ref oDsWFColors, ref sMsg) > 0)
                    {
                        if (oDsWFColors != null && oDsWFColors.Tables.Count > 0 && oDsWFColors.Tables[0].Rows.Count > 0)
                        {
                            colorCompleted = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(oDsWFColors.Tables[0].Rows[0]["COMPLETED_STAGE_FILLCOLOR"].ToString().Trim()));
                            colorCompletedText = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(oDsWFColors.Tables[0].Rows[0]["COMPLETED_STAGE_FORECOLOR"].ToString().Trim()));
                            colorCurrent = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(oDsWFColors.Tables[0].Rows[0]["CURRENT_STAGE_FILLCOLOR"].ToString().Trim()));
                            colorCurrentText = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(oDsWFColors.Tables[0].Rows[0]["CURRENT_STAGE_FORECOLOR"].ToString().Trim()));
                            colorHolded = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(oDsWFColors.Tables[0].Rows[0]["HOLDED_STAGE_FILLCOLOR"].ToString().Trim()));
                            colorHoldedText = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(oDsWFColors.Tables[0].Rows[0]["HOLDED_STAGE_FORECOLOR"].ToString().Trim()));
                        }
                    }
                    // The sender node is placed at (10, 10) with the first log row's SENT_BY and
                    // the completed colors, then j moves 200 right for the first column. It has no
                    // Tag, so the parent lookup below never matches it; roots in the first column
                    // link to it because nodePrevious still points at it.
                    y = 10;
                    nodeCurrent = new Node();
                    nodeCurrent.Shape.Style = ShapeStyle.Rectangle;
                    nodeCurrent.Size = sySize;
                    Point obj1PointLocation = new Point(j, y);
                    Lassalle.Flow.Shadow obj1CurrentShadow = new Lassalle.Flow.Shadow(ShadowStyle.BottomRight,
                        System.Drawing.Color.Gray, new System.Drawing.Size(5, 5));

                    nodeCurrent.Location = obj1PointLocation;
                    nodeCurrent.FillColor = colorCompleted;
                    nodeCurrent.TextColor = colorCompletedText;
                    nodeCurrent.Text = oDsLogDetails.Tables[ 0].Rows[0]["SENT_BY"].ToString();
                    nodeCurrent.GradientMode = LinearGradientMode.BackwardDiagonal;
                    nodeCurrent.Font = new Font("Calibri", 8);
                    afWorkFlow.Nodes.Add(nodeCurrent);
                    nodePrevious = nodeCurrent;
                    j = j + 200;
                    // Distinct NODE_LEVEL values, with FROM_ROUTING_ID and FROM_ROUTING_SUB_ID when
                    // present, drive the loop. A level whose rows were all drawn on an earlier pass
                    // selects no rows and does not advance j.
                    oDtNodeLevel = oDsLogDetails.Tables[0].Columns.Contains("FROM_ROUTING_ID")
                        ? new DataView(oDsLogDetails.Tables[0]).ToTable(true, "NODE_LEVEL", "FROM_ROUTING_ID", "FROM_ROUTING_SUB_ID")
                        : new DataView(oDsLogDetails.Tables[0]).ToTable(true, "NODE_LEVEL");
                    //draw node and link
                    foreach (DataRow oDr in oDtNodeLevel.Rows)
                    {
                        // Rows whose NODE_LEVEL is still null fail this parse, so they never get a
                        // node.
                        if (int.TryParse(oDr["NODE_LEVEL"].ToString(), out iNodeLevel))
                        {
                            iCount = y;
                            // Selects the untraversed rows at this level and, separately, those at
                            // the next level. The second set is used only to decide whether to
                            // reorder the first.
                            oDrTemp = oDsLogDetails.Tables[0].Select("IS_TRAVERSE = " + (int)cWorkFlow.WFNodeTravserseStatus.NotTraversed + " AND NODE_LEVEL=" + iNodeLevel + "");
                            DataRow[] dRWFInfoActor = oDsLogDetails.Tables[0].Select("IS_TRAVERSE = " + (int)cWorkFlow.WFNodeTravserseStatus.NotTraversed + " AND NODE_LEVEL=" + (iNodeLevel + 1) + "");
                            // When both this level and the next have more than one untraversed
                            // row, this level's rows are reordered in a copy. For each distinct
                            // source named by the next level, the row with that ROUTING_ID and
                            // ROUTING_SUB_ID is moved to index 0. The drawing loop walks from the
                            // end, so rows with children are drawn last and lowest, and the last
                            // one drawn becomes nodePrevious for the next column.
                            if (dRWFInfoActor.Length > 1 && oDrTemp.Length > 1)
                            {
                                DataSet oDsActors = new DataSet();
                                oDsActors.Merge(oDrTemp);
                                DataSet oDsTemp = new DataSet();
                                oDsTemp.Merge(dRWFInfoActor);
                                DataTable oDtTemp = new DataView(oDsTemp.Tables[0]).ToTable(true, "FROM_ROUTING_ID", "FROM_ROUTING_SUB_ID", "NODE_LEVEL");
                                DataRow[] dRArrFromActors = oDtTemp.Select("");
                                DataRow[] dRArrActors = null;
                                int iSourceId = -1;
                                DataRow dRtempActor = null;
                                foreach (DataRow dRnodeLevelActor in dRArrFromActors)
                                {
                                    int sourceRoutingSubId = int.Parse(((dRnodeLevelActor["FROM_ROUTING_SUB_ID"]) != System.DBNull.Value) ? dRnodeLevelActor["FROM_ROUTING_SUB_ID"].ToString() : "0");
                                    int sourceRoutingId = int.Parse(dRnodeLevelActor["FROM_ROUTING_ID"].ToString());
                                    dRArrActors = oDsActors.Tables[0].Select("ROUTING_SUB_ID=" + sourceRoutingSubId + " AND ROUTING_ID=" + sourceRoutingId + "");
                                    if (dRArrActors.Length != 0)
                                    {
                                        // Moving a row copies its ItemArray into a new row,
                                        // removes the original and inserts the copy at index 0.
                                        // When several sources match, the row moved last ends up
                                        // first.
                                        iSourceId = oDsActors.Tables[0].Rows.IndexOf(dRArrActors[0]);
                                        dRtempActor = oDsActors.Tables[0].NewRow();
                                        dRtempActor.ItemArray = oDsActors.Tables[0].Rows[iSourceId].ItemArray;
                                        oDsActors.Tables[0].Rows.RemoveAt(iSourceId);
                                        oDsActors.Tables[0].Rows.InsertAt(dRtempActor, 0);
                                        oDsActors.Tables[0].AcceptChanges();
                                        dRtempActor = null;
                                        dRArrActors = null;
                                    }
                                }
                                oDsActors.Tables[0].AcceptChanges();
                                // The reselected rows belong to the copy, not to oDsLogDetails.
                                oDrTemp = oDsActors.Tables[0].Select("IS_TRAVERSE = " + (int)cWorkFlow.WFNodeTravserseStatus.NotTraversed + " AND NODE_LEVEL=" + iNodeLevel + "");
                            }

                            if (oDrTemp.Length != 0)
                            {
                                j = j + iMaxLevel * 10;
                                int inc = 1;
                                int overAllCount = oDrTemp.Length;
                                int verticalThreshold = 100 * overAllCount;
                                int verticalIncrement = 0;
                                int verticalStep = 0;
                                int horizontalIncrement = 10;
                                DataRow dR2 = null;
                                int symmetryVerticalThreshold = 10;
                                // Walks the level's rows from last to first. For each row it finds
                                // the parent node and builds a node whose shape, position, text
                                // and colors come from the row. It then marks the row traversed
                                // and adds a link from the parent.
                                for (int j1 = overAllCount - 1; j1 >= 0; j1 = j1 - 1)
                                {
                                    verticalStep++;
                                    dR2 = oDrTemp[j1];
                                    iFromRoutingID = 0;
                                    iFromRoutingSubID = 0;
                                    if (oDtNodeLevel.Columns.Contains("FROM_ROUTING_ID"))
                                        int.TryParse(dR2["FROM_ROUTING_ID"].ToString(), out iFromRoutingID);
                                    if (oDtNodeLevel.Columns.Contains("FROM_ROUTING_SUB_ID"))
                                        int.TryParse(dR2["FROM_ROUTING_SUB_ID"].ToString(), out iFromRoutingSubID);
                                    int.TryParse(dR2["ROUTING_ID"].ToString(), out iRoutingID);
                                    int.TryParse(dR2["ROUTING_SUB_ID"].ToString(), out iRoutingSubID);
                                    // The parent is the node whose Tag equals this row's
                                    // FROM_ROUTING_ID and whose Url equals its
                                    // FROM_ROUTING_SUB_ID, compared as strings. If none matches,
                                    // nodePrevious keeps whatever it last pointed to: the sender
                                    // node in the first column, otherwise an earlier node. Missing
                                    // FROM columns leave both ids at 0.
                                    foreach (Node node in afWorkFlow.Nodes)
                                    {
                                        if (node.Tag != null)
                                        {
                                            if (node.Tag.ToString().Equals(iFromRoutingID.ToString()) && node.Url.ToString().Equals(iFromRoutingSubID.ToString()))
                                            {
                                                nodePrevious = node;
                                                break;
                                            }
                                        }
                                    }
                                    nodeCurrent = new Node();
                                    // Shape and size follow OPERATION_TYPE. Start gives a rounded
                                    // rectangle at the main size; Information and Transfer give a
                                    // parallelogram and FYI an ellipse, both at the second size.
                                    // Other numeric values keep the node's default shape and size.
                                    // A value that does not parse gets a rounded rectangle, and
                                    // since the failed parse sets iOperaType to 0, the node also
                                    // gets the orange coloring below.
                                    if (int.TryParse(dR2["OPERATION_TYPE"].ToString(), out iOperaType))
                                    {
                                        if (iOperaType == (int)cWorkFlow.OperationType.Start)
                                        {
                                            nodeCurrent.Shape.Style = ShapeStyle.RoundRectangle;
                                            nodeCurrent.Size = sySize;
                                        }
                                        else if (iOperaType == (int)cWorkFlow.OperationType.Information || iOperaType == (int)cWorkFlow.OperationType.Transfer)
                                        {
                                            nodeCurrent.Shape.Style = ShapeStyle.Parallelogram;
                                            nodeCurrent.Size = sySize2;

                                        }
                                        else if (iOperaType == (int)cWorkFlow.OperationType.FYI)
                                        {
                                            nodeCurrent.Shape.Style = ShapeStyle.Ellipse;
                                            nodeCurrent.Size = sySize2;
                                        }
                                    }
                                    else
                                    {
                                        nodeCurrent.Shape.Style = ShapeStyle.RoundRectangle;
                                    }
                                    // A lone row sits at (j, 10). Otherwise each successive row
                                    // moves 10 left and 100 down, starting at (j - 10, 10). With
                                    // three rows and j = 440, the nodes land at (430, 10), (420,
                                    // 110) and (410, 210).
                                    if (overAllCount == 1)
                                    {
                                        Point obj2PointLocation = new Point(j, symmetryVerticalThreshold);
                                        lstOfNodeLevelLocation.Add(symmetryVerticalThreshold + 100);
                                        nodeCurrent.Location = obj2PointLocation;

                                    }
                                    else
                                    {
                                        Point obj2PointLocation = new Point(j - horizontalIncrement, symmetryVerticalThreshold + verticalIncrement);
                                        horizontalIncrement = horizontalIncrement + 10;
                                        lstOfNodeLevelLocation.Add(symmetryVerticalThreshold + verticalIncrement);
                                        nodeCurrent.Location = obj2PointLocation;
                                        verticalIncrement = verticalIncrement + 100;
                                    }
                                    // The request text is cut to 30 characters plus '...', so a
                                    // 45-character request shows as 33 characters in the link
                                    // label and tooltip.
                                    sText = dR2["REQUEST"].ToString();
                                    if (sText.Length > 0)
                                    {
                                        if (sText.Length > 30)
                                        {
                                            sText = sText.Substring(0, 30) + "...";
                                        }
                                    }
                                    nodeCurrent.Font = new Font("Calibri", 8);
                                    // A non-empty STAGE_NAME puts the stage in brackets on a
                                    // second line under SENT_TO; SetToolTip later removes that
                                    // line break when it copies the text.
                                    if (dR2["STAGE_NAME"].ToString().Length > 0)
                                    {
                                        nodeCurrent.Text = dR2["SENT_TO"].ToString() + "\r\n" + "[" + dR2["STAGE_NAME"].ToString() + "]";
                                    }
                                    else
                                    {
                                        nodeCurrent.Text = dR2["SENT_TO"].ToString();
                                    }

                                    // dR2 may belong to the reordered copy, so the original row is
                                    // found by ROUTING_ID, ROUTING_SUB_ID and NODE_LEVEL and
                                    // marked Traversed there. That keeps it out of any later pass
                                    // that selects the same level.
                                    DataRow[] dRTraversed = oDsLogDetails.Tables[0].Select("ROUTING_ID=" + iRoutingID + "" +
                                        " and ROUTING_SUB_ID=" + iRoutingSubID + "" +
                                        " and NODE_LEVEL=" + iNodeLevel + "");
                                    if (dRTraversed.Length != 0)
                                        dRTraversed[0]["IS_TRAVERSE"] = (int)cWorkFlow.WFNodeTravserseStatus.Traversed;
                                    // SENT_DATE must convert to a date. An empty or invalid value
                                    // throws, and the outer catch then stops the drawing with the
                                    // nodes added so far left in place. The tooltip shows it in
                                    // en-US form as 'dd-MMM-yyyy HH mm'.
                                    DateTime obj = Convert.ToDateTime(dR2["SENT_DATE"].ToString());
                                    sCurrentToolTip = obj.ToString("dd-MMM-yyyy HH mm", CultureInfo.CreateSpecificCulture("en-US")) + "\r\n" + sText;
                                    // Colors are applied only when STATUS parses. A positive
                                    // OPERATION_TYPE gives the current colors for a Current status
                                    // and the completed colors otherwise. An OPERATION_TYPE of 0
                                    // or below gives an orange fill. An unparseable STATUS leaves
                                    // the library's default colors.
                                    if (int.TryParse(dR2["STATUS"].ToString(), out iStatus))
                                    {
                                        if (iOperaType > 0)
                                        {
                                            if (iStatus == (int)cWorkFlow.ActivityStatus.Current)
                                            {
                                                nodeCurrent.FillColor = colorCurrent;
                                                nodeCurrent.TextColor = colorCurrentText;
                                                nodeCurrent.GradientMode = LinearGradientMode.BackwardDiagonal;
                                            }
                                            else
                                            {
                                                nodeCurrent.FillColor = colorCompleted;
                                                nodeCurrent.TextColor = colorCompletedText;
                                                nodeCurrent.GradientMode = LinearGradientMode.BackwardDiagonal;
                                             }
                                        }
                                        else
                                        {
                                            nodeCurrent.FillColor = Color.Orange;
                                            nodeCurrent.GradientMode = LinearGradientMode.BackwardDiagonal;
                                            nodeCurrent.TextColor = colorCompletedText;
                                        }
                                    }

                                    // Tag and Url record this row's own ROUTING_ID and
                                    // ROUTING_SUB_ID. Children look up their parent by their own
                                    // FROM ids.
                                    nodeCurrent.Tag = iRoutingID;
                                    nodeCurrent.Url = iRoutingSubID.ToString();
                                    Lassalle.Flow.Shadow obj2CurrentShadow = new Lassalle.Flow.Shadow(ShadowStyle.BottomRight,
                                        System.Drawing.Color.Gray, new System.Drawing.Size(5, 5));
                                    afWorkFlow.Nodes.Add(nodeCurrent);

                                    //Add link
                                    Link obj1Link = new Link();
                                    // The link label is the date-and-request text; the tooltip is
                                    // that same text with From and To lines appended by SetToolTip
                                    // from the parent's text and this node's text.
                                    sTooltip = sCurrentToolTip;
                                    SetToolTip(nodePrevious.Text, nodeCurrent.Text, ref sCurrentToolTip);
                                    obj1Link.Tooltip = sCurrentToolTip;
                                    Font fntlinklbl;
                                    fntlinklbl = new Font("Calibri", 7, FontStyle.Bold);
                                    obj1Link.Font = fntlinklbl;
                                    obj1Link.Text = sTooltip;
                                    obj1Link.OrientedText = true;
                                    obj1Link.Stretchable = true;
                                    obj1Link.DrawWidth = 2;
                                    // Information steps get a dotted link; every link is 2 pixels
                                    // wide, stretchable and labelled in bold 7-point Calibri.
                                    if (iOperaType == (int)cWorkFlow.OperationType.Information)
                                    {
                                        obj1Link.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                                    }
                                    // Each drawn row gets exactly one incoming link, from its
                                    // parent node; a parent can collect several.
                                    nodePrevious.Links.Add(obj1Link, nodeCurrent);
                                    y = y + 60;
                                    inc++;
                                }
                                // After a column is drawn, nodePrevious points at the last node
                                // drawn, the one at index 0, and j moves 200 right for the next
                                // column.
                                nodePrevious = nodeCurrent;
                                oDsLogDetails.Tables[0].AcceptChanges();
                                j = j + 200;
                            }
                            PointF obj3Pointf = new PointF();
                            obj3Pointf = nodePrevious.Location;
                            int iNodeLevelHeight = Convert.ToInt32(obj3Pointf.Y) + 200;
                        }
                    }
                    int iLevel = j + 500;
                    int iFinalHight = 10;
                    System.Drawing.Size syLevel = new System.Drawing.Size(400, 30);
                    System.Drawing.Size syLevel2 = new System.Drawing.Size(60, 60);

                    iLevel = j + 1500;
                    // The footer node sits at the top, 1500 pixels past the last column. It shows
                    // the current login and the local time in en-US form, with a gradient toward
                    // white.
                    nodeCurrent = new Node();
                    nodeCurrent.Shape.Style = Lassalle.Flow.ShapeStyle.Parallelogram;
                    syLevel = new System.Drawing.Size(200, 10);
                    nodeCurrent.Size = syLevel;
                    Point objLevelPointLocation = new Point(iLevel, iFinalHight);

                    nodeCurrent.Location = objLevelPointLocation;
                    nodeCurrent.Text = oTools.LoginName + "(" + Convert.ToDateTime(DateTime.Now.ToString()).ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US")) + ")";
                    nodeCurrent.GradientMode = LinearGradientMode.BackwardDiagonal;
                    nodeCurrent.Gradient = true;
                    nodeCurrent.GradientColor = System.Drawing.Color.White;
                    nodeCurrent.Font = new Font("Calibri", 8);
                    afWorkFlow.Nodes.Add(nodeCurrent);
                    iLevel = 10;
                    lstOfNodeLevelLocation.Sort();
                }
            }
            catch
            {
            }
            finally
            {
                oDrTemp = null;
                oDrTemp1 = null;
                strQry = null;
                oDsWFColors = null;
                sMsg = null;
                sCurrentToolTip = null;
                sText = null;
                nodeCurrent = null;
                nodePrevious = null;
                oDtNodeLevel = null;
                oDrNodeLevel = null;
                lstOfNodeLevel = null;
                lstOfNodeLevelLocation = null;
                lstNodeLevel = null;
            }
        }

        /// <summary>
        /// Adds four fixed legend nodes in a row at y = 20, at x = 10, 80, 160 and 230: OPEN in the
        /// current-stage fill, CLOSED in the completed fill, FORWARD as an orange parallelogram,
        /// and RECALL as an ellipse in the completed fill. The control is not cleared first, so a
        /// second call adds a second set. Any exception ends the method without a message.
        /// </summary>
        public void DrawShowLegends(AddFlow afWorkFlow)
        {
            string[] strQry = new string[1];
            DataSet dsWFColors = new DataSet();
            string strErrMsg = string.Empty;
            Color colorCompleted = System.Drawing.ColorTranslator.FromOle(16744576);
            Color colorCompletedText = System.Drawing.ColorTranslator.FromOle(16777215);
            Color colorCurrent = System.Drawing.ColorTranslator.FromOle(8454143);
            Color colorCurrentText = System.Drawing.ColorTranslator.FromOle(0);
            Color colorHolded = System.Drawing.ColorTranslator.FromOle(0);
            Color colorHoldedText = System.Drawing.ColorTranslator.FromOle(0);
            string sCurrentToolTip = string.Empty;
            string sTooltip = string.Empty;
            string sText = string.Empty;
            System.Drawing.Size sySize1 = new System.Drawing.Size(60, 30);
            System.Drawing.Size sySize2 = new System.Drawing.Size(60, 60);

            Node nodeCurrent = null;
            Node nodePrevious = new Node();
            List<int> lstOfNodeLevel = new List<int>();
            List<int> lstOfNodeLevelLocation = new List<int>();
            DataTable dsNodeLevel = new DataTable();
            try
            {
                //get color info from tables
                strQry[0] = "*,Select WFD.COMPLETED_STAGE_FORECOLOR, WFD.COMPLETED_STAGE_FILLCOLOR, WFD.CURRENT_STAGE_FORECOLOR, WFD.CURRENT_STAGE_FILLCOLOR, WFD.HOLDED_STAGE_FILLCOLOR, WFD.HOLDED_STAGE_FORECOLOR " +
                       " from WF_DEFAULTS WFD where WFD.SERVER_ID = " + oTools.ServerID.ToString() + "";
                // Uses the same WF_DEFAULTS lookup as DrawRoutingHistory; the configured colors
                // replace the OLE defaults only when a row exists for this server.
                if (oTools.GetData(oTools.Native, strQry, ref dsWFColors, ref strErrMsg) > 0)
                {
                    if (dsWFColors != null && dsWFColors.Tables.Count > 0 && dsWFColors.Tables[0].Rows.Count > 0)
                    {
                        colorCompleted = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(dsWFColors.Tables[0].Rows[0]["COMPLETED_STAGE_FILLCOLOR"].ToString().Trim()));
                        colorCompletedText = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(dsWFColors.Tables[0].Rows[0]["COMPLETED_STAGE_FORECOLOR"].ToString().Trim()));
                        colorCurrent = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(dsWFColors.Tables[0].Rows[0]["CURRENT_STAGE_FILLCOLOR"].ToString().Trim()));
                        colorCurrentText = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(dsWFColors.Tables[0].Rows[0]["CURRENT_STAGE_FORECOLOR"].ToString().Trim()));
                        colorHolded = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(dsWFColors.Tables[0].Rows[0]["HOLDED_STAGE_FILLCOLOR"].ToString().Trim()));
                        colorHoldedText = System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(dsWFColors.Tables[0].Rows[0]["HOLDED_STAGE_FORECOLOR"].ToString().Trim()));
                    }
                }

                //New Node Open
                nodeCurrent = new Node();
                nodeCurrent.Size = sySize1;
                Point objOpenLocation = new Point(10, 20);
                nodeCurrent.Location = objOpenLocation;
                nodeCurrent.FillColor = colorCurrent;
                nodeCurrent.TextColor = System.Drawing.Color.Black;
                nodeCurrent.Text = "OPEN";
                nodeCurrent.Shape.Style = ShapeStyle.RoundRectangle;
                nodeCurrent.Font = new Font("Calibri", 8);
                afWorkFlow.Nodes.Add(nodeCurrent);

                //New Node Close
                nodeCurrent = new Node();
                nodeCurrent.Size = sySize1;
                Point objCloseLocation = new Point(80, 20);
                nodeCurrent.Location = objCloseLocation;
                nodeCurrent.FillColor = colorCompleted;
                nodeCurrent.TextColor = System.Drawing.Color.Black;
                nodeCurrent.Text = "CLOSED";
                nodeCurrent.Shape.Style = ShapeStyle.RoundRectangle;
                nodeCurrent.Font = new Font("Calibri", 8);
                afWorkFlow.Nodes.Add(nodeCurrent);

                //New Node AS-IS
                nodeCurrent = new Node();
                // FORWARD uses a fixed orange fill rather than a configured color, the same orange
                // that DrawRoutingHistory gives steps whose OPERATION_TYPE is 0 or below.
                nodeCurrent.Size = sySize1;
                Point objAsIsLocation = new Point(160, 20);
                nodeCurrent.Location = objAsIsLocation;
                nodeCurrent.FillColor = System.Drawing.Color.Orange;
                nodeCurrent.TextColor = System.Drawing.Color.Black;
                nodeCurrent.Text = "FORWARD";
                nodeCurrent.Shape.Style = ShapeStyle.Parallelogram;
                nodeCurrent.Font = new Font("Calibri", 8);
                afWorkFlow.Nodes.Add(nodeCurrent);

                //New Node RECALL
                nodeCurrent = new Node();
                nodeCurrent.Size = sySize1;
                Point objRecallLocation = new Point(230, 20);
                nodeCurrent.Location = objRecallLocation;
                nodeCurrent.FillColor = colorCompleted;
                nodeCurrent.TextColor = System.Drawing.Color.Black;
                nodeCurrent.Text = "RECALL";
                nodeCurrent.Shape.Style = ShapeStyle.Ellipse;
                nodeCurrent.Font = new Font("Calibri", 8);
                afWorkFlow.Nodes.Add(nodeCurrent);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends a From line and a To line to sToolTip. Text containing '[' has its CRLF removed,
        /// so 'USER1\r\n[Review]' becomes 'From :USER1[Review]'; text without a bracket is appended
        /// as it is. If either text is null, the exception is swallowed and the tooltip keeps
        /// whatever was appended before it.
        /// </summary>
        private void SetToolTip(string sSourceText, string sDestText, ref string sToolTip)
        {
            try
            {
                sToolTip = sToolTip + ((sSourceText.Contains("[") == true) ? ("\r\nFrom :" + sSourceText.Replace("\r\n", "")) : ("\r\nFrom :" + sSourceText));
                sToolTip = sToolTip + ((sDestText.Contains("[") == true) ? ("\r\nTo:" + sDestText.Replace("\r\n", "")) : ("\r\nTo:" + sDestText));
            }
            catch
            {
            }
        }



        //fill output
        #region "ACTION FILL WITH THE SCHEMA"
        public int GetFillOutboxSchema(ref DataSet voDsSchema, ref string rsErr)
        {
            // Creates a fresh DataSet with one empty table. Its columns are the inputs FillOutbox
            // reads from row 0 of voDsValues: workflow type, send type and option, response,
            // texts, stage ids, dates and the object. Any DataSet passed in is discarded. Returns
            // 1 unless an exception propagates.
            int iRetVal = -1;
            DataTable oDt = new DataTable();
            try
            {
                voDsSchema = null;
                voDsSchema = new DataSet();
                oDt.Columns.Add("WORKFLOW_TYPE", typeof(int));//int
                oDt.Columns.Add("SEND_TYPE", typeof(int));//int
                oDt.Columns.Add("SEND_OPTION", typeof(int));//int
                oDt.Columns.Add("RESPONSE", typeof(int));//int
                oDt.Columns.Add("COMMENTS", typeof(string));//string
                oDt.Columns.Add("TSK_FOR_NEXT_STAGE", typeof(string));//string
                oDt.Columns.Add("TASK_FOR_NEXT_STAGE_CCUSER", typeof(string));//string
                oDt.Columns.Add("MAIL_MESSAGE", typeof(string));//string
                oDt.Columns.Add("CURRENT_SEQUENCE", typeof(int));//int
                oDt.Columns.Add("NEXT_STAGE_ID", typeof(int));//int
                oDt.Columns.Add("UNGUIDED_TRANS_REL_FINAL", typeof(int));//int
                oDt.Columns.Add("UNGUIDED_NEXT_APPROVAL_OF_STAGE", typeof(int));//int
                oDt.Columns.Add("DUE_DATE", typeof(DateTime));
                oDt.Columns.Add("ALERT_DATE", typeof(DateTime));
                oDt.Columns.Add("STAGE_TYPE", typeof(int));
                oDt.Columns.Add("DEF_MAIL_INTIMATION", typeof(int));
                oDt.Columns.Add("OBJECT_ID", typeof(int));
                oDt.Columns.Add("OBJECT_TYPE", typeof(string));//string
                oDt.AcceptChanges();
                voDsSchema.Tables.Add(oDt);
                voDsSchema.AcceptChanges();
                iRetVal = 1;
            }
            finally
            {
            }
            return iRetVal;

        }

        /// <summary>
        /// Performs a send or an approve for the current routing. Row 0 of voDsValues holds the
        /// user's choices, row 0 of oDsRoutingDetails the run, routing and stage, voDsNextStages
        /// the candidate stages, and the To/CC tables the recipients. Approve completes the task
        /// through CompleteTask; any other option submits to the next stages with SubmitForNext.
        /// Returns 1 on success. On failure it returns -1 with a message in rsErr, except when no
        /// next stage is found. sMailIdentifier receives MAIL_IDS when that column exists.
        /// </summary>
        public int FillOutbox(DataSet oDsRoutingDetails, DataSet voDsNextStages, DataSet voDsValues, DataTable oDtToUser, DataTable oDtCcUser, DataSet oDsStageUsers, ref string rsErr, ref string sMailIdentifier)
        {
            int iRetVal = -1;
            string sCurrentDate = string.Empty;

            string sStagevalues = string.Empty;
            string sWorkFlowTitle = string.Empty;
            string sAddApprovalUsers = string.Empty;
            string[] strQry = null;
            string sAPPUSERS = string.Empty;
            StringBuilder sbSchedule = new StringBuilder();
            StringBuilder oSbLoginName = new StringBuilder();

            ArrayList oAlItems = new ArrayList();
            DataRow[] dRs = null;
            DataSet oDsResult = new DataSet();

            DataTable oDtTemp = new DataTable();
            DataSet oDsStageUsersTemp = new DataSet();

            DataTable oDtTempStageUser = new DataTable();

            DataSet oDsNextStages = new DataSet();

            DataTable oDtDum = null;
            DataSet oDsDum = new DataSet();
            DataSet oDsFinalStageUsers = new DataSet();
            
            DataSet oDsTransDetails = null;
            
            Utilities.DocumentTools oDocument = new Utilities.DocumentTools(ref oTools);

            int iTemplateStatus = -1;
            int iUserAction = -1;
            bool bIsHoldingAction = false;
            bool bSingleContinue = false;
            cWorkFlow.WorkflowType iType = cWorkFlow.WorkflowType.SendGuided;
            cWorkFlow.SendType iSendType = cWorkFlow.SendType.Routed;
            cWorkFlow.SendOption iSendOption = cWorkFlow.SendOption.Send;
            int iResponse = 0;
            int iResponseId = -1;
            int iCurrentSequence = -1;
            int iNextStageId = -1;
            int iUNGuidedTransRelFinal = 0;
            int iUNGuidedNextApprovalOfStage = 0;
            int iStageType = 0;
            int iMailIntimation = 0;
            int iObjectId = 0;
            int i = 0;
            int iLastOrder = 0;
            int iResourceType = 0;
            int iRoutingId = 0;
            int iRoutingSubId = 0;
            int iRunId = 0;
            string sObjectType = string.Empty;

            string sEmailSubject = string.Empty;
            string sTaskForNextStage =string.Empty;
            string sTaskForNextStageCCUser=string.Empty;
            string sEmailMessage=string.Empty;
            string sDueDate=string.Empty;
            string sAlertDate=string.Empty;
            DataSet oDsMinVC = new DataSet();
            DataRow dRToSetInputValues = null;
            DataTable dTenumerate = new DataTable();
            try
            {
                // A missing or empty values table stops the call before anything else is read,
                // with message M_6432.
                if (!(voDsValues != null && voDsValues.Tables.Count != 0) || voDsValues.Tables[0].Rows.Count == 0)
                {
                    rsErr = MsgManager.GetMessage("M_6432");
                    return iRetVal;
                }
                dRToSetInputValues = voDsValues.Tables[0].Rows[0];
                // The three enum fields fall back to SendGuided, Routed and Send when their cells
                // do not parse as integers; iUserAction serves only as the parse buffer.
                if (int.TryParse(dRToSetInputValues["WORKFLOW_TYPE"].ToString(), out iUserAction))
                {
                    iType = (cWorkFlow.WorkflowType)iUserAction;
                }

                if (int.TryParse(dRToSetInputValues["SEND_TYPE"].ToString(), out iUserAction))
                {
                    iSendType = (cWorkFlow.SendType)iUserAction;
                }

                if (int.TryParse(dRToSetInputValues["SEND_OPTION"].ToString(), out iUserAction))
                {
                    iSendOption = (cWorkFlow.SendOption)iUserAction;
                }

                sEmailSubject = dRToSetInputValues["COMMENTS"].ToString();
                sTaskForNextStage = dRToSetInputValues["TSK_FOR_NEXT_STAGE"].ToString();
                sTaskForNextStageCCUser = dRToSetInputValues["TASK_FOR_NEXT_STAGE_CCUSER"].ToString();
                sEmailMessage = dRToSetInputValues["MAIL_MESSAGE"].ToString();
                sDueDate = dRToSetInputValues["DUE_DATE"].ToString();
                sAlertDate = dRToSetInputValues["ALERT_DATE"].ToString();
                sObjectType = dRToSetInputValues["OBJECT_TYPE"].ToString();
                // Due and alert dates are reformatted to 'yyyy/MM/dd HH:mm:ss' only when they are
                // non-blank. A non-blank value that is not a date throws, and its message comes
                // back in rsErr.
                if (sDueDate.Trim().Length > 0)
                {
                    sDueDate = Convert.ToDateTime(sDueDate).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"));
                }
                if (sAlertDate.Trim().Length > 0)
                {
                    sAlertDate = Convert.ToDateTime(sAlertDate).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"));
                }

                int.TryParse(dRToSetInputValues["RESPONSE"].ToString(), out iResponse);
                int.TryParse(dRToSetInputValues["CURRENT_SEQUENCE"].ToString(), out iCurrentSequence);
                int.TryParse(dRToSetInputValues["NEXT_STAGE_ID"].ToString(), out iNextStageId);

                int.TryParse(dRToSetInputValues["UNGUIDED_TRANS_REL_FINAL"].ToString(), out iUNGuidedTransRelFinal);
                int.TryParse(dRToSetInputValues["UNGUIDED_NEXT_APPROVAL_OF_STAGE"].ToString(), out iUNGuidedNextApprovalOfStage);
                int.TryParse(dRToSetInputValues["STAGE_TYPE"].ToString(), out iStageType);
                int.TryParse(dRToSetInputValues["DEF_MAIL_INTIMATION"].ToString(), out iMailIntimation);

                int.TryParse(dRToSetInputValues["OBJECT_ID"].ToString(), out iObjectId);
                // Everything below needs at least one routing row; without one the method returns
                // -1 with M_5992. Run, routing and sub-routing ids come from row 0 only, and
                // RESPONSE_ID is read only when that column exists.
                if (oDsRoutingDetails != null && oDsRoutingDetails.Tables.Count > 0 && oDsRoutingDetails.Tables[0].Rows.Count > 0)
                {
                    int.TryParse(oDsRoutingDetails.Tables[0].Rows[0]["RUN_ID"].ToString(), out iRunId);
                    int.TryParse(oDsRoutingDetails.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iRoutingId);
                    int.TryParse(oDsRoutingDetails.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString(), out iRoutingSubId);

                    if (oDsRoutingDetails.Tables[0].Columns.Contains("RESPONSE_ID"))
                        int.TryParse(oDsRoutingDetails.Tables[0].Rows[0]["RESPONSE_ID"].ToString(), out iResponseId);

                    // Adds CC_USER to the caller's stage-user table if it is missing and turns
                    // null cells into 0; the caller's table is changed in place.
                    if (oDsStageUsers != null && oDsStageUsers.Tables.Count > 0 && oDsStageUsers.Tables[0].Rows.Count > 0)
                    {
                        if (!oDsStageUsers.Tables[0].Columns.Contains("CC_USER"))
                        {
                            oDsStageUsers.Tables[0].Columns.Add("CC_USER", System.Type.GetType("System.Int32"));
                        }
                        DataRow[] DrO = oDsStageUsers.Tables[0].Select("CC_USER IS NULL");
                        if (DrO.Length != 0)
                        {
                            foreach (DataRow oDr in DrO)
                            {
                                oDr["CC_USER"] = 0;
                            }
                            oDsStageUsers.AcceptChanges();
                        }
                    }

                    // Takes the current date from oTools.GetDate and normalises it to 'yyyy/MM/dd
                    // HH:mm:ss'. If GetDate does not return 1, the method ends with GetDate's
                    // message; otherwise rsErr is cleared.
                    if (oTools.GetDate(ref sCurrentDate, ref rsErr) != 1)
                    {
                        return iRetVal;
                    }
                    sCurrentDate = System.Convert.ToDateTime(sCurrentDate).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.CreateSpecificCulture("en-US"));
                    rsErr = string.Empty;
                    // A RESPONSE of 0 keeps only next stages linked as Forward; any other response
                    // keeps only Parallel links. The filter is set on the caller's DefaultView and
                    // the matching rows are copied into oDsNextStages. If no next-stage table was
                    // supplied, oDsNextStages has no tables, and a later access to its Tables[0]
                    // throws into the catch.
                    if (iResponse == 0 && voDsNextStages != null && voDsNextStages.Tables.Count > 0)
                    {
                        if (voDsNextStages != null && voDsNextStages.Tables.Count > 0)
                        {
                            voDsNextStages.Tables[0].DefaultView.RowFilter = "LINK_TYPE = " + (int)cWorkFlow.LinkType.Forward + "";
                            oDsNextStages.Tables.Add(voDsNextStages.Tables[0].DefaultView.ToTable());
                        }
                    }
                    else if (iResponse != 0 && voDsNextStages != null && voDsNextStages.Tables.Count > 0)
                    {
                        if (voDsNextStages != null && voDsNextStages.Tables.Count > 0)
                        {
                            voDsNextStages.Tables[0].DefaultView.RowFilter = "LINK_TYPE = " + (int)cWorkFlow.LinkType.Parallel + "";
                            oDsNextStages.Tables.Add(voDsNextStages.Tables[0].DefaultView.ToTable());
                        }
                    }
                    //check users exists
                    if (iSendType == cWorkFlow.SendType.Routed)
                    {
                        // The recipient checks run unless the current stage is a Hold stage and
                        // the option is Approve; the condition reduces to 'not Hold, or not
                        // Approve'.
                        if (iStageType != (int)cWorkFlow.WFStageType.Hold || (iSendOption != cWorkFlow.SendOption.Approve && iStageType == (int)cWorkFlow.WFStageType.Hold))
                        {
                            // The selected stage ids are joined into an IN list, so stages 5 and 7
                            // give '5,7'. With no next stage the method returns -1 and rsErr stays
                            // empty.
                            foreach (DataRow oDr in oDsNextStages.Tables[0].Rows)
                            {
                                sStagevalues = sStagevalues + oDr["STAGE_ID"].ToString() + ",";
                            }

                            if (sStagevalues.Length > 0)
                            {
                                sStagevalues = sStagevalues.Substring(0, sStagevalues.Length - 1);
                            }
                            else
                            {
                                return -1;
                            }

                            // oDsDum holds a copy of the To users with the CC rows appended;
                            // ImportRow keeps only values whose column names exist in the To
                            // table. Rows whose row_status is 'D' are treated as removed by both
                            // filters below.
                            oDsDum.Tables.Add(oDtToUser.Copy());
                            oDsDum.AcceptChanges();

                            if (oDtCcUser != null && oDtCcUser.Rows.Count > 0)
                            {
                                foreach (DataRow oDr in oDtCcUser.Rows)
                                {
                                    oDsDum.Tables[0].ImportRow(oDr);
                                }
                                oDsDum.AcceptChanges();
                            }
                            // At least one non-removed To user (CC_USER 0 or null) must belong to
                            // a selected stage; CC users alone are rejected with M_6150.
                            dRs = oDsDum.Tables[0].Select("row_status <> 'D' and STAGE_ID in(" +
                             sStagevalues + ") AND (CC_USER=0 OR CC_USER IS NULL)");
                            if (dRs.Length < 1)
                            {
                                rsErr = MsgManager.GetMessage("M_6150");
                                return iRetVal;
                            }
                            // oDsStageUsersTemp keeps every non-removed To and CC user of the
                            // selected stages; it later feeds INPUT_RESOURCES.
                            oDsDum.Tables[0].DefaultView.RowFilter = "row_status <> 'D' and STAGE_ID in(" + sStagevalues + ")";
                            oDtTemp = oDsDum.Tables[0].DefaultView.ToTable();
                            oDsStageUsersTemp.Tables.Add(oDtTemp);
                            oDsStageUsersTemp.AcceptChanges();
                            oDsFinalStageUsers = oDsStageUsersTemp;
                            if (oDsFinalStageUsers != null && oDsFinalStageUsers.Tables.Count > 0 && oDsFinalStageUsers.Tables[0].Rows.Count > 0)
                            {
                                // If any user has a SEQUENCE, the stage is checked per sequence
                                // number. Otherwise the approval mode of the first next stage
                                // decides what is checked.
                                oDsFinalStageUsers.Tables[0].DefaultView.RowFilter = "SEQUENCE IS NOT NULL OR SEQUENCE <>''";
                                oDtTemp = oDsFinalStageUsers.Tables[0].DefaultView.ToTable();
                                if (oDtTemp.Rows.Count > 0)
                                {
                                    int iMaxSeq = 0;
                                    // Every sequence from the highest down to 1 that has users
                                    // must include at least one Active user, else M_7382. With
                                    // sequences 1, 1 and 3, numbers 3 and 1 are checked and 2 is
                                    // skipped because it has no rows. Sequence numbers of 0 or
                                    // below are not checked.
                                    iMaxSeq = Convert.ToInt32(oDsFinalStageUsers.Tables[0].Compute("max(SEQUENCE)", ""));
                                    for (i = iMaxSeq; i > 0; i--)
                                    {
                                        oDtDum = null;
                                        oDsFinalStageUsers.Tables[0].DefaultView.RowFilter = "SEQUENCE=" + i.ToString() + "";
                                        oDtDum = oDsFinalStageUsers.Tables[0].DefaultView.ToTable();
                                        if (oDtDum.Rows.Count > 0)
                                        {
                                            oDtDum = null;
                                            oDsFinalStageUsers.Tables[0].DefaultView.RowFilter = "SEQUENCE=" + i.ToString() + " and USERDISABLED=" + (int)cWorkFlow.WFActorUserStatus.Active + "";
                                            oDtDum = oDsFinalStageUsers.Tables[0].DefaultView.ToTable();
                                            if (oDtDum.Rows.Count < 1)
                                            {
                                                rsErr = MsgManager.GetMessage("M_7382");
                                                return iRetVal;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without sequences, an All-approval stage, judged from the
                                    // first next stage, refuses the send when any selected user is
                                    // disabled and lists those names. Other modes need only one
                                    // Active user, else M_5366.
                                    if (oDsNextStages.Tables[0].Rows[0]["APPROVAL_OF_STAGE"].ToString() != "" &&
                                    Convert.ToInt32(oDsNextStages.Tables[0].Rows[0]["APPROVAL_OF_STAGE"].ToString()) == (int)cWorkFlow.APPROVALSTATE.All)
                                    {
                                        oDsFinalStageUsers.Tables[0].DefaultView.RowFilter = "USERDISABLED = " + (int)cWorkFlow.WFActorUserStatus.Disabled + "";
                                        oDtTemp = oDsFinalStageUsers.Tables[0].DefaultView.ToTable();
                                        if (oDtTemp.Rows.Count > 0)
                                        {
                                            foreach (DataRow oDr in oDtTemp.Rows)
                                            {
                                                // Names are joined with a comma before each one
                                                // after the first and a CRLF after each, so two
                                                // disabled users A and B read 'A\r\n,B\r\n' inside
                                                // the message.
                                                if (oSbLoginName.Length > 0) oSbLoginName.Append(",");
                                                oSbLoginName.Append(oDr["USER_NAME"].ToString());
                                                oSbLoginName.Append("\r\n");
                                            }
                                            rsErr = MsgManager.GetMessage("M_16715");
                                            rsErr = rsErr + MsgManager.GetMessage("M_6380") + oSbLoginName.ToString() + "\r\n";
                                            rsErr = rsErr + MsgManager.GetMessage("M_6677");
                                            return iRetVal;
                                        }
                                    }
                                    else
                                    {
                                        oDsFinalStageUsers.Tables[0].DefaultView.RowFilter = "USERDISABLED = " + (int)cWorkFlow.WFActorUserStatus.Active + "";
                                        oDtTemp = oDsFinalStageUsers.Tables[0].DefaultView.ToTable();
                                        if (!(oDtTemp.Rows.Count > 0))
                                        {
                                            rsErr = MsgManager.GetMessage("M_5366");
                                            return iRetVal;
                                        }
                                    }

                                }
                            }
                            foreach (DataRow oDr in oDsStageUsersTemp.Tables[0].Rows)
                            {
                                if (oDr["PLAN_DATE"].ToString() != string.Empty)
                                    sAPPUSERS = Convert.ToDateTime(oDr["PLAN_DATE"]).ToString("dd/MMM/yyyy hh:mm tt", CultureInfo.CreateSpecificCulture("en-US"));
                                int.TryParse(oDr["CC_USER"].ToString(), out iResourceType);
                            }
                        }

                    }
                    else if (iSendType == cWorkFlow.SendType.Routed && iType == cWorkFlow.WorkflowType.SendUnguided)
                    {
                        // Here the To table itself, not a copy, is added to oDsDum, and CC rows
                        // are imported into it, so the caller's To table gains those rows. At
                        // least one row not marked 'D' is required, else M_7534.
                        oDsDum.Tables.Add(oDtToUser);
                        oDsDum.AcceptChanges();
                        if (oDtCcUser != null && oDtCcUser.Rows.Count > 0)
                        {
                            foreach (DataRow oDr in oDtCcUser.Rows)
                            {
                                oDsDum.Tables[0].ImportRow(oDr);
                            }
                            oDsDum.AcceptChanges();
                        }

                        /*If user not exists set error msg and return*/
                        if (!(oDsDum != null && oDsDum.Tables.Count >= 1) || oDsDum.Tables[0].Rows.Count < 1)
                        {
                            rsErr = MsgManager.GetMessage("M_7534");
                            return iRetVal;
                        }
                        oDsDum.Tables[0].DefaultView.RowFilter = "ROW_STATUS <> 'D'";
                        oDtTemp = oDsDum.Tables[0].DefaultView.ToTable();
                        if (oDtTemp.Rows.Count < 1)
                        {
                            rsErr = MsgManager.GetMessage("M_7534");
                            return iRetVal;
                        }
                        oDsStageUsersTemp.Tables.Add(oDtTemp);
                        oDsStageUsersTemp.AcceptChanges();
                    }
                    // Subject and next-stage texts longer than 255 characters are cut to 250 plus
                    // '...', so a 300-character subject becomes 253 characters. The INPUT_MAIL
                    // subject below is read again from voDsValues and is not cut.
                    if (sEmailSubject.Length > 255)
                    {
                        sEmailSubject = sEmailSubject.Substring(0, 250) + "...";
                    }
                    if (sTaskForNextStage.Length > 255)
                    {
                        sTaskForNextStage = sTaskForNextStage.Substring(0, 250) + "...";
                    }
                    if (sTaskForNextStageCCUser.Length > 255)
                    {
                        sTaskForNextStageCCUser = sTaskForNextStageCCUser.Substring(0, 250) + "...";
                    }
                    //setting status message
                    if (iSendOption == cWorkFlow.SendOption.Approve)
                    {
                        sWorkFlowTitle = "Completed";
                    }
                    else
                    {
                        sWorkFlowTitle = "Sent";
                    }
                    //Declaring variables used for API call
                    DataSet dsAPI = new DataSet();
                    string[] strErr = null;
                    int iWFTeamId = -1;
                    int iCurStageId = -1;
                    int iPrecedingStageUser = -1;
                    int[] arrRobosOrder = null;
                    string sCurStageName = string.Empty;
                    DateTime dtValue = DateTime.Now;
                    int iRetValue = -1;
                    // Both branches send a DataSet built from the gateway's schema. GetSchema
                    // returns the input tables used here (INPUT_MAIN, INPUT_STAGES,
                    // INPUT_RESOURCES, INPUT_ROBOS, INPUT_MAIL), ValidateWFProcess checks the
                    // filled set and WFProcess executes it. The rows built in this method all
                    // carry PROCESS_ID 1. The current team, stage id and stage name come from
                    // routing row 0.
                    cWorkFlow oWorkFlowAPI = new cWorkFlow(ref oTools);
                    int.TryParse(oDsRoutingDetails.Tables[0].Rows[0]["WF_TEAM_ID"].ToString(), out iWFTeamId);
                    int.TryParse(oDsRoutingDetails.Tables[0].Rows[0]["STAGE_ID"].ToString(), out iCurStageId);
                    sCurStageName = oDsRoutingDetails.Tables[0].Rows[0]["STAGE_NAME"].ToString();
                    DateTime oDtPlanDate;
                    Nucleus_GateWay.cWorkFlow oNGW = new Nucleus_GateWay.cWorkFlow(ref oTools);
                    Shared.NucleusEnumerators.ReturnCode_Nucleus objReturnCode = ReturnCode_Nucleus.NotReady;
                    DataRow oDrNewRow = null;
                    // Approve path: it validates completion through the gateway, checks that a
                    // transmittal can be made, decides whether parts may be released, checks task
                    // dependencies, then releases the object. Only object types other than DOC and
                    // TSK also execute the gateway's CompleteTask here.
                    if (iSendOption == cWorkFlow.SendOption.Approve)
                    {
                        objReturnCode = oNGW.GetSchema(Int_WorkFlowOperations.CompleteTask, ref dsAPI, ref strErr);
                        if (objReturnCode == ReturnCode_Nucleus.NotReady)
                        {
                            throw new Exception(MsgManager.GetMessage("M_5988"));
                        }
                        // ROUTING_COMMENTS falls back to 'Send for action.' when the mail message
                        // is empty.
                        oDrNewRow = dsAPI.Tables["INPUT_MAIN"].NewRow();
                        //1==APPROVED
                        oDrNewRow["PROCESS_ID"] = 1;
                        oDrNewRow["RUN_ID"] = iRunId;
                        oDrNewRow["ROUTING_ID"] = iRoutingId;
                        oDrNewRow["ROUTING_SUB_ID"] = iRoutingSubId;
                        oDrNewRow["ROUTING_COMMENTS"] = (sEmailMessage.Length > 0 ? sEmailMessage.Trim() : "Send for action.");
                        dsAPI.Tables["INPUT_MAIN"].Rows.Add(oDrNewRow);
                        // For guided workflows, robots set to run when the current stage completes
                        // are added to INPUT_ROBOS before validation, so the validation call
                        // receives them too.
                        if (iType==cWorkFlow.WorkflowType.SendGuided && oNGW.IsRobosAvailable(iRunId, iWFTeamId, iCurStageId, RobosActivateOn.OnComplete, ref arrRobosOrder, ref strErr) == ReturnCode_Nucleus.Ready)
                        {
                            DataTable dtAPiRobos =  dsAPI.Tables["INPUT_ROBOS"];
                            oWorkFlowAPI.CollectRobosInput(iObjectId, sObjectType, iCurStageId, arrRobosOrder, ref dtAPiRobos, 1);
                            dsAPI.AcceptChanges();
                        }
                        objReturnCode = ReturnCode_Nucleus.NotReady;
                        // A NotReady result takes the last entry of strErr, strips its message tag
                        // and throws it, so the catch returns that text in rsErr.
                        objReturnCode = oNGW.ValidateWFProcess(Int_WorkFlowOperations.CompleteTask, ref dsAPI, ref strErr);
                        if (objReturnCode == ReturnCode_Nucleus.NotReady)
                        {
                            rsErr = oNGW.RemoveMessageTag(strErr[strErr.Length - 1].ToString());
                            iRetVal = -1;
                            throw new Exception(rsErr);
                        }
                        // IsTransmittalNeeded must return 1; it also supplies iPrecedingStageUser,
                        // which ReleaseObject receives.
                        iRetValue = oWorkFlowAPI.IsTransmittalNeeded(iRunId, iRoutingId, ref iPrecedingStageUser, ref rsErr);
                        if (iRetValue != 1)
                            throw new Exception(MsgManager.GetMessage("M_1522"));

                        //Checking for parts links
                        strQry = new string[1];
                        bool bAllowRelease = false;
                        int iTransmittalType = 1;
                        // Finds parts linked Forward to the object: for a task, through its
                        // documents in WBS_OBJECTS; for a document, directly in PART_DOCUMENTS.
                        // For any other type strQry[0] stays null. iTransmittalType stays 1 unless
                        // GetData returns 1 with rows.
                        if (sObjectType == "TSK")
                        {
                            strQry[0] = "*, SELECT PD.PART_ID FROM PART_DOCUMENTS PD LEFT JOIN WBS_OBJECTS WO ON WO.OBJECT_ID=PD.IDOC_ID " +
                                " WHERE WO.OBJECT_TYPE = " + (int)cWorkFlow.LinkObjectType.MetaDocument + " AND PD.LINK_TYPE = " + (int)cWorkFlow.LinkType.Forward + " AND WO.TASK_ID IN (" + iObjectId + " )";
                        }
                        else if (sObjectType == "DOC")
                        {
                            strQry[0] = "*, SELECT PART_ID FROM PART_DOCUMENTS WHERE " +
                                " IDOC_ID IN (" + iObjectId + " ) and LINK_TYPE = " + (int)cWorkFlow.LinkType.Forward + "";
                        }
                        if (oTools.GetData(oTools.Native, strQry, ref oDsResult, ref rsErr) == 1)
                        {
                            if (oDsResult != null && oDsResult.Tables.Count > 0 && oDsResult.Tables[0].Rows.Count > 0)
                            {
                                rsErr = string.Empty; //Checking for parts links
                                // ShowMessageOnPartRelease sets bAllowRelease. When it returns 1
                                // and release is refused, the transmittal type drops from 1 to 0;
                                // any other outcome keeps 1.
                                if (oDocument.ShowMessageOnPartRelease(oDsResult, ref bAllowRelease, ref rsErr) == 1)
                                {
                                    if (!bAllowRelease)
                                    {
                                        iTransmittalType = 0;
                                    }
                                }
                            }
                        }

                        #region"Task Dependency Collection"

                        // Task dependency check: only a TSK object adds a row (type
                        // ObjectSchedule), so for other types ValidateTaskRelation is not called.
                        // A result other than 1 returns -1 with M_17005 before anything is
                        // released.
                        DataSet oDsParam = new DataSet();
                        DataRow drParam;
                        Utilities.WBSPublicTools oWbsPubToolsCmn = new Utilities.WBSPublicTools(ref oTools);
                        Shared.NucleusEnumerators.Task.Start_Complete eValMode = Shared.NucleusEnumerators.Task.Start_Complete.Complete;
                        oDsParam.Tables.Add();
                        oDsParam.Tables[0].Columns.Add("OBJECT_ID", typeof(int));
                        oDsParam.Tables[0].Columns.Add("OBJECT_TYPE", typeof(int));
                        if (sObjectType == "TSK")
                        {
                            drParam = oDsParam.Tables[0].NewRow();
                            drParam["OBJECT_TYPE"] = (int)cWorkFlow.LinkObjectType.ObjectSchedule;
                            drParam["OBJECT_ID"] = iObjectId;
                            oDsParam.Tables[0].Rows.Add(drParam);
                        }
                        oDsParam.Tables[0].AcceptChanges();
                        if (oDsParam != null && oDsParam.Tables.Count > 0 && oDsParam.Tables[0].Rows.Count > 0)
                        {
                            if (oWbsPubToolsCmn.ValidateTaskRelation(oDsParam, eValMode, ref rsErr) != 1)
                            {
                                iRetValue = 0;
                                rsErr = MsgManager.GetMessage("M_17005");
                                return -1;
                            }
                        }

                        #endregion

                        /*-------------------------------execute-------------------------------------*/
                        iRetValue = oWorkFlowAPI.ReleaseObject(iRunId, iRoutingId, iRoutingSubId, sEmailSubject, iPrecedingStageUser, iTransmittalType, ref rsErr);
                        // ReleaseObject performs the release with the subject, the preceding stage
                        // user and the transmittal type; a result other than 1 throws its rsErr.
                        if (iRetValue != 1)
                            throw new Exception(rsErr);

                        // For types other than DOC and TSK, the gateway's CompleteTask runs after
                        // the release, with NEED_RELEASED_OBJECT set to 1 on the input that was
                        // validated above.
                        if (sObjectType != "DOC" && sObjectType != "TSK")
                        {
                            dsAPI.Tables["INPUT_MAIN"].Rows[0]["NEED_RELEASED_OBJECT"] = 1;
                            //Complete of task
                            objReturnCode = ReturnCode_Nucleus.NotReady;
                            objReturnCode = oNGW.WFProcess(Int_WorkFlowOperations.CompleteTask, ref dsAPI, ref strErr);
                            if (objReturnCode == ReturnCode_Nucleus.NotReady)
                            {
                                rsErr = oNGW.RemoveMessageTag(strErr[strErr.Length - 1].ToString());
                                iRetVal = -1;
                                throw new Exception(rsErr);
                            }
                        }
                        // Documents trigger a modification mail through DocumentTools; its result
                        // does not affect the value this method returns.
                        if (sObjectType.Equals("DOC"))
                        {
                            string sErrStatus = string.Empty;
                            Utilities.DocumentTools objOfficeUtil = new Utilities.DocumentTools(ref oTools);
                            iRetValue = objOfficeUtil.SendMailForDocumentModification(
                                                                     iObjectId,
                                                                    (int)(Utilities.DocumentTools.DocumentModificationType.DocumentModifiedAndTransmitted),
                                                                    true, ref sErrStatus);
                        }
                        // MAIL_IDS is read only if the gateway schema has that column; otherwise
                        // sMailIdentifier keeps the caller's value.
                        if (dsAPI.Tables["INPUT_MAIN"].Columns.Contains("MAIL_IDS"))
                            sMailIdentifier = dsAPI.Tables["INPUT_MAIN"].Rows[0]["MAIL_IDS"].ToString();
                        iRetVal = 1;
                    }
                    else
                    {
                        // dTenumerate lists RUN_ID and LOGIN_NAME for every To (non-CC) recipient
                        // and is handed to Upd_Template at the end.
                        dTenumerate.Columns.Add("RUN_ID", typeof(int));
                        dTenumerate.Columns.Add("LOGIN_NAME", typeof(string));

                        // IS_EXTERNAL must hold an integer; a missing column or an empty value
                        // throws here and ends in the catch.
                        if (Convert.ToInt32(oDsRoutingDetails.Tables[0].Rows[0]["IS_EXTERNAL"].ToString()) == 1)
                        {

                        }
                        objReturnCode = oNGW.GetSchema(Int_WorkFlowOperations.SubmitForNext, ref dsAPI, ref strErr);
                        if (objReturnCode == ReturnCode_Nucleus.NotReady)
                        {
                            throw new Exception(MsgManager.GetMessage("M_5988"));
                        }
                        oDrNewRow = dsAPI.Tables["INPUT_MAIN"].NewRow();
                        oDrNewRow["PROCESS_ID"] = 1;
                        oDrNewRow["RUN_ID"] = iRunId;
                        oDrNewRow["ROUTING_ID"] = iRoutingId;
                        oDrNewRow["ROUTING_SUB_ID"] = iRoutingSubId;
                        // RESPONSE_ID is sent only when the routing row carried a positive one.
                        if (iResponseId > 0)
                            oDrNewRow["RESPONSE_ID"] = iResponseId;
                        dsAPI.Tables["INPUT_MAIN"].Rows.Add(oDrNewRow);

                        // Adds one INPUT_STAGES row per next stage. Approval mode and stage type
                        // come from the single values row, so every next stage gets the same ones.
                        // The final-transmittal setting maps HasTransmittalTask to 1,
                        // HasNoTransmittalTask to 0 with the stage type forced to AsIs, and
                        // anything else to 0.
                        foreach (DataRow oDr in oDsNextStages.Tables[0].Rows)
                        {
                            oDrNewRow = dsAPI.Tables["INPUT_STAGES"].NewRow();
                            oDrNewRow["PROCESS_ID"] = 1;
                            oDrNewRow["STAGE_ID"] = oDr["STAGE_ID"];
                            oDrNewRow["APPROVAL_OF_STAGE"] = iUNGuidedNextApprovalOfStage;
                            oDrNewRow["STAGE_TYPE"] = iStageType;

                            if (iUNGuidedTransRelFinal == (int)cWorkFlow.WFSInfoSetting.HasTransmittalTask)
                            {
                                oDrNewRow["IS_FINAL_TRANSMITTAL"] = 1;
                            }
                            else if (iUNGuidedTransRelFinal == (int)cWorkFlow.WFSInfoSetting.HasNoTransmittalTask)
                            {
                                oDrNewRow["IS_FINAL_TRANSMITTAL"] = 0;
                                oDrNewRow["STAGE_TYPE"] = (int)cWorkFlow.WFStageType.AsIs;
                            }
                            else
                            {
                                oDrNewRow["IS_FINAL_TRANSMITTAL"] = 0;
                            }
                            // With no task text, a default is built from the stage names:
                            // finishing 'Review' and moving to 'Approve' gives 'Finished Review do
                            // Approve'.
                            string sTaskforNextStagevalue = sTaskForNextStage.Trim().Length == 0 ? "Finished " + sCurStageName + " do " + oDr["STAGE_NAME"].ToString() : sTaskForNextStage.Trim();
                            oDrNewRow["TASK_FOR_NEXT_STAGE"] = sTaskforNextStagevalue;
                            oDrNewRow["TASK_FOR_NEXT_STAGE_CC_USER"] = sTaskForNextStageCCUser.Trim();
                            oDrNewRow["ROUTING_COMMENTS"] = (sEmailMessage.Length > 0 ? sEmailMessage.Trim() : "Send for action.");
                            dsAPI.Tables["INPUT_STAGES"].Rows.Add(oDrNewRow);
                        }
                        //set the users
                        foreach (DataRow oDr in oDsStageUsersTemp.Tables[0].Rows)
                        {
                            // Adds one INPUT_RESOURCES row per selected user; CC_USER 1 becomes a
                            // CC actor and any other value a Sent actor.
                            oDrNewRow = dsAPI.Tables["INPUT_RESOURCES"].NewRow();
                            oDrNewRow["PROCESS_ID"] = 1;
                            oDrNewRow["STAGE_ID"] = oDr["STAGE_ID"];
                            oDrNewRow["LOGIN_NAME"] = oDr["LOGIN_NAME"].ToString().Trim();
                            int.TryParse(oDr["CC_USER"].ToString(), out iResourceType);
                            oDrNewRow["RESOURCE_TYPE"] = iResourceType == 1 ? (int)cWorkFlow.WFActorType.CC : (int)cWorkFlow.WFActorType.Sent;

                            // In a Sequential stage, a user who is alone in that stage gets
                            // SEQUENCE 1; otherwise, and in the other modes, the user's own
                            // SEQUENCE is kept. The Select on INPUT_STAGES expects the user's
                            // stage to be among the next stages and throws if it is not.
                            if (int.TryParse(dsAPI.Tables["INPUT_STAGES"].Select("STAGE_ID=" + oDr["STAGE_ID"])[0]["APPROVAL_OF_STAGE"].ToString(), out iLastOrder) && iLastOrder == (int)cWorkFlow.APPROVALSTATE.Sequential)
                                oDrNewRow["SEQUENCE"] = (oDsStageUsersTemp.Tables[0].Select("STAGE_ID=" + oDr["STAGE_ID"]).Length != 1) ? oDrNewRow["SEQUENCE"] = oDr["SEQUENCE"] : 1;
                            else
                                oDrNewRow["SEQUENCE"] = oDr["SEQUENCE"];
                            // PLAN_DATE is sent only when it parses as a date; otherwise the
                            // column keeps its default.
                            if (DateTime.TryParse(oDr["PLAN_DATE"].ToString(), out oDtPlanDate))
                                oDrNewRow["PLAN_DATE"] = oDtPlanDate;
                            dsAPI.Tables["INPUT_RESOURCES"].Rows.Add(oDrNewRow);
                            if (iResourceType == 0)
                            {
                                DataRow dR = dTenumerate.NewRow();
                                dR["RUN_ID"] = iRunId;
                                dR["LOGIN_NAME"] = oDr["LOGIN_NAME"].ToString().Trim();
                                dTenumerate.Rows.Add(dR);
                            }
                        }
                        dTenumerate.AcceptChanges();
                        // Guided workflows collect two kinds of robots: those set OnComplete for
                        // the current stage, then those set OnNext for each next stage.
                        // arrRobosOrder is reset to null between the two.
                        if (iType==cWorkFlow.WorkflowType.SendGuided && oNGW.IsRobosAvailable(iRunId, iWFTeamId, iCurStageId, RobosActivateOn.OnComplete, ref arrRobosOrder, ref strErr) == ReturnCode_Nucleus.Ready)
                        {
                            DataTable dtAPiRobos = dsAPI.Tables["INPUT_ROBOS"];
                            oWorkFlowAPI.CollectRobosInput(iObjectId, sObjectType, iCurStageId, arrRobosOrder, ref dtAPiRobos, 1);
                            dsAPI.AcceptChanges();
                        }
                        arrRobosOrder = null;
                        if (iType == cWorkFlow.WorkflowType.SendGuided)
                        {
                            foreach (DataRow dR in oDsNextStages.Tables[0].Rows)
                            {
                                if (oNGW.IsRobosAvailable(iRunId, iWFTeamId, Convert.ToInt32(dR["STAGE_ID"].ToString()), RobosActivateOn.OnNext, ref arrRobosOrder, ref strErr) == ReturnCode_Nucleus.Ready)
                                {
                                    DataTable dtAPiRobos = dsAPI.Tables["INPUT_ROBOS"];
                                    oWorkFlowAPI.CollectRobosInput(iObjectId, sObjectType, Convert.ToInt32(dR["STAGE_ID"].ToString()), arrRobosOrder, ref dtAPiRobos, 1);
                                    dsAPI.AcceptChanges();
                                }
                            }
                        }
                        // A mail row is added only when MAIL_MESSAGE is non-empty, with COMMENTS
                        // as the subject and MAIL_MESSAGE as the content.
                        if (voDsValues.Tables[0].Rows[0]["MAIL_MESSAGE"].ToString() != string.Empty)
                        {

                            oDrNewRow = dsAPI.Tables["INPUT_MAIL"].NewRow();
                            oDrNewRow["PROCESS_ID"] = 1;
                            oDrNewRow["MAIL_SUBJECT"] = voDsValues.Tables[0].Rows[0]["COMMENTS"].ToString();
                            oDrNewRow["MAIL_CONTENT"] = voDsValues.Tables[0].Rows[0]["MAIL_MESSAGE"].ToString();
                            dsAPI.Tables["INPUT_MAIL"].Rows.Add(oDrNewRow);

                        }
                        dsAPI.AcceptChanges();
                        int iOutVal = 0;
                        /* Validate API call with Validate mode First */
                        iOutVal = oNGW.ValidateWFBeforeExecution();
                        // Gateway validation runs only when ValidateWFBeforeExecution returns 1.
                        // On failure, an _NUCLEUS_ERROR_MESSAGE_ column in INPUT_MAIN takes
                        // precedence over the last strErr entry as the message.
                        if (iOutVal == 1)
                        {
                            objReturnCode = ReturnCode_Nucleus.NotReady;
                            objReturnCode = oNGW.ValidateWFProcess(Int_WorkFlowOperations.SubmitForNext, ref dsAPI, ref strErr);
                            if (objReturnCode == ReturnCode_Nucleus.NotReady)
                            {
                                if (dsAPI.Tables["INPUT_MAIN"].Columns.Contains("_NUCLEUS_ERROR_MESSAGE_"))
                                {
                                    rsErr = dsAPI.Tables["INPUT_MAIN"].Rows[0]["_NUCLEUS_ERROR_MESSAGE_"].ToString();
                                    iRetVal = -1;
                                    throw new Exception(rsErr);
                                }
                                else
                                {
                                    rsErr = oNGW.RemoveMessageTag(strErr[strErr.Length - 1].ToString());
                                    iRetVal = -1;
                                    throw new Exception(rsErr);
                                }
                            }
                        }
                        objReturnCode = ReturnCode_Nucleus.NotReady;

                        // Executes the submit. On NotReady, rsErr is built from all of strErr when
                        // it has entries and otherwise keeps its current text.
                        objReturnCode = oNGW.WFProcess(Int_WorkFlowOperations.SubmitForNext, ref dsAPI, ref strErr);
                        if (objReturnCode == ReturnCode_Nucleus.NotReady)
                        {
                            if (strErr.Length != 0)
                                rsErr = CNucleusTools.RemoveMessageTag(strErr);
                            iRetVal = -1;
                            throw new Exception(rsErr);
                        }
                        if (dsAPI.Tables["INPUT_MAIN"].Columns.Contains("MAIL_IDS"))
                            sMailIdentifier = dsAPI.Tables["INPUT_MAIN"].Rows[0]["MAIL_IDS"].ToString();
                        iRetVal = 1;
                    }
                    // After either branch, guided workflows mark every routing row with
                    // IS_ROUTE_REQ 1, adding the column if needed. Then, unless
                    // bDoNotUpdateTemplate is set, Upd_Template is called with the server date and
                    // the To recipient list. On the Approve path dTenumerate is an empty table
                    // without columns, because it is filled only on the submit path.
                    if (iType==cWorkFlow.WorkflowType.SendGuided)
                    {
                        //Update attached objects
                        if (oDsRoutingDetails != null && oDsRoutingDetails.Tables.Count > 0)
                        {
                            if (!oDsRoutingDetails.Tables[0].Columns.Contains("IS_ROUTE_REQ"))
                            {
                                oDsRoutingDetails.Tables[0].Columns.Add("IS_ROUTE_REQ", System.Type.GetType("System.Int32"));
                                oDsRoutingDetails.Tables[0].AcceptChanges();
                            }
                            foreach (DataRow oDr in oDsRoutingDetails.Tables[0].Rows)
                            {
                                oDr["IS_ROUTE_REQ"] = 1;
                            }
                            oDsRoutingDetails.Tables[0].AcceptChanges();
                        }
                        if (!bDoNotUpdateTemplate)
                        {
                            oDocument.Upd_Template(oDsRoutingDetails, false, sCurrentDate, oDsMinVC, ref oDsTransDetails, ref
                               iTemplateStatus, bIsHoldingAction, ref bSingleContinue, dTenumerate);
                        }

                    }
                }
                else
                {
                    rsErr = MsgManager.GetMessage("M_5992");
                }
            }
            catch (Exception oEx)
            {
                // Any exception, including those thrown on purpose above, ends here. Its message
                // goes to rsErr and the method returns iRetVal as it stood at that point.
                rsErr = oEx.Message;
            }
            finally
            {
                oDsNextStages = null;
                dRs = null;
                oDsDum = null;
                oDtTemp = null;
                oDsStageUsersTemp = null;
                oDsFinalStageUsers = null;
                oDtDum = null;
                oDtTempStageUser = null;
                oDsMinVC = null;
                oDsResult = null;
                oDsTransDetails = null;
                oDocument = null;
                oSbLoginName = null;
                sCurrentDate = null;
                sDueDate = null;
                sAlertDate = null;
                sStagevalues = null;
                sWorkFlowTitle = null;
                sAddApprovalUsers = null;
                strQry = null;
                sbSchedule = null;
                oAlItems = null;
            }
            return iRetVal;
        }

        #endregion

        #region "Complete Object"
        /// <summary>
        /// To do the complete operation of objects in workflow, this method is used/
        /// </summary>
        public int CompleteObject(int iRunID, int iRoutingID, cWorkFlow.WorkflowType oType, DataSet oDsWSDetails, DataTable oDtToUser, DataTable oDtCcUser, DataSet oDsStageUsers, ref string sErr)
        {
            // Completes the current activity. It checks the checklist, validates a CompleteTask
            // request through the gateway, and asks the user for a comment. It then builds an
            // outbox row and hands it to FillOutbox. Returns 1 on success; otherwise -1 with the
            // message in sErr. Errors are also written to the error log, except a cancelled
            // comment dialog, which returns directly.
            int iRetVal = -1;
            sErr = string.Empty;
            cWorkFlow oWorkFlow = null;
            DataSet oDsOutbox = null;
            int iStageType = -1;
            int iObjId = -1;
            string sObjType = string.Empty;
            string sComments = string.Empty;
            try
            {
                #region"OK"

                oWorkFlow = new cWorkFlow(ref oTools);

                // ValidateCheckList returning 0 stops with M_16716; any other result continues.
                if (oWorkFlow.ValidateCheckList(oDsWSDetails) == 0)
                {
                    throw (new ApplicationException(MsgManager.GetMessage("M_16716")));
                }
                int iRoutingSubID = 0;
                int iOrgRoutingID = 0;
                int iOrgRunID = 0;
                string[] str = null;
                DataSet oDs = new DataSet();
                int iUserGroupID = -1;
                int iStageID = -1;
                int[] arrRobosOrder = null;

                /*---------------------- Validating API Call--------------------------*/
                #region"Validate API Call"
                if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                {
                    // Ids come from the first workspace row; without rows they keep their initial
                    // values, and the gateway validation below decides.
                    int.TryParse(oDsWSDetails.Tables[0].Rows[0]["RUN_ID"].ToString(), out iOrgRunID);
                    int.TryParse(oDsWSDetails.Tables[0].Rows[0]["ROUTING_ID"].ToString(), out iOrgRoutingID);
                    int.TryParse(oDsWSDetails.Tables[0].Rows[0]["ROUTING_SUB_ID"].ToString(), out iRoutingSubID);
                    int.TryParse(oDsWSDetails.Tables[0].Rows[0]["WF_TEAM_ID"].ToString(), out iUserGroupID);
                    int.TryParse(oDsWSDetails.Tables[0].Rows[0]["STAGE_ID"].ToString(), out iStageID);
                    string sStageName = oDsWSDetails.Tables[0].Rows[0]["STAGE_NAME"].ToString();
                    if (oDsWSDetails.Tables[0].Columns.Contains("OBJECT_ID"))
                        int.TryParse(oDsWSDetails.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjId);
                    if (oDsWSDetails.Tables[0].Columns.Contains("OBJECT_TYPE"))
                        sObjType = oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
                }
                Nucleus_GateWay.cWorkFlow oNGW = new Nucleus_GateWay.cWorkFlow(ref oTools);
                Shared.NucleusEnumerators.ReturnCode_Nucleus objReturnCode = ReturnCode_Nucleus.NotReady;
                // This CompleteTask request is built only for validation and is not executed in
                // this method. For guided workflows, robots for the current stage are added first,
                // as on FillOutbox's approve path.
                objReturnCode = oNGW.GetSchema(Int_WorkFlowOperations.CompleteTask, ref oDs, ref str);
                if (objReturnCode == ReturnCode_Nucleus.NotReady)
                {
                    throw new Exception(MsgManager.GetMessage("M_5988"));
                }
                DataRow dRNew = oDs.Tables["INPUT_MAIN"].NewRow();
                dRNew["PROCESS_ID"] = 1;
                dRNew["RUN_ID"] = iOrgRunID;
                dRNew["ROUTING_ID"] = iOrgRoutingID;
                dRNew["ROUTING_SUB_ID"] = iRoutingSubID;
                dRNew["ROUTING_COMMENTS"] = "Send for action.";
                oDs.Tables["INPUT_MAIN"].Rows.Add(dRNew);
                cWorkFlow.WorkflowType eOnCompleteActivateRobos = cWorkFlow.WorkflowType.SendGuided;
                eOnCompleteActivateRobos = oType;
                if (eOnCompleteActivateRobos == cWorkFlow.WorkflowType.SendGuided &&
                    oNGW.IsRobosAvailable(iOrgRunID, iUserGroupID, iStageID, RobosActivateOn.OnComplete, ref arrRobosOrder, ref str) ==
                    ReturnCode_Nucleus.Ready)
                {
                    DataTable dtAPiRobos = oDs.Tables["INPUT_ROBOS"];
                    // iObjId and sObjType have been read from oDsWSDetails above.
                    oWorkFlow.CollectRobosInput(iObjId, sObjType, iStageID, arrRobosOrder, ref dtAPiRobos, 1);
                    oDs.AcceptChanges();
                }
                /*Preparing validation api*/
                objReturnCode = ReturnCode_Nucleus.NotReady;
                // A gateway rejection throws the last message in str with its tag removed.
                objReturnCode = oNGW.ValidateWFProcess(Int_WorkFlowOperations.CompleteTask, ref oDs, ref str);
                if (objReturnCode == ReturnCode_Nucleus.NotReady)
                {
                    sErr = oNGW.RemoveMessageTag(str[str.Length - 1].ToString());
                    throw new Exception(sErr);
                }

                // The modal comment dialog is shown only after gateway validation succeeds. A
                // blank comment becomes the fixed text 'Acitivity completed'; cancelling returns
                // -1 with M_2313.
                frmHoldingComment frc = new frmHoldingComment("Complete", ref oTools);
                frc.ShowDialog();
                if (frc.btnoK)
                {
                    sComments = frc.sComment;
                    sComments = sComments.Trim();
                    if (sComments == "")
                    {
                        sComments = "Acitivity completed";
                    }
                }
                else
                {
                    sErr = MsgManager.GetMessage("M_2313");
                    return -1;
                }
                #endregion
                #region "Fill Mailbox Schema"
                // GetFillOutboxSchema supplies the input table; a failure there is rethrown as an
                // ApplicationException.
                if (!(GetFillOutboxSchema(ref oDsOutbox, ref sErr) == 1))
                {
                    throw new ApplicationException(sErr);
                }
                // Object id, type and stage type are read again from the workspace row for the
                // outbox row; each one is read only when its column exists.
                if (oDsWSDetails != null && oDsWSDetails.Tables.Count > 0 && oDsWSDetails.Tables[0].Rows.Count > 0)
                {
                    if (oDsWSDetails.Tables[0].Columns.Contains("STAGE_TYPE"))
                        int.TryParse(oDsWSDetails.Tables[0].Rows[0]["STAGE_TYPE"].ToString(), out iStageType);
                    if (oDsWSDetails.Tables[0].Columns.Contains("OBJECT_ID"))
                        int.TryParse(oDsWSDetails.Tables[0].Rows[0]["OBJECT_ID"].ToString(), out iObjId);
                    if (oDsWSDetails.Tables[0].Columns.Contains("OBJECT_TYPE"))
                        sObjType = oDsWSDetails.Tables[0].Rows[0]["OBJECT_TYPE"].ToString();
                }
                // The outbox row marks this as a Complete send with a Complete option and a Normal
                // response. It uses the comment as both subject and mail text, and sets the
                // sequence and next stage to -1.
                DataRow oDr = oDsOutbox.Tables[0].NewRow();
                oDr["WORKFLOW_TYPE"] = (int)oType;
                oDr["SEND_TYPE"] = (int)cWorkFlow.SendType.Complete;
                oDr["SEND_OPTION"] = (int)cWorkFlow.SendOption.Complete;
                oDr["RESPONSE"] = (int)cWorkFlow.ResponseStatus.Normal;
                oDr["COMMENTS"] = sComments;
                oDr["MAIL_MESSAGE"] = sComments;
                oDr["CURRENT_SEQUENCE"] = -1;
                oDr["NEXT_STAGE_ID"] = -1;
                oDr["UNGUIDED_TRANS_REL_FINAL"] = 0;
                oDr["UNGUIDED_NEXT_APPROVAL_OF_STAGE"] = 0;
                oDr["DEF_MAIL_INTIMATION"] = 0;
                oDr["STAGE_TYPE"] = iStageType;
                oDr["OBJECT_ID"] = iObjId;
                oDr["OBJECT_TYPE"] = sObjType;
                oDsOutbox.Tables[0].Rows.Add(oDr);
                oDsOutbox.Tables[0].AcceptChanges();
                // oDsStageUsers is passed both as the next-stage set and as the stage-user set;
                // the mail identifiers that FillOutbox returns are stored in sMailId.
                if (!(FillOutbox(oDsWSDetails, oDsStageUsers, oDsOutbox, oDtToUser, oDtCcUser, oDsStageUsers, ref sErr, ref sMailId) == 1))
                {
                    throw new ApplicationException(sErr);
                }
                #endregion
                #endregion
                iRetVal = 1;
            }
            catch (Exception rsEx)
            {
                sErr = rsEx.Message;
                try
                {
                    // Logging runs after sErr is set, and a failure while logging is ignored, so
                    // the original message is kept.
                    oTools.ErrorLog(rsEx.ToString(), rsEx.Message, "", "DocumentTools", "Utilities");
                }
                catch
                {
                }
            }
            finally
            {
            }
            return iRetVal;
        }
        #endregion

        #region "Validate on send and complete"

        /// <summary>
        /// Validate an object before sending.
        /// </summary>
        public int ValidateOnSend(cWorkFlow.SendOption veSendOption, DataSet voDsWSDetails, string vsObjectName, ref string rsErr)
        {
            // Checks whether the current user may send the object on. Unguided objects are
            // refused. Any and All stages ask IsLastUserInCurrentStage; Sequential stages ask
            // IsLastUserInSequence for the login name and the current SEQUENCE. A Versioned or
            // Open object in an All or Sequential stage is refused unless the user is last.
            // Returns 1 when allowed and -1 with rsErr otherwise; with no workspace rows it
            // returns -1 and leaves rsErr untouched.
            int iRetVal = -1;
            int iRoutingId = -1;
            int iCurrentStageInformation = -1;
            int iGuidedUnguided = -1;
            cWorkFlow oWFlow = new cWorkFlow(ref oTools);
            int iCurrentSeq = -1;
            int iStageApprType = 0;
            bool bSequence = false;
            cWorkFlow.SequenceStatus oStatus = cWorkFlow.SequenceStatus.LastUser;
            DataRow[] dRNCDetails = new DataRow[1];
            try
            {
                if (voDsWSDetails != null && voDsWSDetails.Tables.Count > 0 && voDsWSDetails.Tables[0].Rows.Count > 0)
                {
                    dRNCDetails[0] = voDsWSDetails.Tables[0].Rows[0];
                    if (voDsWSDetails.Tables[0].Columns.Contains("ROUTING_ID"))
                        int.TryParse(dRNCDetails[0]["ROUTING_ID"].ToString(), out iRoutingId);
                    if (voDsWSDetails.Tables[0].Columns.Contains("OBJECT_GUID_UNGUIDED"))
                        int.TryParse(dRNCDetails[0]["OBJECT_GUID_UNGUIDED"].ToString(), out iCurrentStageInformation);
                    if (voDsWSDetails.Tables[0].Columns.Contains("GUIDED_UNGUIDED"))
                        int.TryParse(dRNCDetails[0]["GUIDED_UNGUIDED"].ToString(), out iGuidedUnguided);
                    if (voDsWSDetails.Tables[0].Columns.Contains("APPROVAL_OF_STAGE"))
                        int.TryParse(dRNCDetails[0]["APPROVAL_OF_STAGE"].ToString(), out iStageApprType);
                    if (voDsWSDetails.Tables[0].Columns.Contains("SEQUENCE"))
                        int.TryParse(dRNCDetails[0]["SEQUENCE"].ToString(), out iCurrentSeq);
                    if (iGuidedUnguided == (int)cWorkFlow.WFModeInfo.Unguided)
                    {
                        rsErr = MsgManager.GetMessage("M_7477");
                        return iRetVal;
                    }
                    // For Any and All stages the result goes into bSequence, but only All stages
                    // act on it below.
                    if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.Any)
                    {
                        oWFlow.IsLastUserInCurrentStage(iRoutingId, ref bSequence, ref rsErr);
                    }
                    else if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.All)
                    {
                        oWFlow.IsLastUserInCurrentStage(iRoutingId, ref bSequence, ref rsErr);
                    }
                    else if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.Sequential)
                    {
                        // Only a call that returns 1 and reports LastUser sets bSequence; any
                        // other outcome leaves it false, and a Versioned or Open object is then
                        // refused below.
                        if (oWFlow.IsLastUserInSequence(iRoutingId, oTools.LoginName, ref oStatus, iCurrentSeq) == 1)
                        {
                            if (oStatus == cWorkFlow.SequenceStatus.LastUser)
                            {
                                bSequence = true;
                            }
                        }
                    }
                    // Versioned and Open objects follow the same rules and differ only in message
                    // text; any other version status passes, as do Any-approval stages.
                    if (iCurrentStageInformation == (int)cWorkFlow.ObjectVersionStatus.Versioned)
                    {
                        if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.All)
                        {
                            if (!(bSequence))
                            {
                                rsErr = MsgManager.GetMessage("M_7475") + " " + vsObjectName + " " + MsgManager.GetMessage("M1_7475")
                                    + " " + vsObjectName + " " + MsgManager.GetMessage("M2_7475");
                                return iRetVal;
                            }
                        }
                        if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.Sequential)
                        {
                            //To check if the user is the last user in seq
                            if (!(bSequence))
                            {
                                rsErr = MsgManager.GetMessage("M_16717");
                                return iRetVal;
                            }
                        }
                    }
                    else if (iCurrentStageInformation == (int)cWorkFlow.ObjectVersionStatus.Open)
                    {
                        if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.All)
                        {
                            if (!(bSequence))
                            {
                                rsErr = MsgManager.GetMessage("M_7475") + vsObjectName + MsgManager.GetMessage("M1_7475") + vsObjectName + "' from your workspace Close this object.";
                                return iRetVal;
                            }
                        }
                        if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.Sequential)
                        {
                            //To check if the user is the last user in seq
                            if (!(bSequence))
                            {
                                rsErr = MsgManager.GetMessage("M_16717");
                                return iRetVal;
                            }
                        }
                    }
                    iRetVal = 1;
                }
            }
            finally
            {
                oWFlow = null;
            }
            return iRetVal;
        }

        /// <summary>
        /// Validate the object before complete
        /// </summary>
        public int ValidateOnComplete(DataSet voDsWSDetails, string vsObjectName, string vsObjectType, ref string rsErr)
        {
            // Checks whether the current user may complete the object. DCN and DCR are always
            // refused, as are unguided objects. Versioned objects may complete only in a Hold
            // stage, and in All or Sequential stages only as the last user. Open objects must pass
            // a transmittal-queue check, must be in a Hold stage when they are documents or tasks,
            // and in All or Sequential stages must be completed by the last user. Returns 1 when
            // allowed and -1 with rsErr otherwise.
            int iRetVal = -1;
            int iRunId = 0;
            int iRoutingId = -1;
            int iCurrentStageInformation = -1;
            int iGuidedUnguided = -1;
            cWorkFlow oWFlow = new cWorkFlow(ref oTools);
            int iCurrentSeq = -1;
            int iStageApprType = 0;
            int iStageType = 0;
            bool bSequence = false;
            cWorkFlow.SequenceStatus oStatus = cWorkFlow.SequenceStatus.LastUser;
            DataRow[] dRNCDetails = new DataRow[1];
            try
            {
                // The DCN/DCR refusal comes before the workspace data is examined, so it applies
                // even with an empty DataSet.
                if (vsObjectType.Equals("DCN") ||
                    vsObjectType.Equals("DCR"))
                {
                    rsErr = MsgManager.GetMessage("M_7458") + vsObjectName + "'.";
                    return iRetVal;
                }
                // With no workspace rows the method returns -1 without setting rsErr.
                if (voDsWSDetails != null && voDsWSDetails.Tables.Count > 0 && voDsWSDetails.Tables[0].Rows.Count > 0)
                {
                    dRNCDetails[0] = voDsWSDetails.Tables[0].Rows[0];
                    if (voDsWSDetails.Tables[0].Columns.Contains("RUN_ID"))
                        int.TryParse(dRNCDetails[0]["RUN_ID"].ToString(), out iRunId);
                    if (voDsWSDetails.Tables[0].Columns.Contains("ROUTING_ID"))
                        int.TryParse(dRNCDetails[0]["ROUTING_ID"].ToString(), out iRoutingId);
                    if (voDsWSDetails.Tables[0].Columns.Contains("OBJECT_GUID_UNGUIDED"))
                        int.TryParse(dRNCDetails[0]["OBJECT_GUID_UNGUIDED"].ToString(), out iCurrentStageInformation);
                    if (voDsWSDetails.Tables[0].Columns.Contains("GUIDED_UNGUIDED"))
                        int.TryParse(dRNCDetails[0]["GUIDED_UNGUIDED"].ToString(), out iGuidedUnguided);
                    if (voDsWSDetails.Tables[0].Columns.Contains("APPROVAL_OF_STAGE"))
                        int.TryParse(dRNCDetails[0]["APPROVAL_OF_STAGE"].ToString(), out iStageApprType);
                    if (voDsWSDetails.Tables[0].Columns.Contains("SEQUENCE"))
                        int.TryParse(dRNCDetails[0]["SEQUENCE"].ToString(), out iCurrentSeq);
                    if (voDsWSDetails.Tables[0].Columns.Contains("STAGE_TYPE"))
                        int.TryParse(dRNCDetails[0]["STAGE_TYPE"].ToString(), out iStageType);
                    if (iGuidedUnguided == (int)cWorkFlow.WFModeInfo.Unguided)
                    {
                        rsErr = MsgManager.GetMessage("M_7458") + vsObjectName + MsgManager.GetMessage("M1_7458");
                        return iRetVal;
                    }
                    if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.Any)
                    {
                        oWFlow.IsLastUserInCurrentStage(iRoutingId, ref bSequence, ref rsErr);
                    }
                    else if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.All)
                    {
                        oWFlow.IsLastUserInCurrentStage(iRoutingId, ref bSequence, ref rsErr);
                    }
                    else if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.Sequential)
                    {
                        if (oWFlow.IsLastUserInSequence(iRoutingId, oTools.LoginName, ref oStatus, iCurrentSeq) == 1)
                        {
                            if (oStatus == cWorkFlow.SequenceStatus.LastUser)
                            {
                                bSequence = true;
                            }
                        }
                    }

                    if (iCurrentStageInformation == (int)cWorkFlow.ObjectVersionStatus.Versioned)
                    {
                        // A Versioned object in an Any stage: a non-Hold stage is always refused,
                        // with M_16718 when the user is not last and M_16719 when they are; a Hold
                        // stage passes without checking the user.
                        if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.Any)
                        {
                            if (!(iStageType == (int)cWorkFlow.WFStageType.Hold))
                            {
                                if (!(bSequence))
                                {
                                    rsErr = MsgManager.GetMessage("M_16718");
                                    return iRetVal;
                                }
                                rsErr = MsgManager.GetMessage("M_16719");
                                return iRetVal;
                            }
                        }
                        else if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.All || iStageApprType == (int)cWorkFlow.APPROVALSTATE.Sequential)
                        {
                            // All or Sequential: a user who is not last is refused first; a last
                            // user is still refused with M_17221 unless the stage is Hold.
                            if (!(bSequence))
                            {
                                if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.All)
                                    rsErr = MsgManager.GetMessage("M_7461") + vsObjectName + MsgManager.GetMessage("M1_7466");
                                else if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.Sequential)
                                    rsErr = MsgManager.GetMessage("M_16720");
                                return iRetVal;
                            }
                            if (iStageType != (int)cWorkFlow.WFStageType.Hold)
                            {
                                rsErr = MsgManager.GetMessage("M_17221");
                                return iRetVal;
                            }
                        }
                    }
                    else if (iCurrentStageInformation == (int)cWorkFlow.ObjectVersionStatus.Open)
                    {
                        // For an Open object the run's transmittal queue status is checked, and -1
                        // skips the check. Any status other than Recalled refuses. A recalled
                        // document or task must also have an approval status code (APP_STAT_CODE
                        // for documents, APP_STATUS_CODE for tasks) when that column exists.
                        int iStatus = -1;
                        iStatus = oWFlow.TransQueueStatus(iRunId, ref rsErr);
                        if (iStatus != -1)
                        {
                            if (iStatus != (int)cWorkFlow.ActivityStatus.Recalled)
                            {
                                rsErr = MsgManager.GetMessage("M_7466") + vsObjectName + MsgManager.GetMessage("M1_7466");
                                return iRetVal;
                            }
                            else
                            {
                                if (vsObjectType == "DOC")
                                {
                                    if (voDsWSDetails.Tables[0].Columns.Contains("APP_STAT_CODE"))
                                    {
                                        if (voDsWSDetails.Tables[0].Rows[0]["APP_STAT_CODE"] == DBNull.Value
                                            ||
                                            !(voDsWSDetails.Tables[0].Rows[0]["APP_STAT_CODE"].ToString().Length > 0))
                                        {
                                            rsErr = MsgManager.GetMessage("M_7459");
                                            return iRetVal;
                                        }
                                    }
                                }
                                else if (vsObjectType == "TSK")
                                {
                                    if (voDsWSDetails.Tables[0].Columns.Contains("APP_STATUS_CODE"))
                                        if (voDsWSDetails.Tables[0].Rows[0]["APP_STATUS_CODE"] == DBNull.Value ||
                                        !(voDsWSDetails.Tables[0].Rows[0]["APP_STATUS_CODE"].ToString().Length > 0))
                                        {
                                            rsErr = MsgManager.GetMessage("M_7460");
                                            return iRetVal;
                                        }
                                }

                            }
                        }
                        // Any message left by earlier calls is dropped here before the remaining
                        // checks.
                        rsErr = string.Empty;
                        // Documents and tasks must be in a Hold stage to be completed while Open;
                        // otherwise they are refused with M_7459 or M_7460.
                        if (vsObjectType == "DOC" ||
                            vsObjectType == "TSK")
                        {
                            if (iStageType != (int)cWorkFlow.WFStageType.Hold &&
                                vsObjectType == "TSK")
                            {
                                rsErr = MsgManager.GetMessage("M_7460");
                                return iRetVal;
                            }
                            if (iStageType != (int)cWorkFlow.WFStageType.Hold && vsObjectType == "DOC")
                            {
                                rsErr = MsgManager.GetMessage("M_7459");
                                return iRetVal;
                            }
                        }
                        // As in the Versioned case, All and Sequential stages require the last
                        // user, and Any stages pass.
                        if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.All || iStageApprType == (int)cWorkFlow.APPROVALSTATE.Sequential)
                        {
                            if (!(bSequence))
                            {
                                if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.All)
                                    rsErr = MsgManager.GetMessage("M_7461") + vsObjectName + MsgManager.GetMessage("M1_7466");
                                else if (iStageApprType == (int)cWorkFlow.APPROVALSTATE.Sequential)
                                    rsErr = MsgManager.GetMessage("M_16720");
                                return iRetVal;
                            }
                        }
                    }

                    iRetVal = 1;
                }
            }
            finally
            {
                oWFlow = null;
            }
            return iRetVal;
        }

        #endregion

    }
}
