using System;

using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraTreeList.Nodes;
using Shared;
using Shared.Enumerators;
using Shared.NucleusEnumerators;
using WSecurity;

namespace Workflow
{
    public partial class frmSendObjectAttachmentDetails : Form
    {
        /// <summary>
        /// Backs the attached-objects tree. FillAttachedObjectDetails replaces it with a new
        /// DataSet on every call and binds its first table's default view only when the collector
        /// returns rows.
        /// </summary>
        DataSet oDsAttachedObjects;
        /// <summary>
        /// Rows of the related tree, filled by reference in FillRelatedDocumentDetails and null
        /// until the first load. The action methods read its first table directly: the row with
        /// PARENT_ID = 0 stands in when no related node is selected, and a matching row with a
        /// positive PARENT_ID counts as a child entry, which most actions refuse.
        /// </summary>
        DataSet oDsRelatedObjects;
        /// <summary>
        /// Public so callers can read what the last check-in or check-out produced. ReplaceDocument
        /// and CheckIn_CheckOut reset it to an empty DataSet before acting, and CheckIn_CheckOut
        /// passes it by reference to the service.
        /// </summary>
        public DataSet oDsCheckOutCheckin;

        #region " Fields "
        /// <summary>
        /// Shared services object taken from the ref constructor. Logging, message boxes, icon data
        /// and every document operation go through it, so the form must be built with that
        /// constructor before HandleLoad or any action method is called.
        /// </summary>
        Tools oTools;
        /// <summary>
        /// Collector created afresh by each fill method; FillAttachedObjectDetails sets it back to
        /// null in its finally block.
        /// </summary>
        private cSendObjects cSend;
        /// <summary>
        /// Schema rows handed to AddAssociatedDocument. AddAssociatedDocuments resets it on each
        /// call, and FillAssoSchema appends the single context row.
        /// </summary>
        private DataSet oDsAssoSchema;

        /// <summary>
        /// Id and type of the routed object whose attachments are listed. They are written only
        /// through the ObjectId and ObjectType setters and read by FillAttachedObjectDetails.
        /// </summary>
        private int iObjectId = 0;
        private string sObjectType = string.Empty;
        
        /// <summary>
        /// Error text shared across methods. The collectors and service calls write into it by
        /// reference, and HandleLoad turns it into an exception when the attached load returns a
        /// negative code. Some methods declare a local of the same name, so their errors never
        /// reach this field.
        /// </summary>
        private string sErr = string.Empty;
        /// <summary>
        /// Last result code. Most action methods treat any value other than 1 as failure, while the
        /// fill and preview methods test for a positive value.
        /// </summary>
        private int iRet = -1;
        //Variables used for Associated Association
        private int iRoutingId = -1;
        /// <summary>
        /// Routing context copied into the association schema row by FillAssoSchema. Together with
        /// iRoutingId and iRunId it stays -1 unless the host sets the matching property first.
        /// </summary>
        private int iRoutingSubId = -1;
        private int iRunId = -1;
        
        // Variables for Caching related preview display
        private DataSet oDspreview = null;
        // Variables for Autovue
        private PreviewViewer ePreviewViewer = PreviewViewer.Wrench;
        /// <summary>
        /// Embedded viewer forms. WrenchViewerPrivewDocument creates a new one on each call and
        /// docks it over the preview panel, and PreviewRelatedItems removes the previous one before
        /// the next preview so the WebBrowser is Controls[0] again.
        /// </summary>
        private AutoVue.frmPreviewAutoVue ofrmPreviewAutoVue = null;
        private AutoVue.frmPreviewJvue ofrmPreviewJvue = null;      
       
        /// <summary>
        /// Security checker created on first use in PreviewOrdinaryFiles and reused afterwards.
        /// </summary>
        private WSecurity.CSecurity oCsecurity = null;

        // Variable for related preview
        private int iSelectedObjIdLastAcess = -1;
        /// <summary>
        /// Last attached object whose related documents were loaded. FillRelatedDocumentDetails
        /// updates these only when the attached tree has a selection, so a reload after a replace,
        /// check-in or association still targets the same object once the selection is gone. A
        /// value of -1 means nothing has been loaded yet.
        /// </summary>
        private int iSelectedObjTypeLastAcess = -1;
        /// <summary>
        /// Records which tree was clicked last: true after a click in the attached tree, false
        /// after a click in the related tree. ShowDocumentDetails uses it to choose between the
        /// selected related row and the root related row.
        /// </summary>
        private bool bFlag = false;
        #endregion " Fields "

      
        #region " Overriden Properties"
        /// <summary>
        /// Write-only input read by FillAttachedObjectDetails. Set it together with ObjectId before
        /// HandleLoad; a later change has no effect until the attached tree is filled again.
        /// </summary>
        public string ObjectType
        {
            set
            {
                sObjectType = value;
            }
        }

        public int ObjectId
        {
            set
            {
                iObjectId = value;
            }
        }

        /// <summary>
        /// Routing input used only when a new association is added; it lands in the schema row
        /// built by FillAssoSchema.
        /// </summary>
        public int RoutingId
        {
            set
            {
                iRoutingId = value;
            }
        }

        public int RoutingSubId
        {
            set
            {
                iRoutingSubId = value;
            }
        }

        public int RunId
        {
            set
            {
                iRunId = value;
            }
        }
        #endregion " Overriden Properties"

        /// <summary>
        /// Builds only the designer layout. oTools stays unset, so the data and action methods need
        /// the other constructor.
        /// </summary>
        public frmSendObjectAttachmentDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the caller's Tools instance for logging, icon data and every document service call
        /// made by the form.
        /// </summary>
        public frmSendObjectAttachmentDetails(ref Tools roTools)
        {
            InitializeComponent();

            oTools = roTools;
        }

        #region Added
        /// <summary>
        /// Fills the two image-combo editors that turn a value in a row's icon column into an
        /// image. For each file-type entry, the icon at [0, iC, 2] of oTools.objIconArray is added
        /// to both image lists, and an item keyed by the upper-cased value at [0, iC, 1] points at
        /// it. Six fixed items for non-file rows follow. The icon column text must match an item
        /// value exactly for an image to appear.
        /// </summary>
        private void AddRepositoryItems()
        {
            try
            {
                // Reassigns the image list so the items added below index into it.
                riImgCmbo.SmallImages = imlFileIcons;

                // The loop count comes from objAListIcon while the icons come from objIconArray,
                // so the array's second dimension must hold at least as many entries as the list.
                // A shorter array throws, and the catch below then skips the rest of the setup.
                for (int iC = 0; iC < oTools.objAListIcon.Count; iC++)
                {
                    imlFileIcons.Images.Add((System.Drawing.Icon)((object[,,])oTools.objIconArray)[0, iC, 2]);
                    // Uses iC as the image index. That matches the icon just added only while
                    // imlFileIcons starts this loop empty.
                    riImgCmbo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("  ", ((object[,,])oTools.objIconArray)[0, iC, 1].ToString().ToUpper(), iC));

                    // imgRefer already holds the design-time images, so each new icon's index is
                    // Count - 1 rather than iC. With nine images loaded in the designer, the first
                    // file icon lands at index 9.
                    imgRefer.Images.Add((System.Drawing.Icon)((object[,,])oTools.objIconArray)[0, iC, 2]);
                    riImgCmbo1.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("  ", ((object[,,])oTools.objIconArray)[0, iC, 1].ToString().ToUpper(), imgRefer.Images.Count - 1));
                }

                //Action Item  
                imlFileIcons.Images.Add(imgOtherIcons.Images[0]);
                // The fixed entries continue the index sequence after the file icons. With 20 file
                // types, _action uses image 20, _bom 21, _part 22, _task 23, _dcr 24 and _dcn 25.
                // Only the attached tree's editor receives them here.
                riImgCmbo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("  ", "_action", oTools.objAListIcon.Count));

