/*
 * Holds the image model's module-wide constants. The module ID is used to obtain the shared
 * logger, the module name names the base temporary path, and the enum lists the error codes.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    internal static class CDtDefines
    {
        /// <summary>モジュールID</summary>
        public const string MODULE_ID = "DIM";

        /// <summary>モジュール名</summary>
        public const string MODULE_NAME = "ImageModel";

        /// <summary>ロガー</summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);

        /// <summary>エラーコード</summary>
        public enum DtErrorCode
        {
            /// <summary>異常なし</summary>
            None = 0,

            /// <summary>復元不可能</summary>
            RestoreImpossibleError = 999,
        }
    }
}
