/*
 * Shows the documents attached to one task in a grid grouped by link type, and either returns the
 * picked document id or opens the document. The query joins DOC_INFO, FILE_INDEX and WBS_OBJECTS
 * for the task id and loads the result through oTools.GetData. The constructor that takes a
 * cDataTransferObjects sets selectDoc mode, where Select writes SelectedDocId into that shared
 * object and closes the form. The other constructor sets View mode, where Select opens the
 * document through oTools.oIShowObj. A double-click opens the document in either mode.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Shared;
using WMsg;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
namespace Workflow
{
    public partial class frmSelectLinkReferDoc : Form
    {
        #region Enum
        public enum OperationType { selectDoc, View }
        #endregion

        #region Variables
        int iRetVal = -1;
        Tools oTools = null;
        cDataTransferObjects oDobj = null;
        int iD = -1;
        int iObjectID = -1;

        DataSet oDsDocs = null;

        /// <summary>
        /// Each constructor overwrites this value, so the default only holds before construction.
        /// </summary>
        int iOperationType = (int)OperationType.selectDoc;    
        #endregion
        #region Constructor
        /// <summary>
        /// The caller keeps its reference to rDobj and reads SelectedDocId from it after the dialog
        /// closes.
        /// </summary>
        public frmSelectLinkReferDoc(ref Tools rTools, int iTask_ID, ref cDataTransferObjects rDobj)
        {
            oTools = rTools;
            iObjectID = iTask_ID;
            iOperationType =(int) OperationType.selectDoc;
            oDobj = rDobj;
            // InitializeComponent must run before FillGriD, because FillGriD binds data to grdDocs
            // and expands gvDocs.
            InitializeComponent();
            FillGriD();
        }

        /// <summary>
        /// There is no transfer object in this mode, so btnSelect_Click takes the ShowDocument
        /// branch instead of returning an id.
        /// </summary>
        public frmSelectLinkReferDoc(ref Tools rTools, int iTask_ID, int iCalledFor = (int)OperationType.View)
        {
            oTools = rTools;
            iObjectID = iTask_ID;
            iOperationType =(int) OperationType.View;
          
            InitializeComponent();

            btnSelect.Text = MsgManager.GetCaptions("M_8562");
            FillGriD();

        }
        #endregion
        #region Methods
        private void FillGriD()
        {
            string[] sQuery = new string[1];
            int iRetVal =- 1;
            string sErrDesc = string.Empty;

            try
            {
                // The CASE maps LINK_TYPE 0 to 'Link Document' and 1 to 'Refer Document', and any
                // other value gives NULL. For task 42 the filter reads "WO.TASK_ID=42 and
                // WO.OBJECT_TYPE=0".
                sQuery[0] = "*,"+
                 "SELECT IDOC_ID,DI.DOC_NO,ORIGINAL_F_NAME,DOC_DESCRIPTION," +"CASE WO.LINK_TYPE WHEN 0 THEN 'Link Document' WHEN 1 THEN 'Refer Document' END AS 'LINK_TYPE'"+
                 " FROM DOC_INFO DI " +
                 " INNER JOIN FILE_INDEX ON FILE_INDEX.FILE_ID = DI.FILE_ID " +
                 " INNER JOIN WBS_OBJECTS WO ON DI.IDOC_ID=WO.OBJECT_ID "+
                  " WHERE "
                 +" WO.TASK_ID=" + iObjectID +" and WO.OBJECT_TYPE=0";

                iRetVal = oTools.GetData(oTools.Native, sQuery, ref oDsDocs, ref sErrDesc);
                // The grid is bound only when the call did not return -1 and the first table has
                // rows. Otherwise it keeps no data source.
                if (iRetVal != -1 && oDsDocs != null && oDsDocs.Tables.Count > 0 && oDsDocs.Tables[0].Rows.Count > 0)
                {

                    grdDocs.DataSource = oDsDocs.Tables[0];
                    // gvDocs groups on the LINK_TYPE column, so this opens every link-type group
                    // and its rows show at once.
                    gvDocs.ExpandAllGroups();

                }
            }
            catch (Exception EX)
            {

            }
        }
        #endregion

        #region Events
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {

            DataRow oRow = null;
            try
            {
                DevExpress.XtraGrid.Views.Grid.GridView oView = grdDocs.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                if (oView == null) return;
                // Only exactly one selected row goes on. Zero rows shows M_3288 and several rows
                // show M_3339. The row actually used is the focused one.
                int iRowsCount = oView.GetSelectedRows().Count();
                if (iRowsCount == 0)
                {
                    MessageBox.Show(MsgManager.GetMessage("M_3288"));
                }
                else if (iRowsCount == 1)
                {
                    oRow = oView.GetFocusedDataRow();
                    if (oRow != null)
                    {
                        if (iOperationType == (int)OperationType.selectDoc)
                        {
                            // A blank IDOC_ID leaves the form open with nothing written. A
                            // non-numeric value makes int.Parse throw into the catch below, so the
                            // form also stays open.
                            if (oRow["IDOC_ID"] != null && oRow["IDOC_ID"].ToString().Trim() != string.Empty)
                            {
                                oDobj.SelectedDocId = int.Parse(oRow["IDOC_ID"].ToString().Trim());
                                Close();
                            }
                           
                        }
                        else
                        {
                            ShowDocument();
                        }
                    }
                }
                else
                    MessageBox.Show(MsgManager.GetMessage("M_3339"));
              

            }
            catch (Exception EX)
            { }
        }

        /// <summary>
        /// The double-click opens the document without checking iOperationType, even in selectDoc
        /// mode.
        /// </summary>
        private void gvDocs_DoubleClick(object sender, EventArgs e)
        {
            ShowDocument();
        }

        #endregion

        #region Mehods
        private void ShowDocument()
        {
            DataRow oRow = null;
            string sErrDesc = string.Empty;
            int iDocId = -1;
            int iRetVal = -1;
            try
            {

                DevExpress.XtraGrid.Views.Grid.GridView oView = grdDocs.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                if (oView == null) return;
                // This is the same single-row check as btnSelect_Click, but here zero or several
                // rows return without a message.
                int iRowsCount = oView.GetSelectedRows().Count();
                if (iRowsCount == 0)
                {
                    return;
                }
                else if (iRowsCount == 1)
                {
                    oRow = oView.GetFocusedDataRow();
                    if (oRow != null)
                    {
                        iDocId = int.Parse(oRow["IDOC_ID"].ToString());
                        // Show returns 1 on success. Any other value turns sErrDesc into an
                        // exception, which the catch shows as a warning titled with the
                        // application name.
                        iRetVal = oTools.oIShowObj.Show(iDocId,ref sErrDesc);
                        if (iRetVal != 1)
                            throw new Exception(sErrDesc);
                    }
                }
                else
                    return; 
                

            }
            catch (Exception EX)
            {
                MessageBox.Show(EX.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                sErrDesc = null;

            }
        }
        #endregion 
    }

}