                //BOM
                imlFileIcons.Images.Add(imgOtherIcons.Images[1]);
                riImgCmbo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("  ", "_bom", oTools.objAListIcon.Count + 1));

                //Part
                imlFileIcons.Images.Add(imgOtherIcons.Images[2]);
                riImgCmbo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("  ", "_part", oTools.objAListIcon.Count + 2));

                //Task
                imlFileIcons.Images.Add(imgOtherIcons.Images[3]);
                riImgCmbo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("  ", "_task", oTools.objAListIcon.Count + 3));

                //DCR 
                imlFileIcons.Images.Add(imgOtherIcons.Images[5]);
                // Source image 4 of imgOtherIcons is skipped, so DCR and DCN take source images 5
                // and 6 while their target indexes stay consecutive at Count + 4 and Count + 5.
                riImgCmbo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("  ", "_dcr", oTools.objAListIcon.Count + 4));


                //DCN
                imlFileIcons.Images.Add(imgOtherIcons.Images[6]);
                riImgCmbo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("  ", "_dcn", oTools.objAListIcon.Count + 5));

                xtlAttachedObjects.RepositoryItems.Add(riImgCmbo);

            }
            catch (Exception ex)
            {
                // Setup errors are only logged, with no message to the user, so a failure partway
                // leaves the editors holding whatever items were added before it.
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, " ", this.Name, "Workflow");
                }
                catch { }
             }
        }
        #endregion Added




        #region Attached Objects

        /// <summary>
        /// Loads the attachments of iObjectId and sObjectType through cSendObjects and binds them
        /// as a tree. The tree is rebound only when the call returns a positive code and the first
        /// table has rows; on an empty or failed result the previous binding stays on screen.
        /// Exceptions are not caught here, so callers must handle them. The code returned is the
        /// collector's own.
        /// </summary>
        public int FillAttachedObjectDetails()
        {
            sErr = string.Empty;
            cSend = new cSendObjects(ref oTools);
            iRet = -1;
            oDsAttachedObjects = new DataSet();
            try
            {
                iRet = cSend.CollectAttachedObjectDetails(iObjectId, sObjectType, ref oDsAttachedObjects, ref sErr);
                if (iRet > 0 && oDsAttachedObjects != null && oDsAttachedObjects.Tables.Count > 0 && oDsAttachedObjects.Tables[0].Rows.Count > 0)
                {
                    // Sl_NO keys each node and PARENT_Sl_NO names its parent row, which gives the
                    // nesting shown in the tree.
                    xtlAttachedObjects.KeyFieldName = "Sl_NO";
                    xtlAttachedObjects.ParentFieldName = "PARENT_Sl_NO";
                    xtlAttachedObjects.DataSource = oDsAttachedObjects.Tables[0].DefaultView;
                    // Expands every level so nested attachments are visible without clicks.
                    xtlAttachedObjects.ExpandAll();
                    
                }
                return iRet;
            }
            finally
            {
                // Drops the collector whether the call succeeded or threw; the next fill makes a
                // new one.
                cSend = null;
            }
            
        }

        #endregion Attached Objects

        #region FormEvents
        /// <summary>
        /// Registers this form with CWEIManager using the running module name and the form name.
        /// The result code is not acted on and any exception is swallowed, so a failed registration
        /// leaves the form usable with no message.
        /// </summary>
        private void frmSendObjectAttachmentDetails_Load(object sender, EventArgs e)
        {
            try
            {
                CWEIManager Manager = null;
                object oParent = null;
                Manager = new CWEIManager(ref oTools);
                oParent = (System.Windows.Forms.Form)this;
                string sErr = string.Empty;
                if (Manager.Initialise(System.Reflection.Assembly.GetExecutingAssembly().ManifestModule.Name, this.Name, ref oParent, ref sErr) == 1)
                {
                }
            }
            catch
            {
            }
        }
        #endregion FormEvents


        #region Related Objects
        /// <summary>
        /// Reloads the related tree for the newly focused attached node. Both focus handlers are
        /// detached first because FillRelatedDocumentDetails focuses the first related node and
        /// this method then clears that focus. With the handlers attached, those changes would
        /// start a preview and clear the attached focus, which would fire this handler again.
        /// </summary>
        private void xtlAttachedObjects_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            try
            {
                try
                {
                    xtlRelatedObjects.FocusedNodeChanged -= xtlRelatedObjects_FocusedNodeChanged;
                    xtlAttachedObjects.FocusedNodeChanged -= xtlAttachedObjects_FocusedNodeChanged;
                    Cursor.Current = Cursors.WaitCursor;
                    iRet = FillRelatedDocumentDetails();
                    // Clears the focus that FillRelatedDocumentDetails put on the first related
                    // node, so no related row counts as chosen until the user picks one.
                    xtlRelatedObjects.Selection.Clear();
                    xtlRelatedObjects.FocusedNode = null;
                    // Reattached on both the success path and the catch path so the trees keep
                    // responding after a failure.
                    xtlRelatedObjects.FocusedNodeChanged += xtlRelatedObjects_FocusedNodeChanged;
                    xtlAttachedObjects.FocusedNodeChanged += xtlAttachedObjects_FocusedNodeChanged;
                }
                catch (Exception ex)
                {
                    xtlRelatedObjects.FocusedNodeChanged += xtlRelatedObjects_FocusedNodeChanged;
                    xtlAttachedObjects.FocusedNodeChanged += xtlAttachedObjects_FocusedNodeChanged;
                    try
                    {
                        oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                    }
                    catch { }
                    MessageBox.Show(ex.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            finally
            {
                // Restores the cursor even when the error box was shown.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Loads the documents related to the selected attached object and binds them as a tree on
        /// UNIQUE_Id and PARENT_Id. The object id and type are taken from the attached selection
        /// when there is one and remembered, so a later call with no attached selection reloads the
        /// same object. Type 0 maps to DOC, 2 to PART and 8 to BOM, and any other type is passed as
        /// an empty string. While no object has been remembered, nothing loads and -1 is returned.
        /// </summary>
        public int FillRelatedDocumentDetails()
        {
            sErr = string.Empty;
            iRet = -1;
            int iObjId = 0;
            int iObjType = 0;
            string sNucObjType = string.Empty;
            try
            {
                TimeLogging("B1.");

                cSend = new cSendObjects(ref oTools);

                // Both counts are checked before Selection[0] is indexed. A failed parse stores 0,
                // which then fails the positive-id test below, so nothing loads.
                if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    TimeLogging("B2.");
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_ID"].ToString(), out iObjId);
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_TYPE"].ToString(), out iObjType);
                    iSelectedObjIdLastAcess = iObjId;
                    iSelectedObjTypeLastAcess = iObjType;
                }

                // The id must be positive and the type zero or more. For example, an attached row
                // with OBJECT_ID 125 and OBJECT_TYPE 2 is loaded as PART 125.
                if (iSelectedObjIdLastAcess > 0 && iSelectedObjTypeLastAcess > -1)
                {
                    TimeLogging("B3.");
                    switch (iSelectedObjTypeLastAcess)
                    {
                        case 0:
                            sNucObjType = "DOC";
                            break;
                        case 2:
                            sNucObjType = "PART";
                            break;
                        case 8:
                            sNucObjType = "BOM";
                            break;
                    }

                    TimeLogging("B4.");
                    // oDsRelatedObjects is passed by reference, so the collector may replace it.
                    // The field then holds whatever came back, even when no rows are shown.
                    iRet = cSend.CollectRelatedObjectDetails(iSelectedObjIdLastAcess, sNucObjType, ref oDsRelatedObjects, ref sErr);
                    TimeLogging("B5.");
                    if (iRet > 0 && oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                    {
                        TimeLogging("B6.");
                        lblNoDisplay.Visible = false;
                        // Binding a new view rebuilds the nodes. Focusing the first node fires
                        // xtlRelatedObjects_FocusedNodeChanged whenever that handler is attached,
                        // as it is for calls from the action methods; the attached-tree handler
                        // detaches it and clears the focus again afterwards.
                        xtlRelatedObjects.KeyFieldName = "UNIQUE_Id";
                        xtlRelatedObjects.ParentFieldName = "PARENT_Id";
                        xtlRelatedObjects.DataSource = oDsRelatedObjects.Tables[0].DefaultView;
                        xtlRelatedObjects.ExpandAll();
                        if (xtlRelatedObjects.Nodes != null && xtlRelatedObjects.Nodes.Count > 0)
                            xtlRelatedObjects.FocusedNode = xtlRelatedObjects.Nodes[0];
                        
                        TimeLogging("B7.");
                    }
                    else
                    {
                        TimeLogging("B8.");
                        // An empty or failed result shows the no-display label and clears the
                        // nodes, so the previous object's documents are not left on screen.
                        lblNoDisplay.Visible = true;
                        xtlRelatedObjects.Nodes.Clear();
                        TimeLogging("B9.");
                    }
                }

                TimeLogging("B10.");

                // Returns -1 when nothing was loaded, otherwise the collector's code.
                return iRet;
            }
            finally
            {
                TimeLogging("B11.");
            }
        }

        #endregion Related Objects

        #region Functions

        /// <summary>
        /// Fills the form. Icons must be registered before binding, because the icon columns look
        /// up their images in those editors when rows are drawn. A negative result with error text
        /// becomes a warning box; a zero result, or a negative one with no text, leaves an empty
        /// tree and shows no message.
        /// </summary>
        public void HandleLoad()
        {
            iRet = -1;

            try
            {
                AddRepositoryItems();

                iRet = FillAttachedObjectDetails();
                if (iRet < 0 && sErr != string.Empty)
                    throw (new Exception(sErr));
             }
            catch (Exception ex1)
            {
                try
                {
                    oTools.ErrorLog(ex1.ToString(), ex1.Message, "", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex1.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        
        /// <summary>
        /// Opens the details window for the selected object. The id comes from the related tree
        /// when it has nodes and a selection, otherwise from the attached selection, and a related
        /// row with a positive PARENT_ID is refused. Dispatch tries the attached selection first,
        /// switching on object type. Otherwise it uses the related selection: association types -1,
        /// 10 and 11 open the document itself, and the rest open the association details.
        /// </summary>
        public void ShowDocumentDetails()
        {
            int iObjId = 0;
            int iObjType = 0;
            int iAssoType = -1;
            int iParentId = -1;
            string sNucObjType = string.Empty;
            sErr = string.Empty;
            iRet = -1;
            try
            {
                if (xtlRelatedObjects.Nodes.Count > 0 && xtlRelatedObjects.Selection.Count > 0)
                {
                    // When bFlag is false the related tree was clicked last, so its selected row
                    // is used. After a click in the attached tree, the root related row (PARENT_ID
                    // = 0) is used instead.
                    if (!bFlag)
                    {
                        if (xtlRelatedObjects.Selection.Count > 0)
                        {
                            int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                        }
                    }
                    else if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] oDr = oDsRelatedObjects.Tables[0].Select("PARENT_ID = 0");
                        if (oDr.Length > 0) { int.TryParse(oDr[0]["UNIQUE_ID"].ToString(), out iObjId); }
                    }
                }
                else if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_ID"].ToString(), out iObjId);
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_TYPE"].ToString(), out iObjType);
                }

                // To skip Locator file
                if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                {
                    int iParntId = 0;
                    // Looks the chosen id up among the UNIQUE_ID values. When the matching row has
                    // a parent id above 0 it is a child entry and the action stops. With no
                    // matching row, iParntId stays 0 and the action goes on.
                    DataRow[] dr = oDsRelatedObjects.Tables[0].Select("UNIQUE_ID = " + iObjId);
                    if (dr.Length > 0) int.TryParse(dr[0]["PARENT_ID"].ToString(), out iParntId);

                    if (iParntId > 0)
                        throw (new Exception("Please select a document to see the details."));
                }
                else if (xtlAttachedObjects.Nodes.Count == 0 || xtlAttachedObjects.Selection.Count == 0)
                {
                    // When the related dataset is empty, an attached selection is required.
                    throw (new Exception("Please select a document to see the details."));
                }
                // To skip Locator file


                if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    // iObjType is set only when the id came from the attached tree; when the id
                    // came from the related tree it stays 0, so this switch opens that id as a
                    // document. Types 1, 2, 8, 3 and 4 open task, part, item, CR and CN details,
                    // and other types do nothing. Only case 0 checks its result code.
                    switch (iObjType)
                    {
                        case 0:
                            iRet = oTools.oIShowObj.Show(iObjId, ref sErr);
                            if (iRet != 1)
                                throw (new Exception(sErr));
                            break;
                        case 1:
                            oTools.oIShowObj.ShowTaskDetails(iObjId, 0);
                            break;
                        case 2:
                            oTools.oIShowObj.ShowPartDetails(iObjId) ;
                            break;
                        case 8:
                            oTools.oIShowObj.ShowItemDetails(iObjId , ref sErr);
                            break;
                        case 3:
                            oTools.oIShowObj.ShowCRDetails(iObjId);
                            break;
                        case 4:
                            oTools.oIShowObj.ShowCNDetails(iObjId);
                            break;
                    }
                }
                else if (xtlRelatedObjects.Nodes.Count > 0 && xtlRelatedObjects.Selection.Count > 0)
                {
                    // Rereads the id from the related selection, along with its association type
                    // and parent. A value that fails to parse becomes 0, which is not one of the
                    // original-document codes.
                    int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    int.TryParse(xtlRelatedObjects.Selection[0]["ASSOCIATION_TYPE"].ToString(), out iAssoType);
                    int.TryParse(xtlRelatedObjects.Selection[0]["PARENT_ID"].ToString(), out iParentId);
                    if (iAssoType == -1 || iAssoType == 11 || iAssoType == 10)//Original
                    {
                        iRet = oTools.oIShowObj.Show(iObjId, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));
                    }
                    else
                    {
                        // Opens the association record itself; its result code is not read.
                        oTools.oIShowObj.ShowAssoDetails(iObjId , ref sErr);
                    }
                }
                else
                {
                    // Reached when neither tree has a selection.
                    throw (new Exception("Please select any attached items to see the details."));
                }
            }
            catch (Exception ex1)
            {
                // Logging failures are ignored so the warning box still appears.
                try
                {
                    oTools.ErrorLog(ex1.ToString(), ex1.Message, "ShowDocumentDetails", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex1.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        

           
        /// <summary>
        /// Opens the selected document for viewing. Id resolution matches the other actions: when
        /// the related tree has nodes but no selection, the root related row is used. Only type 0
        /// attached rows, and related rows selected while the related tree has focus, can be
        /// viewed. Originals use View, and associated files use ViewAssociatedDocument together
        /// with their parent id.
        /// </summary>
        public void ViewDocument()
        {
            int iObjId = 0;
            int iObjType = 0;
            int iAssoType = -1;
            int iParentId = -1;
            string sNucObjType = string.Empty;
            string sServerFilePath = string.Empty;
            iRet = -1;
            try
            {
                if (xtlRelatedObjects.Nodes.Count > 0)
                {
                    if (xtlRelatedObjects.Selection.Count > 0)
                    {
                        int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    }
                    else if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] oDr = oDsRelatedObjects.Tables[0].Select("PARENT_ID = 0");
                        if (oDr.Length > 0) { int.TryParse(oDr[0]["UNIQUE_ID"].ToString(), out iObjId); }
                    }
                }
                else if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_ID"].ToString(), out iObjId);
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_TYPE"].ToString(), out iObjType);
                }

                // To skip Locator file
                if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                {
                    int iParntId = 0;
                    DataRow[] dr = oDsRelatedObjects.Tables[0].Select("UNIQUE_ID = " + iObjId);
                    if (dr.Length > 0) int.TryParse(dr[0]["PARENT_ID"].ToString(), out iParntId);

                    if (iParntId > 0)
                        throw (new Exception("Please select a document to view."));
                }
                // To skip Locator file

                if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    // Only type 0 attached rows are documents that can be viewed. Other attached
                    // types get the same message as an empty selection.
                    if (iObjType == 0)
                    {
                        iRet = oTools.oIShowObj.View(iObjId, ref sErr , -1 , -1);
                        if (iRet != 1)
                            throw (new Exception(sErr));
                    }
                    else
                    {
                        throw (new Exception("Please select a document to view."));
                    }
                }
                else if (xtlRelatedObjects.Focused && xtlRelatedObjects.Nodes.Count > 0 && xtlRelatedObjects.Selection.Count > 0)
                {
                    // This branch also needs the related tree to have focus, so a selection left
                    // there after focus moves away falls through to the final error.
                    int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    int.TryParse(xtlRelatedObjects.Selection[0]["ASSOCIATION_TYPE"].ToString(), out iAssoType);
                    int.TryParse(xtlRelatedObjects.Selection[0]["PARENT_ID"].ToString(), out iParentId);
                    if (iAssoType == -1)//Original
                    {
                        iRet = oTools.oIShowObj.View(iObjId, ref sErr , -1 , -1);
                        if (iRet != 1)
                            throw (new Exception(sErr));
                    }
                    else
                    {
                        // Associated files are opened through their parent document. For example,
                        // a row with UNIQUE_ID 40 and PARENT_ID 12 calls
                        // ViewAssociatedDocument(12, 40, its type, false).
                        iRet = oTools.oIShowObj.ViewAssociatedDocument(iParentId, iObjId, iAssoType, false, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));
                    }
                }
                else
                {
                    throw (new Exception("Please select a document to view."));
                }
            }
            catch (Exception ex1)
            {
                try
                {
                    oTools.ErrorLog(ex1.ToString(), ex1.Message, "ViewDocument", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex1.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }




        



        /// <summary>
        /// Replaces the file of the selected document and refreshes the trees. Only type 0 attached
        /// rows, or related rows whose association type is -1, qualify. The target's node is looked
        /// up before the replace so that focus can be put back once the tree is rebound.
        /// </summary>
        public void ReplaceDocument()
        {
            int iObjId = 0;
            int iObjType = 0;
            int iAssoType = -1;
            int iParentId = -1;
            string sNucObjType = string.Empty;
            string sServerFilePath = string.Empty;
            oDsCheckOutCheckin = new DataSet();
            DataSet oDsTypeDet = new DataSet();
            iRet = -1;
            try
            {
                TreeListNode oTN;

                if (xtlRelatedObjects.Nodes.Count > 0)
                {
                    if (xtlRelatedObjects.Selection.Count > 0)
                    {
                        int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    }
                    else if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] oDr = oDsRelatedObjects.Tables[0].Select("PARENT_ID = 0");
                        if (oDr.Length > 0) { int.TryParse(oDr[0]["UNIQUE_ID"].ToString(), out iObjId); }
                    }
                }
                else if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_ID"].ToString(), out iObjId);
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_TYPE"].ToString(), out iObjType);
                }

                // To skip Locator file
                if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                {
                    int iParntId = 0;
                    DataRow[] dr = oDsRelatedObjects.Tables[0].Select("UNIQUE_ID = " + iObjId);
                    if (dr.Length > 0) int.TryParse(dr[0]["PARENT_ID"].ToString(), out iParntId);

                    if (iParntId > 0)
                        throw (new Exception("Please select a document to replace."));
                }
                // To skip Locator file


                if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    if (iObjType == 0)
                    {
                        // Found before Replace_Doc and the refill so focus can be restored
                        // afterwards.
                        oTN = xtlAttachedObjects.FindNodeByFieldValue("OBJECT_ID", iObjId);

                        iRet = oTools.oIShowObj.Replace_Doc(iObjId, ref oDsTypeDet, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));

                        // Rebinds the attached tree so its rows reflect the replaced file.
                        FillAttachedObjectDetails();
                        xtlAttachedObjects.FocusedNode = oTN;
                    }
                    else
                    {
                        throw (new Exception("Please select a document to replace."));
                    }
                }
                else if (xtlRelatedObjects.Nodes.Count > 0 && xtlRelatedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    int.TryParse(xtlRelatedObjects.Selection[0]["ASSOCIATION_TYPE"].ToString(), out iAssoType);
                    int.TryParse(xtlRelatedObjects.Selection[0]["PARENT_ID"].ToString(), out iParentId);

                    oTN = xtlRelatedObjects.FindNodeByFieldValue("UNIQUE_ID", iObjId);

                    if (iAssoType == -1)//Original
                    {
                        iRet = oTools.oIShowObj.Replace_Doc(iObjId, ref oDsTypeDet, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));

                        // FillRelatedDocumentDetails falls back to the remembered attached object
                        // when the attached tree has no selection, so the related list is rebuilt
                        // for the same object before focus returns to the replaced row.
                        FillAttachedObjectDetails();
                        FillRelatedDocumentDetails();
                        xtlRelatedObjects.FocusedNode = oTN; 
                    }
                    else
                    {
                        throw (new Exception("Please select a document to replace."));
                    }
                }
                else
                {
                    throw (new Exception("Please select a document to replace."));
                }
            }
            catch (Exception ex1)
            {
                try
                {
                    oTools.ErrorLog(ex1.ToString(), ex1.Message, "ReplaceDocument", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex1.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Copies the selected document out. Type 0 attached rows use CopyOutWorkspace with 0 as
        /// the second argument; related originals use Copy, and associated files use
        /// Copy_Associated with 1. Every refusal shows the text of message key M_2580.
        /// </summary>
        public void CopyOut()
        {
            int iObjId = 0;
            int iObjType = 0;
            int iAssoType = -1;
            int iParentId = -1;
            string sNucObjType = string.Empty;
            string sServerFilePath = string.Empty;
            iRet = -1;
            try
            {
                if (xtlRelatedObjects.Nodes.Count > 0)
                {
                    if (xtlRelatedObjects.Selection.Count > 0)
                    {
                        int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    }
                    else if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] oDr = oDsRelatedObjects.Tables[0].Select("PARENT_ID = 0");
                        if (oDr.Length > 0) { int.TryParse(oDr[0]["UNIQUE_ID"].ToString(), out iObjId); }
                    }
                }
                else if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_ID"].ToString(), out iObjId);
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_TYPE"].ToString(), out iObjType);
                }

                // To skip Locator file
                if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                {
                    int iParntId = 0;
                    DataRow[] dr = oDsRelatedObjects.Tables[0].Select("UNIQUE_ID = " + iObjId);
                    if (dr.Length > 0) int.TryParse(dr[0]["PARENT_ID"].ToString(), out iParntId);

                    // The message text is loaded by key rather than written inline.
                    if (iParntId > 0)
                        throw (new Exception(WMsg.MsgManager.GetMessage("M_2580")));
                }
                // To skip Locator file


                if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    if (iObjType == 0)
                    {
                        // CopyOutWorkspace must return 1; any other code turns its error text into
                        // the warning.
                        iRet = oTools.oIShowObj.CopyOutWorkspace(iObjId, 0, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));
                    }
                    else
                    {
                        throw (new Exception(WMsg.MsgManager.GetMessage("M_2580")));
                    }
                }
                else if (xtlRelatedObjects.Nodes.Count > 0 && xtlRelatedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    int.TryParse(xtlRelatedObjects.Selection[0]["ASSOCIATION_TYPE"].ToString(), out iAssoType);
                    int.TryParse(xtlRelatedObjects.Selection[0]["PARENT_ID"].ToString(), out iParentId);
                    if (iAssoType == -1)//Original
                    {
                        iRet = oTools.oIShowObj.Copy(iObjId, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));
                    }
                    else
                    {
                        // Associated rows are copied by their own UNIQUE_ID.
                        iRet = oTools.oIShowObj.Copy_Associated(iObjId, 1, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));
                    }
                }
                else
                {
                    throw (new Exception(WMsg.MsgManager.GetMessage("M_2580")));
                }
            }
            catch (Exception ex1)
            {
                try
                {
                    oTools.ErrorLog(ex1.ToString(), ex1.Message, "CopyOut", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex1.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Checks a document in or out, depending on eFileOperationType. For attached documents it
        /// first reads COUT_BY and refuses a check-in when the value is empty, or a check-out when
        /// it is filled, returning after an information box. Related originals go straight to the
        /// service. After success the attached tree is refilled; the related tree is not.
        /// </summary>
        public void CheckIn_CheckOut(FileOperationType eFileOperationType)
        {
            int iObjId = 0;
            int iObjType = 0;
            int iAssoType = -1;
            int iParentId = -1;
            string sNucObjType = string.Empty;
            string sServerFilePath = string.Empty;
            oDsCheckOutCheckin = new DataSet();
            string[] sArr = new string[1];
            DataSet oDsResult = new DataSet();
            string sResult = string.Empty;
            iRet = -1;
            try
            {
                if (xtlRelatedObjects.Nodes.Count > 0)
                {
                    if (xtlRelatedObjects.Selection.Count > 0)
                    {
                        int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    }
                    else if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] oDr = oDsRelatedObjects.Tables[0].Select("PARENT_ID = 0");
                        if (oDr.Length > 0) { int.TryParse(oDr[0]["UNIQUE_ID"].ToString(), out iObjId); }
                    }
                }
                else if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_ID"].ToString(), out iObjId);
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_TYPE"].ToString(), out iObjType);
                }

                // To skip Locator file
                if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                {
                    int iParntId = 0;
                    DataRow[] dr = oDsRelatedObjects.Tables[0].Select("UNIQUE_ID = " + iObjId);
                    if (dr.Length > 0) int.TryParse(dr[0]["PARENT_ID"].ToString(), out iParntId);

                    if (iParntId > 0)
                        throw (new Exception("Please select a document to Check out/check in."));
                }
                // To skip Locator file


                if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    if (iObjType == 0)
                    {
                        // Looks up the current holder of the document, joining DOC_INFO to
                        // FILE_INDEX on FILE_ID.
                        sArr[0] = "*,SELECT COUT_BY FROM DOC_INFO INNER JOIN FILE_INDEX FI " +
                                  " ON FI.FILE_ID = DOC_INFO.FILE_ID " +
                                  " WHERE IDOC_ID=" + iObjId;
                        // The result code is not tested. Only the returned rows decide whether the
                        // pre-check runs, so with no rows the operation goes ahead without it.
                        iRet = oTools.GetData(oTools.Native, sArr, ref oDsResult, ref sErr);
                        if (oDsResult != null && oDsResult.Tables.Count > 0 && oDsResult.Tables[0].Rows.Count > 0)
                        {
                            sResult = oDsResult.Tables[0].Rows[0]["COUT_BY"].ToString();
                            if (eFileOperationType == FileOperationType.CheckIn)
                            {
                                // An empty COUT_BY means nobody holds the document, so there is
                                // nothing to check in.
                                if (sResult.Length <= 0)
                                {
                                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_3901"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    // Returning inside the try skips both the service call and the
                                    // refill.
                                    return;
                                }
                            }
                            if (eFileOperationType == FileOperationType.CheckOut)
                            {
                                // A non-empty COUT_BY means the document is already checked out.
                                if (sResult.Length > 0)
                                {
                                    MessageBox.Show(WMsg.MsgManager.GetMessage("M_3900"), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    return;
                                }
                            }
                        }

                            // The service fills oDsCheckOutCheckin by reference; any code other
                            // than 1 becomes the warning below.
                            iRet = oTools.oIShowObj.CheckIn_CheckOut(iObjId, eFileOperationType, ref oDsCheckOutCheckin, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));

                         FillAttachedObjectDetails();
                    }
                    else
                    {
                        throw (new Exception("Please select a document to Check out/check in."));
                    }
                }
                else if (xtlRelatedObjects.Nodes.Count > 0 && xtlRelatedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    int.TryParse(xtlRelatedObjects.Selection[0]["ASSOCIATION_TYPE"].ToString(), out iAssoType);
                    int.TryParse(xtlRelatedObjects.Selection[0]["PARENT_ID"].ToString(), out iParentId);

                    if (iAssoType == -1)//Original
                    {
                        // No COUT_BY pre-check is made for related originals; the service's own
                        // result decides.
                        iRet = oTools.oIShowObj.CheckIn_CheckOut(iObjId, eFileOperationType, ref oDsCheckOutCheckin, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));

                        FillAttachedObjectDetails();
                    }
                    else
                    {
                        throw (new Exception("Please select a document to Check out/check in."));
                    }
                }
                else
                {
                    throw (new Exception("Please select a document to Check out/check in."));
                }
            }
            catch (Exception ex1)
            {
                try
                {
                    oTools.ErrorLog(ex1.ToString(), ex1.Message, "CheckIn_CheckOut", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex1.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Opens an associated file of the selected related row. The related tree must have focus
        /// and a selection, and the row's association type must not be -1, which marks the original
        /// document.
        /// </summary>
        public void ViewAssociatedDocument()
        {
            int iObjId = 0;
            int iObjType = 0;
            int iAssoType = -1;
            int iParentId = -1;
            string sNucObjType = string.Empty;
            string sServerFilePath = string.Empty;
            iRet = -1;
            try
            {
                if (xtlRelatedObjects.Focused && xtlRelatedObjects.Nodes.Count > 0 && xtlRelatedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    int.TryParse(xtlRelatedObjects.Selection[0]["ASSOCIATION_TYPE"].ToString(), out iAssoType);
                    int.TryParse(xtlRelatedObjects.Selection[0]["PARENT_ID"].ToString(), out iParentId);
                    if (iAssoType != -1)//Original
                    {
                        iRet = oTools.oIShowObj.ViewAssociatedDocument(iParentId, iObjId, iAssoType, false, ref sErr);
                        if (iRet != 1)
                            throw (new Exception(sErr));
                    }
                    else
                    {
                        throw (new Exception("Please select an associated document."));
                    }
                }
                else
                {
                    throw (new Exception("Please select an associated document."));
                }
            }
            catch (Exception ex1)
            {
                try
                {
                    oTools.ErrorLog(ex1.ToString(), ex1.Message, "ViewAssociatedDocument", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex1.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Adds a new association of type iAssoType to a document. The id comes from the related
        /// selection or root row, climbing to the parent when a child row is chosen, or else from
        /// the attached selection. The attached branch runs first and needs type 0; the related
        /// branch needs an original row. Refusal messages name the association kind for types 1, 4,
        /// 6, 11, 0 and 10, with a generic text for any other.
        /// </summary>
        public void AddAssociatedDocuments(int iAssoType)
        {
            int iObjId = 0;
            int iObjType = 0;
            int iParentId = -1;
            // A local sErr shadows the field, so errors from this method stay here.
            string sErr = string.Empty;
            iRet = -1;
            oDsAssoSchema = new DataSet();
            try
            {
                TreeListNode oTN;

                if (xtlRelatedObjects.Nodes.Count > 0)
                {
                    if (xtlRelatedObjects.Selection.Count > 0)
                    {
                        int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    }
                    else if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                    {
                        DataRow[] oDr = oDsRelatedObjects.Tables[0].Select("PARENT_ID = 0");
                        if (oDr.Length > 0) { int.TryParse(oDr[0]["UNIQUE_ID"].ToString(), out iObjId); }
                    }
                      

                    // To skip Locator file
                    if (oDsRelatedObjects != null && oDsRelatedObjects.Tables.Count > 0 && oDsRelatedObjects.Tables[0].Rows.Count > 0)
                    {
                        int iParntId = 0;
                        DataRow[] dr = oDsRelatedObjects.Tables[0].Select("UNIQUE_ID = " + iObjId);
                        if (dr.Length > 0) int.TryParse(dr[0]["PARENT_ID"].ToString(), out iParntId);

                        // Unlike the other actions, a child row is not refused; its parent becomes
                        // the target. For example, selecting row 40 whose PARENT_ID is 12 adds the
                        // association to 12.
                        if (iParntId > 0)
                            iObjId = iParntId;
                    }
                    // To skip Locator file
                }
                else if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_ID"].ToString(), out iObjId);
                    int.TryParse(xtlAttachedObjects.Selection[0]["OBJECT_TYPE"].ToString(), out iObjType);
                }
                
                if (xtlAttachedObjects.Nodes.Count > 0 && xtlAttachedObjects.Selection.Count > 0)
                {
                    oTN = xtlAttachedObjects.FindNodeByFieldValue("OBJECT_ID", iObjId);

                    // Builds the schema with the routing context before checking whether the
                    // attached row is a document.
                    FillAssoSchema(iObjId, ref oDsAssoSchema);

                    // iObjType is 0 when the id came from the related tree, so that id is accepted
                    // here.
                    if (iObjType == 0)
                    {
                        // Any result other than 1 throws the service's error text.
                        iRet = oTools.oIShowObj.AddAssociatedDocument(iObjId, iAssoType, oDsAssoSchema, ref sErr , 0);
                        if (iRet != 1)
                            throw (new Exception(sErr));

                        // Reloads the related list for the remembered object, then restores focus
                        // in the attached tree.
                        FillRelatedDocumentDetails();
                        xtlAttachedObjects.FocusedNode = oTN; 
                    }
                    else
                    {
                        if (iAssoType == 1)             // Comment
                        {
                            throw (new Exception("Please select a document to add Comment file."));
                        }
                        else if (iAssoType == 4)        // Specter
                        {
                            throw (new Exception("Please select a document to add a Specter file."));
                        }
                        else if (iAssoType == 6)        // Related
                        {
                            throw (new Exception("Please select a document to add Related file."));
                        }
                        else if (iAssoType == 11)        // Client Comment
                        {
                            throw (new Exception("Please select a document to add Client Comment file."));
                        }
                        else if (iAssoType == 0)        // Mark-up
                        {
                            throw (new Exception("Please select a document to add Markup file."));
                        }
                        else if (iAssoType == 10)       // Squad Check Comment
                        {
                            throw (new Exception("Please select a document to add Squad Check Comment file."));
                        }
                        else              
                        {
                            throw (new Exception("Please select a document to add associated document."));
                        }
                    }
                }
                else if (xtlRelatedObjects.Nodes.Count > 0 && xtlRelatedObjects.Selection.Count > 0)
                {

                    int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iObjId);
                    // ASSOCIATION_TYPE is read into iObjType here; -1 marks an original document
                    // that can take new associations.
                    int.TryParse(xtlRelatedObjects.Selection[0]["ASSOCIATION_TYPE"].ToString(), out iObjType);
                    int.TryParse(xtlRelatedObjects.Selection[0]["PARENT_ID"].ToString(), out iParentId);

                    oTN = xtlRelatedObjects.FindNodeByFieldValue("UNIQUE_ID", iObjId);

                    if (iObjType == -1)     //Original
                    {
                        FillAssoSchema(iObjId, ref oDsAssoSchema);

                        iRet = oTools.oIShowObj.AddAssociatedDocument(iObjId, iAssoType, oDsAssoSchema, ref sErr, 0);
                        if (iRet != 1)
                            throw (new Exception(sErr));

                        // Only the related tree is refreshed, and its focus is not restored.
                        FillRelatedDocumentDetails();
                    }
                    else
                    {
                        if (iAssoType == 1)             // Comment
                        {
                            throw (new Exception("Please select a document to add Comment file."));
                        }
                        else if (iAssoType == 4)        // Specter
                        {
                            throw (new Exception("Please select a document to add a Specter file."));
                        }
                        else if (iAssoType == 6)        // Related
                        {
                            throw (new Exception("Please select a document to add Related file."));
                        }
                        else if (iAssoType == 11)        // Client Comment
                        {
                            throw (new Exception("Please select a document to add Client Comment file."));
                        }
                        else if (iAssoType == 0)        // Mark-up
                        {
                            throw (new Exception("Please select a document to add Markup file."));
                        }
                        else if (iAssoType == 10)        // Squad Check Comment
                        {
                            throw (new Exception("Please select a document to add Squad Check Comment file."));
                        }
                        else
                        {
                            throw (new Exception("Please select a document to add associated document."));
                        }
                    }
                }
                else
                {
                    if (iAssoType == 1)             // Comment
                    {
                        throw (new Exception("Please select a document to add Comment file."));
                    }
                    else if (iAssoType == 4)        // Specter
                    {
                        throw (new Exception("Please select a document to add a Specter file."));
                    }
                    else if (iAssoType == 6)        // Related
                    {
                        throw (new Exception("Please select a document to add Related file."));
                    }
                    else if (iAssoType == 11)        // Client Comment
                    {
                        throw (new Exception("Please select a document to add Client Comment file."));
                    }
                    else if (iAssoType == 0)        // Mark-up
                    {
                        throw (new Exception("Please select a document to add Markup file."));
                    }
                    else if (iAssoType == 10)        // Squad Check Comment
                    {
                        throw (new Exception("Please select a document to add Squad Check Comment file."));
                    }
                    else
                    {
                        throw (new Exception("Please select a document to add associated document."));
                    }
                }

            }
            catch (Exception ex1)
            {
                try
                {
                    oTools.ErrorLog(ex1.ToString(), ex1.Message, "AddAssociatedDocuments", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex1.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion Functions

        #region "Event Handler-Related Objects"
        /// <summary>
        /// Previews the newly focused related row. Both focus handlers are detached while the
        /// preview runs and the attached focus is cleared, so clearing it does not reload the
        /// related tree and lose the row just chosen. The handlers are reattached on both the
        /// success path and the error path.
        /// </summary>
        private void xtlRelatedObjects_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            sErr = string.Empty;

            try
            {
                xtlRelatedObjects.FocusedNodeChanged -= xtlRelatedObjects_FocusedNodeChanged;
                xtlAttachedObjects.FocusedNodeChanged -= xtlAttachedObjects_FocusedNodeChanged;

                PreviewRelatedItems(ref sErr);

                xtlAttachedObjects.FocusedNode = null;

                xtlRelatedObjects.FocusedNodeChanged += xtlRelatedObjects_FocusedNodeChanged;
                xtlAttachedObjects.FocusedNodeChanged += xtlAttachedObjects_FocusedNodeChanged;
            }
            catch (Exception ex)
            {
                xtlRelatedObjects.FocusedNodeChanged += xtlRelatedObjects_FocusedNodeChanged;
                xtlAttachedObjects.FocusedNodeChanged += xtlAttachedObjects_FocusedNodeChanged;
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "xtlRelatedObjects_FocusedNodeChanged", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex.Message.ToString(), oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion "Event Handler- Related Objects"

        /// <summary>
        /// Fetches the association schema from the service and appends one row that ties the new
        /// association to the selected document and the routing context: IDOC_ID, RUN_ID,
        /// ROUTING_ID and ROUTING_SUB_ID. The parameter shadows the field of the same name, and
        /// callers pass that field by reference. AcceptChanges marks the row as unchanged. Any
        /// failure is swallowed, leaving the schema as it came back, possibly with no row added.
        /// </summary>
        private void FillAssoSchema(int iSelectedObjId, ref DataSet oDsAssoSchema)
        {
            string sErr = string.Empty;
            try
            {
                // The service fills the schema by reference; when it has no tables, nothing is
                // appended.
                oTools.oIShowObj.GetAssociatedSchema(ref oDsAssoSchema, ref sErr);
                if (oDsAssoSchema != null && oDsAssoSchema.Tables.Count > 0)
                {
                    DataRow dr = oDsAssoSchema.Tables[0].NewRow();
                    dr["IDOC_ID"] = iSelectedObjId;
                    dr["RUN_ID"] = iRunId;
                    dr["ROUTING_ID"] = iRoutingId;
                    dr["ROUTING_SUB_ID"] = iRoutingSubId;
                    oDsAssoSchema.Tables[0].Rows.Add(dr);
                    oDsAssoSchema.AcceptChanges();
                }
            }
            catch { }
        }

        private void TimeLogging(string sOperatin)
        {
            try
            {
            }
            catch( Exception ex )
            {
                try
                {
                    oTools.ErrorLog( ex.ToString() , ex.Message , "" , this.Name , "Workflow" );
                }
                catch { }
            }
        }

        /// <summary>
        /// Shows the focused related row in the preview pane. Text, image and XML files are fetched
        /// to the temp folder and shown in the browser, Word and Excel files are opened through an
        /// .htm rendering, and anything else goes to the viewer forms. Plain-file results are
        /// cached per file id in oDspreview: STATUS 1 with a path on success, or -1 with error text
        /// on failure. A second visit to the same file therefore skips the fetch.
        /// </summary>
        private void PreviewRelatedItems(ref string sErr)
        {
            int iFileId = -1;
            string sFilePath = string.Empty;
            string sTargetPath = string.Empty;
            Cursor.Current = Cursors.WaitCursor;
              WebBrowser oWeb = null;
              bool bIsAccess;
            CSecurity oSecurity = new CSecurity(ref oTools);
            int iAssoType = -1;
            int iSelectedObjId = -1;
            int iSelectedObjType = -1;
            string sExtension = string.Empty;
            DataRow[] dR = null;
            string sErrorCR = string.Empty;
           
            try
            {
                TimeLogging("a1.Entered to the method 'PreviewRelatedItems()' ");
                // The cache is built once per form and kept for its lifetime; its Documents table
                // has FILE_ID, STATUS, FILE_PATH and ERROR columns.
                if (oDspreview == null || oDspreview.Tables.Count == 0)
                {
                    oDspreview = new DataSet();

                    oDspreview.Tables.Add("Documents");
                    oDspreview.Tables[0].Columns.Add("FILE_ID", typeof(int));
                    oDspreview.Tables[0].Columns.Add("STATUS", typeof(int));
                    oDspreview.Tables[0].Columns.Add("FILE_PATH", typeof(string));
                    oDspreview.Tables[0].Columns.Add("ERROR", typeof(string));

                    
                }
                TimeLogging("a2.columns added to the cachePreview dataset ");

                // A previous viewer form must leave the panel before the browser is used, because
                // every branch below casts pnlObjectPreview.Controls[0] to WebBrowser.
                if (pnlObjectPreview.Controls.Contains(ofrmPreviewAutoVue) == true)
                {
                    pnlObjectPreview.Controls.RemoveAt(pnlObjectPreview.Controls.IndexOf(ofrmPreviewAutoVue));
                }
                else if (pnlObjectPreview.Controls.Contains(ofrmPreviewJvue) == true)
                {
                    pnlObjectPreview.Controls.RemoveAt(pnlObjectPreview.Controls.IndexOf(ofrmPreviewJvue));
                }
                TimeLogging("a3.Removed the previous control"); 
                TimeLogging("a4.Set Focus"); 
              
                // Preview runs only while the related tree has input focus. A focus change made in
                // code while another control is focused shows the no-preview text instead.
                if ((xtlRelatedObjects.Focused) && (xtlRelatedObjects.Nodes.Count > 0 && xtlRelatedObjects.Selection.Count > 0))
                {
                    TimeLogging("a5.Got Focus and items count>0");
                    oTools.ShowProgressBar = true;
                    TimeLogging("a6.ProgressBar start");
                    // FILE_ID and ORIGINAL_F_NAME come from the related rows. A failed parse
                    // leaves the file id at 0, which skips the copy checks below.
                    int.TryParse(xtlRelatedObjects.Selection[0]["FILE_ID"].ToString(), out iFileId);
                    sFilePath = xtlRelatedObjects.Selection[0]["ORIGINAL_F_NAME"].ToString();
                    int.TryParse(xtlRelatedObjects.Selection[0]["ASSOCIATION_TYPE"].ToString(), out iAssoType);
                    TimeLogging("a7.Read FileID,FileName,ObjectType");

                    int.TryParse(xtlRelatedObjects.Selection[0]["UNIQUE_ID"].ToString(), out iSelectedObjId);
                    // PARENT_ID is read into iSelectedObjType and used as the owning object's id
                    // when fetching associated files.
                    int.TryParse(xtlRelatedObjects.Selection[0]["PARENT_ID"].ToString(), out iSelectedObjType);
                    TimeLogging("a8. read ObjectID,linkObjID");
                    sExtension = Path.GetExtension(sFilePath).ToUpper();
                    // GetTempPath ends with a separator, so the file name is appended directly: a
                    // name of notes.txt gives the temp folder plus notes.txt. The service may
                    // return a different path through the same reference.
                    sTargetPath = Path.GetTempPath() + sFilePath.ToString();
                    TimeLogging("a9. Read extension,TargetPath");
                    // sExtension is already upper-case, so the cases are written in capitals. A
                    // name with no extension gives an empty string and goes to the viewer branch.
                    switch (sExtension.ToUpper())
                    {
                        case ".TXT":
                        case ".BMP":
                        case ".JPEG":
                        case ".JPG":
                        case ".PNG":
                        case ".ICO":
                        case ".XML":
                            TimeLogging("a10. file type is either txt,bmp,jpg,png,ico,xml");
                            if (oDspreview != null && oDspreview.Tables.Count > 0)
                            {
                                // Selects on the int FILE_ID column; a row is added only on a
                                // cache miss, so one row per file is expected.
                                dR = oDspreview.Tables[0].Select("FILE_ID = " + iFileId);
                            }
                            TimeLogging("a11. select the datarow of the cache file");
                            if (dR == null || dR.Length == 0)
                            {
                                TimeLogging("a12. select the datarow of the cache file=null");
                                // Association types -1, 11 and 10 are fetched by their own
                                // UNIQUE_ID; other associated files are fetched by the owner id
                                // read from PARENT_ID.
                                if (iAssoType == -1 || iAssoType == 11 || iAssoType == 10)      //Original
                                {
                                    TimeLogging("a13. Start the method 'OpenSaveDocuments(iSelectedObjId)' ");
                                    
                                    iRet = oTools.oIShowObj.OpenSaveDocuments(iFileId, sTargetPath, iSelectedObjId, iAssoType, ref sTargetPath, ref sErr, null);
                                }
                                else
                                {
                                    TimeLogging("a13. Start the method 'OpenSaveDocuments(iLinkObjId)' ");
                                    iRet = oTools.oIShowObj.OpenSaveDocuments(iFileId, sTargetPath, iSelectedObjType, iAssoType, ref sTargetPath, ref sErr, null);
                                }
                                if (iRet < 1)
                                {
                                    TimeLogging("a14. Completed(failed) the method 'OpenSaveDocuments()' ");
                                    // When the file id is positive, sErr is reset before
                                    // CanCopyFileToLocalServer. The page and the cached ERROR then
                                    // show that check's message when it fails, and empty text when
                                    // it passes.
                                    oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                                    if (iFileId > 0)
                                    {
                                        sErr = string.Empty;
                                        iRet = oTools.CanCopyFileToLocalServer(iFileId, ref sErrorCR);
                                        if (iRet != 1)
                                        {
                                            sErr = sErrorCR;
                                        }
                                    }

                                    oWeb.DocumentText = sErr;
                                    TimeLogging("a15. XMl file assigned to browser");

                                    // Caches the failure with STATUS -1, so the next visit to this
                                    // file shows the stored text without calling the service
                                    // again.
                                    DataRow dRow = oDspreview.Tables[0].NewRow();
                                    dRow["FILE_ID"] = iFileId;
                                    dRow["STATUS"] = -1;
                                    dRow["FILE_PATH"] = string.Empty;
                                    dRow["ERROR"] = sErr;
                                    oDspreview.Tables[0].Rows.Add(dRow);
                                    oDspreview.Tables[0].AcceptChanges();
                                    TimeLogging("a16. updated the fileID to the cache dataset");
                                }
                                else
                                {
                                    TimeLogging("a17. Completed(Success) the method 'OpenSaveDocuments()' ");
                                    oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                                    TimeLogging("a18. initialize the web control");
                                    // Navigate loads the temp copy; Parent is set again so the
                                    // browser stays in the preview panel.
                                    oWeb.Navigate(sTargetPath);
                                    oWeb.Parent = pnlObjectPreview;
                                    TimeLogging("a19. Assigned the parent");
                                    DataRow dRow = oDspreview.Tables[0].NewRow();
                                    dRow["FILE_ID"] = iFileId;
                                    dRow["STATUS"] = 1;
                                    dRow["FILE_PATH"] = sTargetPath;
                                    dRow["ERROR"] = string.Empty;
                                    // The copy check runs after a successful fetch too. If it
                                    // fails, its message replaces the page and is cached alongside
                                    // the path.
                                    if (iFileId > 0)
                                    {
                                        sErr = string.Empty;
                                        iRet = oTools.CanCopyFileToLocalServer(iFileId, ref sErr);
                                        if (iRet != 1)
                                        {
                                            dRow["ERROR"] = sErr;
                                        }
                                    }
                                    if (sErr.Trim().Length > 0) oWeb.DocumentText = sErr;

                                    oDspreview.Tables[0].Rows.Add(dRow);
                                    oDspreview.Tables[0].AcceptChanges();
                                    TimeLogging("a20. updated the fileID to the cache dataset"); 
                                }
                            }
                            else
                            {
                                TimeLogging("a20.");
                                // A cached success navigates to the stored temp path again. The
                                // error text is read from the column named by message key M_5657,
                                // so that message must name a column of the cache table.
                                if (dR[0]["STATUS"].ToString() == "1" && dR[0]["FILE_PATH"].ToString() != string.Empty)
                                {
                                    TimeLogging("a21.");
                                    sErr = dR[0][WMsg.MsgManager.GetMessage("M_5657")].ToString();
                                    oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                                    oWeb.Navigate(dR[0]["FILE_PATH"].ToString());
                                    oWeb.Parent = pnlObjectPreview;
                                    if (sErr.Trim().Length > 0) oWeb.DocumentText = sErr;
                                    TimeLogging("a22.");
                                }
                                else
                                {
                                    TimeLogging("a23.");
                                    sErr = dR[0][WMsg.MsgManager.GetMessage("M_5657")].ToString();
                                    oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                                    TimeLogging("a24.");
                                    // A cached failure with no stored text shows the generic
                                    // no-preview line.
                                    if (sErr == string.Empty)
                                        oWeb.DocumentText = "No preview available";
                                    else
                                        oWeb.DocumentText = sErr;
                                    TimeLogging("a25.");
                                }
                            }
                            break;
                        case ".DOC":
                        case ".DOCX":
                        case ".XLS":
                        case ".XLSX":
                            TimeLogging("a26.");
                            oWeb = (WebBrowser)pnlObjectPreview.Controls[0];

                            TimeLogging("a27.");

                            if ( iAssoType == -1 || iAssoType == 11 || iAssoType == 10 )     //Original
                            {
                                TimeLogging("a28.");
                                iRet = oTools.oIShowObj.OpenSaveDocuments(iFileId, sTargetPath, iSelectedObjId, iAssoType, ref sTargetPath, ref sErr, null);
                            }
                            else
                            {
                                TimeLogging("a29.");
                                iRet = oTools.oIShowObj.OpenSaveDocuments(iFileId, sTargetPath, iSelectedObjType, iAssoType, ref sTargetPath, ref sErr, null);
                            }
                            TimeLogging("a30.");
                            // On success the browser opens the target path with .htm appended, so
                            // this relies on OpenSaveDocuments leaving that rendering beside the
                            // target. This path is not cached, so it fetches again on each visit.
                            if (iRet > 0)
                            {
                                TimeLogging("a31.");
                                oWeb.Navigate(sTargetPath + ".htm");
                            }
                            else
                            {
                                TimeLogging("a32.");
                                // A "File does not exist" error is reworded; other errors are
                                // shown as returned.
                                if (sErr.Contains(@"File does not exist"))
                                    oWeb.DocumentText = "Specified file does not exist.";
                                else
                                    oWeb.DocumentText = sErr;
                                TimeLogging("a33.");
                            }
                            break;
                        default:
                            TimeLogging("a34.");
                            // The association type is passed as the viewer method's first
                            // argument.
                            WrenchViewerPrivewDocument(iAssoType, iSelectedObjId, iFileId);
                            TimeLogging("a35.");
                            break;
                    }
                }
                else
                {
                    TimeLogging("a36.");
                    // Clears the pane when no related row has focus.
                    oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                    oWeb.DocumentText = "No preview available";
                    TimeLogging("a37.");
                }
            }
            finally
            {
                TimeLogging("a38.");
                // Runs even when a branch throws: it hides the progress bar, restores the cursor
                // and calls oTools.Msg(). There is no catch here, so exceptions reach the caller.
                if (oTools.ShowProgressBar) oTools.ShowProgressBar = false;
                Cursor.Current = Cursors.Default;
                oTools.Msg();
                oSecurity = null;
                TimeLogging("a39.");
            }
        }

        /// <summary>
        /// Shows a file in an embedded viewer form. If ExternalApplication.AutoDesk is present, a
        /// new AutoVue.frmPreviewAutoVue is docked in the preview panel and results are cached in
        /// oDspreview, as in the plain-file path; otherwise a new AutoVue.frmPreviewJvue is docked
        /// and the file is fetched each time. The first argument is the association type: -1
        /// fetches through PRevViewDocuments, anything else through PreviewAssoDocument. When
        /// nothing could be shown, the viewer form is removed and the browser shows the error or a
        /// no-preview line.
        /// </summary>
        private void WrenchViewerPrivewDocument(int iSelectedObjType, int iObjId, int iFileId)
        {
            DataSet oDsDummy = new DataSet();
            string sErrorCR = string.Empty;
            string sFilePath = string.Empty;
            string sErr = string.Empty;
            string sMimeType = string.Empty;

            // A local iRet shadows the field, so the result here does not change the form's shared
            // code.
            int iRet = -1;
            DataRow[] oDr = null;
            WebBrowser oWeb = null;
            string sError = string.Empty;

            try
            {

                // The viewer choice is checked again on every call.
                if (oTools.Is_ApplicationExists(Shared.Tools.ExternalApplication.AutoDesk) == true)
                {
                    ofrmPreviewAutoVue = new AutoVue.frmPreviewAutoVue(ref oTools);

                    // TopLevel false lets the form be hosted as a child control of the panel; Dock
                    // Fill and BringToFront place it over the browser.
                    ofrmPreviewAutoVue.TopLevel = false;
                    ofrmPreviewAutoVue.FormBorderStyle = FormBorderStyle.None;
                    ofrmPreviewAutoVue.Parent = pnlObjectPreview;
                    ofrmPreviewAutoVue.Dock = DockStyle.Fill;
                    ofrmPreviewAutoVue.BringToFront();
                    ofrmPreviewAutoVue.Show();

                    // Records which viewer was chosen; the field keeps that value across calls.
                    ePreviewViewer = PreviewViewer.AutoDesk;
                }
                else
                {
                    ofrmPreviewJvue = new AutoVue.frmPreviewJvue();

                    ofrmPreviewJvue.TopLevel = false;
                    ofrmPreviewJvue.FormBorderStyle = FormBorderStyle.None;
                    ofrmPreviewJvue.Parent = pnlObjectPreview;
                    ofrmPreviewJvue.Dock = DockStyle.Fill;
                    ofrmPreviewJvue.BringToFront();
                    ofrmPreviewJvue.Show();

                    ePreviewViewer = PreviewViewer.JVue;
                }

                if (ePreviewViewer == PreviewViewer.AutoDesk)
                {
                    // Cache lookup by file id; a hit skips the fetch.
                    oDr = oDspreview.Tables[0].Select("FILE_ID = " + iFileId);
                    if (oDr == null || oDr.Length == 0)
                    {
                        if (iSelectedObjType == -1)
                        {
                            if (ePreviewViewer == PreviewViewer.JVue)
                                iRet = oTools.oIShowObj.PRevViewDocuments(iObjId, -1, -1, ControlSettings.ViewerSettings.JVue, ref sFilePath, ref oDsDummy, ref sErr);
                            else
                                iRet = oTools.oIShowObj.PRevViewDocuments(iObjId, -1, -1, ControlSettings.ViewerSettings.AutoVue, ref sFilePath, ref oDsDummy, ref sErr);
                            
                        }
                        else
                        {
                            if (ePreviewViewer == PreviewViewer.JVue)
                                iRet = oTools.oIShowObj.PreviewAssoDocument(iObjId, ControlSettings.ViewerSettings.JVue, ref sFilePath, ref sError);
                            else
                                iRet = oTools.oIShowObj.PreviewAssoDocument(iObjId, ControlSettings.ViewerSettings.AutoVue, ref sFilePath, ref sError);
                       }

                        // A successful fetch is cached with its path and empty ERROR, then
                        // displayed. The copy check between those steps overwrites iRet, which the
                        // final test reads.
                        if (iRet > 0)
                        {
                            DataRow dRow = oDspreview.Tables[0].NewRow();
                            
                            if (ePreviewViewer != PreviewViewer.JVue)
                            {
                                dRow["FILE_ID"] = iFileId;
                                dRow["STATUS"] = 1;
                                dRow["FILE_PATH"] = sFilePath;
                                dRow["ERROR"] = string.Empty;
                                if (iFileId > 0)
                                {
                                    sErr = string.Empty;
                                    iRet = oTools.CanCopyFileToLocalServer(iFileId, ref sErrorCR);
                                    if (iRet != 1)
                                    {
                                        sErr = sErrorCR;
                                    }
                                }

                                oDspreview.Tables[0].Rows.Add(dRow);
                                oDspreview.Tables[0].AcceptChanges();

                                ofrmPreviewAutoVue.DisplayFile(sFilePath);
                            }
                        }
                        else
                        {
                            // A failed fetch is cached with STATUS -1 so later visits skip the
                            // service.
                            DataRow dRow = oDspreview.Tables[0].NewRow();
                            
                            if (ePreviewViewer != PreviewViewer.JVue)
                            {
                                dRow["FILE_ID"] = iFileId;
                                dRow["STATUS"] = -1;
                                dRow["FILE_PATH"] = sFilePath;
                                dRow["ERROR"] = sErr;
                                if (iFileId > 0)
                                {
                                    iRet = oTools.CanCopyFileToLocalServer(iFileId, ref sErr);
                                    if (iRet != 1)
                                    {
                                        dRow["ERROR"] = sErr;
                                    }
                                }
                                oDspreview.Tables[0].Rows.Add(dRow);
                                oDspreview.Tables[0].AcceptChanges();
                            }
                        }
                    }
                    else
                    {
                        if ((oDr[0]["STATUS"].ToString() == "1") && (oDr[0]["FILE_PATH"].ToString() != string.Empty))
                        {
                            iRet = 1;
                            ofrmPreviewAutoVue.DisplayFile(oDr[0]["FILE_PATH"].ToString());
                        }
                        else
                        {
                            // A cached failure leaves iRet at -1, so the cleanup below shows the
                            // stored text.
                            sErr = oDr[0][WMsg.MsgManager.GetMessage("M_5657")].ToString();
                        }
                    }
                }
                else
                {
                    if (iSelectedObjType == -1)
                    {
                        if (ePreviewViewer == PreviewViewer.JVue)
                            iRet = oTools.oIShowObj.PRevViewDocuments(iObjId, -1, -1, ControlSettings.ViewerSettings.JVue, ref sFilePath, ref oDsDummy, ref sErr);
                        else
                            iRet = oTools.oIShowObj.PRevViewDocuments(iObjId, -1, -1, ControlSettings.ViewerSettings.AutoVue, ref sFilePath, ref oDsDummy, ref sErr);
                    }
                    else
                    {
                        if (ePreviewViewer == PreviewViewer.JVue)
                            iRet = oTools.oIShowObj.PreviewAssoDocument(iObjId, ControlSettings.ViewerSettings.JVue, ref sFilePath, ref sError);
                        else
                            iRet = oTools.oIShowObj.PreviewAssoDocument(iObjId, ControlSettings.ViewerSettings.AutoVue, ref sFilePath, ref sError);
                    }

                    // The form displays the file only after a positive result.
                    if (iRet > 0 && ofrmPreviewJvue != null)
                        ofrmPreviewJvue.DisplayFile(sFilePath);
                }

                // When nothing is shown, the viewer form is dropped so Controls[0] is the browser
                // again, and then the message is written. PreviewAssoDocument reports into sError,
                // so for associated files the text shown comes from sErr, which that call does not
                // write.
                if (iRet < 1)
                {
                    if (pnlObjectPreview.Controls.Contains(ofrmPreviewAutoVue) == true)
                    {
                        pnlObjectPreview.Controls.RemoveAt(pnlObjectPreview.Controls.IndexOf(ofrmPreviewAutoVue));
                    }
                    else if (pnlObjectPreview.Controls.Contains(ofrmPreviewJvue) == true)
                    {
                        pnlObjectPreview.Controls.RemoveAt(pnlObjectPreview.Controls.IndexOf(ofrmPreviewJvue));
                    }

                    oWeb = (WebBrowser)pnlObjectPreview.Controls[0];

                    if (sErr.Contains(@"File does not exist"))
                        oWeb.DocumentText = "Specified file does not exist.";
                    else if (sErr == string.Empty)
                        oWeb.DocumentText = "No preview available";
                    else
                        oWeb.DocumentText = sErr;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Copies a file to the given path and shows it in the browser after a permission check
        /// chosen by type. Type 4 needs Edit rights on iLinkObjId; types 11, 10 and -1 need
        /// ViewAssociatedDoc rights on iSelectedObjId; any other type needs View rights on
        /// iLinkObjId. A refusal writes the checker's message into the browser and returns. Copy
        /// results are cached in oDspreview by file id.
        /// </summary>
        private void PreviewOrdinaryFiles(int iFileId, string sTargetPath, int iSelectedObjType, int iSelectedObjId, int iLinkObjId, ref string sErr)
        {
            bool bCheckAccess = false;
            sErr = string.Empty;
            WebBrowser oWeb = null;
            DataRow[] dR = null;
            try
            {
                // Created once and reused by later calls.
                if (oCsecurity == null)
                    oCsecurity = new CSecurity(ref oTools);

                if (iSelectedObjType == 4)
                {
                    bCheckAccess = false;
                    // Type 4 checks Edit rights against the linked object rather than the selected
                    // one.
                    bCheckAccess = oCsecurity.SM_CheckSecurity(Nucleus_Objects.DOC_INFO, iLinkObjId, oTools.LoginName, CSecurity.SecurityAccess.Edit, ref sErr);

                    if (!bCheckAccess)
                    {
                        oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                        oWeb.DocumentText = sErr;
                        return;
                    }
                }
                else if ( iSelectedObjType == 11 || iSelectedObjType == 10 )
                {
                    bCheckAccess = false;
                    bCheckAccess = oCsecurity.SM_CheckSecurity(Nucleus_Objects.DOC_INFO, iSelectedObjId, oTools.LoginName, CSecurity.SecurityAccess.ViewAssociatedDoc, ref sErr);
                    if (!bCheckAccess)
                    {
                        oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                        oWeb.DocumentText = sErr;
                        return;
                    }
                }
                else if (iSelectedObjType == -1 )
                {
                    bCheckAccess = false;
                    bCheckAccess = oCsecurity.SM_CheckSecurity(Nucleus_Objects.DOC_INFO, iSelectedObjId, oTools.LoginName, CSecurity.SecurityAccess.ViewAssociatedDoc, ref sErr);
                    if (!bCheckAccess)
                    {
                        oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                        oWeb.DocumentText = sErr;
                        return;
                    }
                }
                else
                {
                    bCheckAccess = false;
                    // Any other type needs plain View rights on the linked object.
                    bCheckAccess = oCsecurity.SM_CheckSecurity(Nucleus_Objects.DOC_INFO, iLinkObjId, oTools.LoginName, CSecurity.SecurityAccess.View, ref sErr);
                    if (!bCheckAccess)
                    {
                        oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                        oWeb.DocumentText = sErr;
                        return;
                    }
                }


                if (oDspreview != null && oDspreview.Tables.Count > 0)
                {
                    dR = oDspreview.Tables[0].Select("FILE_ID = " + iFileId);
                }

                if (dR == null || dR.Length == 0)
                {
                    // Copy returns less than 1 on failure; the error text is shown and cached.
                    if (oTools.oIShowObj.Copy(iFileId, sTargetPath, ref sErr) < 1)
                    {
                        oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                        oWeb.DocumentText = sErr;

                        DataRow dRow = oDspreview.Tables[0].NewRow();
                        dRow["FILE_ID"] = iFileId;
                        dRow["STATUS"] = -1;
                        dRow["FILE_PATH"] = string.Empty;
                        if (iFileId > 0)
                        {
                            iRet = oTools.CanCopyFileToLocalServer(iFileId, ref sErr);
                            if (iRet != 1)
                            {
                                dRow["ERROR"] = sErr;
                            }
                        }
                        oDspreview.Tables[0].Rows.Add(dRow);
                        oDspreview.Tables[0].AcceptChanges();
                    }
                    else
                    {
                        oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                        oWeb.Navigate(sTargetPath);
                        oWeb.Parent = pnlObjectPreview;

                        DataRow dRow = oDspreview.Tables[0].NewRow();
                        dRow["FILE_ID"] = iFileId;
                        dRow["STATUS"] = -1;
                        dRow["FILE_PATH"] = string.Empty;
                        if (iFileId > 0)
                        {
                            iRet = oTools.CanCopyFileToLocalServer(iFileId, ref sErr);
                            if (iRet != 1)
                            {
                                dRow["ERROR"] = sErr;
                            }
                        }
                        oDspreview.Tables[0].Rows.Add(dRow);
                        oDspreview.Tables[0].AcceptChanges();
                    }
                }
                else
                {
                    // A cached row with STATUS "1" and a path is reopened; any other cached row
                    // shows the no-previewer text.
                    if (dR[0]["STATUS"].ToString() == "1" && dR[0]["FILE_PATH"].ToString() != string.Empty)
                    {
                        oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                        oWeb.Navigate(dR[0]["FILE_PATH"].ToString());
                        oWeb.Parent = pnlObjectPreview;
                    }
                    else
                    {
                        oWeb = (WebBrowser)pnlObjectPreview.Controls[0];
                        oWeb.DocumentText = "This file cannot be previewed because there is no previewer installed for it.";
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    oTools.ErrorLog(ex.ToString(), ex.Message, "", this.Name, "Workflow");
                }
                catch { }
                MessageBox.Show(ex.Message, oTools.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void xtlRelatedObjects_Enter(object sender, EventArgs e)
        {
        }

        private void xtlAttachedObjects_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Marks the attached tree as clicked last, which makes ShowDocumentDetails use the root
        /// related row.
        /// </summary>
        private void xtlAttachedObjects_Click(object sender, EventArgs e)
        {
            try
            {
                bFlag = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the related tree as clicked last, so ShowDocumentDetails uses its selected row.
        /// </summary>
        private void xtlRelatedObjects_Click(object sender, EventArgs e)
        {
            try
            {
                bFlag = false;
            }
            catch
            {
            }
        }

      
    }
}
