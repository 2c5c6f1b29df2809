namespace Nucleus
{
    /// <summary>
    /// Resource kinds of the application server, under the names its callers use. The values are
    /// those of Shared.NucleusEnumerators.WorkFlow.ResourceType.
    /// </summary>
    public static class ResourceType
    {
        /// <summary>A user assigned to do the stage's work (a user resource).</summary>
        public const Shared.NucleusEnumerators.WorkFlow.ResourceType Assignee = Shared.NucleusEnumerators.WorkFlow.ResourceType.User;
    }
}
