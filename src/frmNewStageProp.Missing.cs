using System.Windows.Forms;

namespace Workflow
{
    public partial class frmNewStageProp : Form
    {
        #region Enumerations

        /// <summary>
        /// PROPERTY_ID of a stage user right in the USERACCESSIBILITY table; the order follows
        /// cWorkFlow.AttachmentColumnName.
        /// </summary>
        private enum StageDetailType
        {
            Attachment = 0,
            ClientComment = 1,
            CommentMarkup = 2,
            Link = 3,
            EPC = 4,
            Refer = 5,
            Specter = 6,
            CheckList = 7,
            ReferDocument = 8,
            View = 9,
            CheckInCheckOut = 10,
            EditApprovalStatus = 11,
            EditCommercialPartner = 12,
            EditTransmittalReleased = 13
        }

        /// <summary>
        /// Kind of resource added to a stage.
        /// </summary>
        private enum USER_OR_GROUP
        {
            USER = 0,
            GROUP = 1,
            CC_USER = 2,
            CC_GROUP = 3,
            ESCALATION_USERS = 4,
            CUST_MAIL_GRP = 5,
            EXCL_MAIL_GRP = 6
        }

        #endregion
    }
}
