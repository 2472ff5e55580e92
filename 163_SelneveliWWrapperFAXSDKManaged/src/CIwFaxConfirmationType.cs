namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>
    /// Send result confirmation (notification) mode of the FAX driver and of a send.
    /// </summary>
    public enum CIwFaxConfirmationType : short
    {
        /// <summary>No confirmation</summary>
        Normal = 0,
        /// <summary>Confirmation of all results only</summary>
        AllOnly = 1,
        /// <summary>Confirmation by output only</summary>
        OutputOnly = 2,
        /// <summary>Confirmation by FAX only</summary>
        FaxOnly = 3
    }
}
