using System;

namespace Search
{
    /// <summary>
    /// Workflow search of the Search module. It is the workflow search form of the workflow
    /// module (frmSearchWFT) under the Search module's name.
    /// </summary>
    public class frmSearchWF : Workflow.frmSearchWFT
    {
        #region Constructor
        /// <summary>
        /// frmSearchWF constructor.
        /// </summary>
        public frmSearchWF() : base()
        {
        }
        #endregion
    }
}
