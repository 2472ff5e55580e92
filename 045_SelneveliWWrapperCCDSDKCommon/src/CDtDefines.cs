/*
 * Holds the wrapper's shared definitions: a module identifier, a logger fetched once for that
 * identifier, and the error-code values. The exception classes pass MODULE_ID and an IwErrorCode
 * value to their base constructors, and the data classes log through LOGGER.
 */
using Selnevel.iW.Common.Library.Log;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// CCDSDKのラッパ定義クラス。
    /// </summary>
    static class CDtDefines
    {
        #region 定数

        /// <summary>
        /// This must stay declared before LOGGER. Static initializers run in textual order, and
        /// LOGGER reads this value only once, when the type is initialized.
        /// </summary>
        public static string MODULE_ID = "CDC";

        /// <summary>
        /// ロガーオブジェクト
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        #endregion

        #region 列挙値

        /// <summary>
        /// エラーコードの列挙値。
        /// </summary>
        public enum IwErrorCode
        {
            #region フィールド

            /// <summary>
            /// CCDSDKの初期化失敗エラー。
            /// </summary>
            InitializeError = 1,

            /// <summary>
            /// CCDSDKの解放失敗エラー。
            /// </summary>
            TerminateError = 2,

            /// <summary>
            /// CCDSDKのCCDSDK側のAPIエラー。
            /// </summary>
            CcdSdkError = 3,

            /// <summary>
            /// マネージ・アンマネージ変換エラー。
            /// </summary>
            MarshalError = 4
            #endregion
        }

        #endregion
    }
}
