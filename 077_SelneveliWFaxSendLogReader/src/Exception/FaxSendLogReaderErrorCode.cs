namespace Selnevel.iW.FaxSendLog.Reader.Exception
{
    /// <summary>
    /// G[Rh
    /// </summary>
    public enum FaxSendLogReaderErrorCode
    {
        /// <summary>
        /// G[Ì³í
        /// </summary>
        None = 0,
        /// <summary>
        /// G[Ì§UtXg[gÌpª¶wèi64bit
        /// </summary>
        NotExistCabinetPath = 0x70000001,                //1879048193
        /// <summary>
        /// G[ÌDB¤É¸s
        /// </summary>
        DBError = 0x70001001,                            //1879052289
        /// <summary>
        /// G[ÌOÌÛ¶É¸s
        /// </summary>
        Error = 0x7000FFFF                         //1879113727

    }
}
