namespace Workflow
{
    /// <summary>
    /// Constants of the workflow screens.
    /// </summary>
    public class cConstants
    {
        /// <summary>Where the user picker takes its users from (CommonSearch.IUserOrigin).</summary>
        public enum UserOrigin
        {
            UserGroup = 0,
            Stage = 1
        }
    }
}
