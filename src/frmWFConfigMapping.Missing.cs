namespace Workflow
{
    #region Enumerations of the workflow configuration mapping

    /// <summary>
    /// Action of a configuration mapping (index in the action list).
    /// </summary>
    public enum WorkFlowAction
    {
        ACTIVATE = 0,
        CONCLUDE = 1
    }

    /// <summary>
    /// SELECTION_TYPE of a configuration parameter.
    /// </summary>
    public enum enuParamValues
    {
        STATIC = 0,
        DATETIME = 1,
        HTMLEDITOR = 2
    }

    /// <summary>
    /// Report type of a workflow run listing.
    /// </summary>
    public enum enuWFRunType
    {
        DOCWISE = 0
    }

    /// <summary>
    /// Role passed to the search lists.
    /// </summary>
    public enum enumRoles
    {
        ADMIN = 0
    }

    #endregion
}
