namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Dial number type of a recipient (the toDialNumberType of DT_FAXRECIPIENT).
    /// </summary>
    public enum CIwFaxNetworkType : short
    {
        /// <summary>Telephone number; the prefix number applies</summary>
        PSTN = 0,
        /// <summary>IP address (URI); sent only in the intranet communication mode (1)</summary>
        ISDN = 1
    }
}
