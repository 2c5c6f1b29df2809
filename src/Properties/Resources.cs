/*
 * Gives typed access to the module's bitmaps. One ResourceManager over the
 * Workflow.Properties.Resources data of this assembly is created on first use, and each property
 * asks it for an image by name and casts the result to Bitmap.
 */
using System.Drawing;
using System.Resources;

namespace Workflow.Properties
{
    /// <summary>
    /// The module's images (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager oResourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on the first read of any image and reused after that.
                if (oResourceMan == null)
                    oResourceMan = new ResourceManager("Workflow.Properties.Resources", typeof(Resources).Assembly);
                return oResourceMan;
            }
        }

        /// <summary>
        /// Each read calls GetObject again. A name with no matching resource gives null, and the
        /// cast then returns null.
        /// </summary>
        internal static Bitmap CancelCommentingReview16X16 { get { return (Bitmap)ResourceManager.GetObject("CancelCommentingReview16X16"); } }
        internal static Bitmap Document_Flow_Chart_icon32x32 { get { return (Bitmap)ResourceManager.GetObject("Document_Flow_Chart_icon32x32"); } }
        internal static Bitmap DownArrow { get { return (Bitmap)ResourceManager.GetObject("DownArrow"); } }
        internal static Bitmap UpArrow { get { return (Bitmap)ResourceManager.GetObject("UpArrow"); } }
    }
}
