namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Error codes that the FAX SDK wrapper writes to the log.
    /// </summary>
    internal enum FaxSdkErrorCode
    {
        /// <summary>
        /// A value is longer than its field in the FAX data file (the 40007 code of CIwFaxSdkException).
        /// </summary>
        FAXSDK_FDF_VALUE_LENGTH_OVER = 40007
    }
}
