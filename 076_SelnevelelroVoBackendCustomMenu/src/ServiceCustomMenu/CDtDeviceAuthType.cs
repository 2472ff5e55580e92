namespace Selnevel.elroVo.Backend.CustomMenu
{
    /// <summary>
    /// One sign-in method that a device accepts: its type and the domain (or other information)
    /// that the device's policy lists with it. CDtCustomMenuButton.GetWLSPolicy returns an array of
    /// these, one for each policy entry and sub-entry.
    /// </summary>
    public class CDtDeviceAuthType
    {
        /// <summary>
        /// Sign-in type.
        /// </summary>
        public AuthTypes authType;

        /// <summary>
        /// Domain (or information) listed with the sign-in type.
        /// </summary>
        public string domain;
    }
}
