namespace Shared
{
    /// <summary>Return values of the data and workflow calls.</summary>
    public static class ReturnValues
    {
        /// <summary>The call succeeded.</summary>
        public const int iRES_SUCCESS = 1;
        /// <summary>The call failed.</summary>
        public const int iRES_FAILURE = -1;
    }
}
