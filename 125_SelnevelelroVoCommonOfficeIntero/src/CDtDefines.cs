/*
 * Holds the shared module id, component name, retry settings and supported Excel version, plus a
 * logger lookup keyed by MODULE_ID that CDtPrintManagerExcel logs through.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.OfficeInterop {
    internal static class CDtDefines {

        internal const string MODULE_ID = "OFI";              //! 自身のコンポーネントが出力するログの判定コード。調整PGでの識別コードと同様とする。

        internal const string COMPONENT_ID = "OfficeInterop"; //! 自身のコンポーネント名

        /// <summary>
        /// Number of attempts in Open's sheet-setup retry loop.
        /// </summary>
        internal const int RETRY_LOOP_MAX = 10;

        /// <summary>
        /// Pause after each failed attempt, in milliseconds.
        /// </summary>
        internal const int RETRY_SLEEP_TIME = 1000;

        internal const int SUPPORT_OFFICE_VERSION = 11;     //!< サポートしているOfficeのバージョン

        internal static CIwLogger Logger
        {
            get
            {
                // A new GetLogger lookup runs on each access.
                return  CIwLogManager.GetLogger(CDtDefines.MODULE_ID);
            }
        }

    }

}
