namespace Selnevel.elroVo.Browser.Output.Fax
{
    /// <summary>
    /// Enumeration of the type specified at the time of sending Fax.
    /// </summary>
    public enum DtSpecifiedFaxSendType
    {
        /// <summary>
        /// Binder specified, unit integration
        /// </summary>
        CollectivelyBinder = 0,

        /// <summary>
        /// Binder specified, individual sending
        /// </summary>
        IndividuallyBinder = 1,

        /// <summary>
        /// Application specified
        /// </summary>
        Application = 2,

        /// <summary>
        /// Binder specified, unit integration (prior display of binder screen)
        /// </summary>
        CollectivelyBinderDisplay = 3
    }
}
