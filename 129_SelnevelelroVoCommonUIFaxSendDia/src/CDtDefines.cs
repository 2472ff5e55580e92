/*
 * Holds the fax send dialog's module ID and provides a logger that the log manager creates for
 * that ID on first use and then reuses.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 共通定義クラス
    /// </summary>
    internal static class CDtDefines
    {
        #region public メンバ
        /// <summary>
        /// モジュールID---Fax送信ダイアログ
        /// </summary>
        public const string MODULE_ID_FAX_SEND_DIALOG = "UFX";

        #endregion

        #region private メンバ
        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger;
        #endregion

        #region プロパティ
        /// <summary>
        /// Get public Logger
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                // Only the first read fetches a logger; later reads return the stored instance.
                if (s_logger == null)
                {
                    // The logger is requested under the module ID constant declared above.
                    s_logger = CIwLogManager.GetLogger(MODULE_ID_FAX_SEND_DIALOG);
                }
                return s_logger;
            }
        }
        #endregion
    }
}
