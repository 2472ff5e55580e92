namespace Selnevel.elroVo.Backend.CustomMenu
{
    /// <summary>
    /// Sign-in methods that a device's policy offers for its custom menu service.
    /// </summary>
    /// <remarks>
    /// The numbered values are the device's authentication type numbers that the send button
    /// wizard (118 CDtSBSettingCredentialBusinessWorker) tells apart: 1, 2, 4 and 5 are kept in the
    /// list, 3 signs in with the PC's credential. The others are the policy entry types that
    /// CDtCustomMenuButton.GetWLSPolicy maps the device's "DeptID", "Basic", "Basic2", "SDL",
    /// "SDL2" and "NTLM" entries to, and the dialog's starting value ADFS.
    /// </remarks>
    public enum AuthTypes
    {
        /// <summary>No sign-in type (department ID mode in the logon dialog).</summary>
        None = 0,

        /// <summary>Simple encryption.</summary>
        SimpleEncryption = 1,

        /// <summary>User administration.</summary>
        UserAdmin = 2,

        /// <summary>Windows sign-in with the PC's credential.</summary>
        WindowsAutomatic = 3,

        /// <summary>Card authentication and SNMP.</summary>
        CardAuthAndSnmp = 4,

        /// <summary>Card authentication, ID and PIN, and SNMP.</summary>
        CardAuthIdAndPinAndSnmp = 5,

        /// <summary>Sign-in without authentication.</summary>
        Basic = 6,

        /// <summary>Federation service sign-in.</summary>
        ADFS = 7,

        /// <summary>Policy entry "DeptID".</summary>
        DeptID = 8,

        /// <summary>Policy entry "Basic".</summary>
        BASIC = 9,

        /// <summary>Policy entry "Basic2".</summary>
        BASIC2 = 10,

        /// <summary>Policy entry "SDL".</summary>
        SDL = 11,

        /// <summary>Policy entry "SDL2".</summary>
        SDL2 = 12,

        /// <summary>Policy entry "NTLM".</summary>
        NTLM = 13,
    }
}
