using System.Windows.Forms;

namespace Workflow
{
    public partial class frmNewStageProp : Form
    {
        #region Enumerations

        /// <summary>
        /// PROPERTY_ID of a stage user right in the USERACCESSIBILITY table: the ids of
        /// Enumerators.UserAccessibilitySettings, which SetFields reads by (EPC is its BOM).
        /// </summary>
        private enum StageDetailType
        {
            Attachment = 1,
            ClientComment = 2,
            CommentMarkup = 3,
            Link = 4,
            EPC = 9,
            Refer = 5,
            Specter = 7,
            CheckList = 8,
            ReferDocument = 6,
            View = 14,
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
