/*
 * Declares a private enum on the next-stage properties form that gives stage property kinds fixed
 * integer codes, starting at 1.
 */
using System.Windows.Forms;

namespace Workflow
{
    public partial class frmNewStageProp : System.Windows.Forms.Form
    {
        private enum Properties
        {
            View = 1,
            CommentsMarkUps,
            Attachment,
            /// <summary>
            /// No member takes the value 4, because this member is set to 5 and the members after
            /// it count up from there.
            /// </summary>
            SquadCheckComment = 5,
            Specter,
            CheckinCheckoutReplace,
            Link,
            Refer,
            EditBOM,
            ClientComments,
            AttachReferedDocument,
            EditTransmittalReleased,
            InternalStatusCode,
            Edit
        };
    }
}
