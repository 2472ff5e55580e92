using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// Defines CDtDefines.
    /// </summary>
    public static class CDtDefines
    {
        /// <summary>
        /// MODULE_ID.
        /// </summary>
        public const string MODULE_ID = "USD";

        /// <summary>
        /// COMMON_COMPONENT_ID.
        /// </summary>
        public const string COMMON_COMPONENT_ID = "Common";

        /// <summary>
        /// Gets the Log instance created for the current module.
        /// </summary>
        internal static CIwLogger Logger
        {
            get
            {
                // The logger is looked up by MODULE_ID on every access rather than kept in a
                // field.
                return CIwLogManager.GetLogger(MODULE_ID);
            }
        }
    }
}
