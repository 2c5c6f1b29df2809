// Stands in for the application server's gateway (Nucleus_GateWay): helpers for its messages and object codes.
using System;

namespace Nucleus_GateWay
{
    /// <summary>
    /// Helpers for what the application server hands back.
    /// </summary>
    public static class CNucleusTools
    {
        /// <summary>
        /// A message without the tags the server wraps around it.
        /// </summary>
        public static string RemoveMessageTag(string sMessage)
        {
            if (sMessage == null)
                return string.Empty;
            return sMessage.Replace(cWorkFlow.MESSAGE_TAG, string.Empty).Trim();
        }

        /// <summary>
        /// The server's messages as one text, one line each, without their tags.
        /// </summary>
        public static string RemoveMessageTag(string[] saMessages)
        {
            if (saMessages == null)
                return string.Empty;
            return RemoveMessageTag(string.Join(Environment.NewLine, saMessages));
        }

        /// <summary>
        /// The numeric object code (as OPERATION_LOG and the mail tables keep it) of an object type
        /// name such as DOC, TSK or PRT; -1 for an unknown name.
        /// </summary>
        public static int GetObjectTypeCode(string sObjectType)
        {
            switch ((sObjectType ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "DOC": return (int)Shared.Enumerators.Objects.Idoc;
                case "TSK": return (int)Shared.Enumerators.Objects.Task;
                case "PRT": return (int)Shared.Enumerators.Objects.Part;
                default: return -1;
            }
        }
    }
}
