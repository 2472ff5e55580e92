namespace Selnevel.elroVo.Configuration.SystemSettingsCommon
{
    /// <summary>
    ///     Common definitions of this module.
    /// </summary>
    public static class CDtCommonDefines
    {
        #region Public member variable

        /// <summary>
        ///     Assembly ID of this module
        /// </summary>
        internal const string MODULE_ID = "SCL";

        #endregion
    }
}
