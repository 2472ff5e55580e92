using CDtLogManager = Selnevel.iW.Common.Library.Log.CIwLogManager;
using CDtLogger = Selnevel.iW.Common.Library.Log.CIwLogger;

namespace Selnevel.elroVo.Binder.Convert {
    /// <summary>
    /// 定数、列挙子宣言クラス
    /// </summary>
    internal static class CDtDefines {
        #region クラス定数
        
        /// <summary>
        /// モジュール識別子
        /// </summary>
        public const string MODULE_ID = "BCN";
        
        /// <summary>
        /// ロガー
        /// </summary>
        public static readonly CDtLogger LOGGER = CDtLogManager.GetLogger(MODULE_ID);
        
        #endregion
        
        #region 列挙子宣言
        
        /// <summary>
        /// 取込結果コードを表す列挙子
        /// </summary>
        public enum DtErrorCode {
            
            /// <summary>
            /// 予期しないエラー
            /// </summary>
            UnknownError = 1,
            
            /// <summary>
            /// Officeファイル変換失敗
            /// </summary>
            ConvertOfficeFileError = 2,
            
            /// <summary>
            /// 重複ファイル
            /// </summary>
            DuplicateFileError = 3,

            /// <summary>
            /// PDF STANDARD 非対応紙サイズ
            /// </summary>
            SPdfLimitPageSizeError = 4,
            
            /// <summary>
            /// TIFFファイル変換失敗
            /// </summary>
            ConvertTiffError = 5,
            
            /// <summary>
            /// JPEGファイル変換失敗
            /// </summary>
            ConvertJpegError = 6,
        }
        #endregion
    }
}
