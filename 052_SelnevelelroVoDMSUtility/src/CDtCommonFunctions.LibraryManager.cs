namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// The members of CDtCommonFunctions that read the library manager's settings.
    /// </summary>
    public static partial class CDtCommonFunctions
    {
        /// <summary>
        /// Whether the "remember my password" check box of the login dialogs starts checked: the
        /// check mark the library manager keeps in ConnectorSettings.xml.
        /// </summary>
        /// <returns>true when the check box starts checked</returns>
        public static bool IsSavePasswordChecked()
        {
            return CDtLibraryManager.GetInstance().GetRememberPasswordCheckMark();
        }
    }
}
