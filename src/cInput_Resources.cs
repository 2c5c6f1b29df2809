namespace Workflow
{
    /// <summary>
    /// Values of the INPUT_RESOURCES table that the application server takes.
    /// </summary>
    public class cInput_Resources
    {
        /// <summary>RESOURCE_TYPE of a resource: a user of the stage (TO) or a copy (CC).</summary>
        public enum ResourceStatus
        {
            CC = 1,
            TO = 2
        }
    }
}
