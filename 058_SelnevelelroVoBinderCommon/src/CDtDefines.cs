using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.iW.Common.Library.Log;

/*
 * Defines present in each Common Library assembly.
 * 
 */

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// Defines
    /// </summary>
    static class CDtDefines
    {
        #region COMPONENT_ID & MODULE_ID

        /// <summary>
        /// ログ出力用 対象の製品ID コンポーネント識別名
        /// </summary>
        public const string COMPONENT_ID = "BinderLib";

        /// <summary>
        /// ログ用モジュールID
        /// </summary>
        public const string MODULE_ID = "BCM";

        #endregion

        #region LOGGER

        /// <summary>
        /// Get logger associated to Module ID.
        /// </summary>
        public static readonly CIwLogger LOGGER =
            CIwLogManager.GetLogger(MODULE_ID);

        #endregion

        #region DtErrorCode

        /// <summary>
        /// ローカルエラーコード
        /// </summary>
        public enum DtErrorCode
        {
            /// <summary>
            /// Program Data のエラー
            /// </summary>
            ProgramDataError = 1,

            /// <summary>
            /// ディスク容量ない。
            /// </summary>
            DiskNoSpace,

            /// <summary>
            /// 同期できない。
            /// </summary>
            CannotSynchronizeError,

            /// <summary>
            /// 機能キャッシュに失敗する。
            /// </summary>
            DeviceCapabilityCacheError,
        }

        #endregion
    }
}
