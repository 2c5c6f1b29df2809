/*
 * Nested types of the partial frmSendObject form: an enum of item kinds, three static classes of
 * string constants, and a one-argument delegate type. None of them holds state or logic.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml.XPath;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Resources;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;

using Lassalle.Flow;
using Lassalle.PrnFlow;
using System.IO.Compression;
namespace Workflow
{
    public partial class frmSendObject : Form
    {
        /// <summary>
        /// Members take implicit values starting at 0, so inserting or reordering one shifts the
        /// numbers of those after it.
        /// </summary>
        public enum AddorAttachType
        {
            AddLink,
            AddRefer,
            Specter,
            Attachments,
            Comments,
            ClientComments,
            Markups,
            SquadCheckComments
        }
        public static class ButtonGroupName
        {
            /// <summary>
            /// Being const, these values are copied into any assembly that uses them, so a change
            /// needs those assemblies rebuilt.
            /// </summary>
            public const string sOption = "rpgOptions";
            public const string sConfig = "rpgConfigure";
        }

        public static class ButtonNames
        {
            public const string sProgress = "bsiProgress";
            public const string sNextStageOption = "bbiUpdateSeq";
            public const string sClose = "bbiClose";
            public const string sComplete = "bbiComplete";
            public const string sConfigureMail = "bbiConfigureMail";
        }

        public static class CustomizedButtonName
        {
            /// <summary>
            /// Each constant here matches one in ButtonNames above, for the same five buttons.
            /// </summary>
            public const string cProgress = "rbcProgress";
            public const string cNextstageOption = "rbcNextStageOption";
            public const string cClose = "rbcClose";
            public const string cComplete = "rbcComplete";
            public const string cConfigMail = "rbcConfigmail";
        }

        /// <summary>
        /// Any void method taking a single object fits, and its body must cast oVal itself.
        /// </summary>
        public delegate void oPreviewDel(object oVal);
    }
}
