namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Status of a FAX line (the Status of CIwCCDSt_FAXLINEINFO).
    /// </summary>
    public enum CIwFaxLineStatusType : short
    {
        /// <summary>The line can never be used</summary>
        LineError = -1
    }
}
