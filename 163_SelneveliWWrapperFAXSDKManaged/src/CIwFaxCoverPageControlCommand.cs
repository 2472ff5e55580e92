namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Cover page mode of a FAX job (the coverPageMode of DT_FAXJOBINFO).
    /// </summary>
    public enum CIwFaxCoverPageControlCommand : short
    {
        /// <summary>No cover page (CDM_FAX_COVERPAGE_OFF)</summary>
        E_NoPrint = 0
    }
}
