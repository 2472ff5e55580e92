using System.Collections.Generic;    

namespace Selnevel.elroVo.Binder.Device
{
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.iW.Common.Library.Log;   

    /// <summary>
    /// Definitions
    /// </summary>
    internal static class CDtDefines
    {
        #region As for the settings of the log

        /// <summary>
        /// Error number of the report
        /// </summary>
        public enum DtErrorCode
        {
            /// <summary>
            /// The codes start at 1 and each following member adds one, so DevModeError is 2 and
            /// InvalidPrinterError is 5. Inserting a member shifts every value after it.
            /// </summary>
            UnknownError = 1, // Unknown error
            DevModeError,    // DEVMODE value is incorrect
            DeviceCapabilityError,    // Capability value is incorrect
            DevModeNonChangeError,    // DEVMODE could not be changed
            InvalidPrinterError,     // No printer that can be connected
        }

        /// <summary>
        /// Module ID
        /// </summary>
        public const string MODULE_ID = "BDV";

        /// <summary>
        /// Component ID
        /// </summary>
        public const string COMPONENT_ID = "BinderLib";

        /// <summary>
        /// Interface for logger
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        #endregion As for the settings of the log

        #region Source

        /// <summary>Get default paper size of device</summary>
        /// <returns>List collecting the value of the paper size default</returns>
        public static IList<int> GetDeviceDefaultPaperSize()
        {
            IList<int> lstOfDefaultPaper = new List<int>();

            try
            {
                // The folding default is added first and the general default second. The list
                // always holds these two values in this order.
                lstOfDefaultPaper.Add(9); // default value of folding paper size
                lstOfDefaultPaper.Add(1); // default value of paper size
            }
            catch (System.NotSupportedException)
            {
                // A paper size settings error is ignored
            }            

            return lstOfDefaultPaper;
        }

        #endregion Source
    }
}
