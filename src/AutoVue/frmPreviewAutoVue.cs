using System;
using Shared;

namespace AutoVue
{
    /// <summary>
    /// Document preview embedded in the workspace and attachment screens: the viewer form with
    /// the program's tools.
    /// </summary>
    public class frmPreviewAutoVue : frmPreviewJvue
    {
        #region Members
        private Tools oTools;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the preview; DisplayFile shows a document.
        /// </summary>
        public frmPreviewAutoVue(ref Tools roTools) : base()
        {
            oTools = roTools;
            Name = "frmPreviewAutoVue";
        }
        #endregion
    }
}
