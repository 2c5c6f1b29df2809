/*
 * Stores one integer document id, exposed for reading and writing through SelectedDocId.
 */
using System;

namespace Workflow
{
    public class cDataTransferObjects
    {
        /// <summary>
        /// Starts at -1 until a value is assigned.
        /// </summary>
        int iDocID = -1;
        public cDataTransferObjects()
        { }

        public Int32 SelectedDocId
        {
            get { return iDocID;}
            set { iDocID = value; }
        }

    }
}
