/*
 * Declares nested types for the preview form: two callback delegate signatures, enums for
 * link-or-refer choice, selected tab, preview mode and sender count, and a class of string
 * constants naming object kinds.
 */
using System.Data;
using CheckList;
using Lassalle.Flow;
using System.Windows.Forms;
using Lassalle.PrnFlow;
using Lassalle.XMLFlow;

namespace Workflow
{
    public partial class frmWorkspacePreview : System.Windows.Forms.Form
    {
        public enum AddorAttachType
        {
            AddLink,
            AddRefer
        };
        public delegate void ChangeCheckOutIcon(DataTable oDtDocID);
        public delegate void ShowWorkflow(int iOperationType);
        /// <summary>
        /// Values are implicit from 0 in listed order, so Message is 0 and None is 4; reordering
        /// changes their numbers.
        /// </summary>
        protected enum SelectedTab
        {
            Message,
            Document,
            Attachment,
            Refference,
            None
        }
        /// <summary>
        /// Starts at 1, so default(WFRCPreview), which is 0, matches neither member.
        /// </summary>
        private enum WFRCPreview
        {
            WorkflowPreview = 1,
            RecentChanges = 2
        }
        private class ObjectName
        {
            public const string Original = "Original";
            public const string Attachment = "Attachment";
            public const string SquadCheckComments = "SquadCheckComments";
            public const string ClientComment = "ClientComment";
            public const string Spector = "Spector";
            public const string Comment = "Comment";
            public const string Referrence = "Referrence";
            public const string Markup = "Markup";
            /// <summary>
            /// This value contains spaces and differs from its member name, unlike the other
            /// constants.
            /// </summary>
            public const string ClientCommentCorrespondance = "Client Comment Correspondence";
        }
        /// <summary>
        /// Only OneToMany is set; ManyToOne and ManyToMany follow as 2 and 3.
        /// </summary>
        private enum SendUserCount
        {
            OneToMany = 1,
            ManyToOne,
            ManyToMany
        }
    }
}
