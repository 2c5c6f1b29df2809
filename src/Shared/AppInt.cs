namespace Shared
{
    /// <summary>Codes shared with the integration of other applications.</summary>
    public static class AppInt
    {
        /// <summary>Object kinds of links (DOC_INFO_ASSO.LINK_OBJECT_TYPE); documents are 0.</summary>
        public enum Int_MetaTypes { MetaDocument = 0 }
    }

    /// <summary>Workflow codes.</summary>
    public static class WTools
    {
        /// <summary>Special workflow teams; team 1 is the information (manual) routing team.</summary>
        public enum ActorTeamType { Info = 1 }
    }
}
