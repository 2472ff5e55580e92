/*
 * Holds the constants shared by the binder settings import and export code: the module ID, the
 * numeric error codes, the keys of two custom settings and the logger these classes write to.
 * Error codes are built as a prefix letter, then MODULE_ID, then the enum's integer. For example,
 * HeaderFooterNameOverLengthError as an error gives "EBSI7".
 */
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// 定数定義クラス。
    /// </summary>
    static class CDtDefines
    {
        #region Constants

        #region モジュールID

        /// <summary>
        /// BINDERインポートエクスポートのモジュールID。
        /// </summary>
        public const string MODULE_ID = "BSI";

        #endregion

        #region エラーコード

        /// <summary>
        /// エラー番号
        /// </summary>
        public enum ErrorCode
        {
            /// <summary>不明なエラー</summary>
            UnknownError = 0,
            /// <summary>null引数</summary>
            Null = 1,
            /// <summary>ArgumentException</summary>
            ArgumentException = 2,
            /// <summary>アップバージョンによるインポートエラー</summary>
            UpperVersionImortError = 3,
            /// <summary>取込データの数が登録可能上限を超えていることが示すエラー</summary>
            UpperLimitDataCount = 4,
            /// <summary>空のインポートデータ指定エラー</summary>
            EmptyImportData = 5,
            /// <summary>タブ名の文字数超過エラー</summary>
            TabNameOverLengthError = 6,
            /// <summary>ヘッダー・フッター名の文字数超過エラー</summary>
            HeaderFooterNameOverLengthError = 7,
        }

        #endregion

        #region 設定情報のキーID

        /// <summary>カスタムタブの設定情報のキーID。</summary>
        public const string SETTING_ID_CUSTOMTAB = "CustomTabSettings";
        /// <summary>ヘッダー・フッター：カスタムの設定情報のキーID。</summary>
        public const string SETTING_ID_CUSTOM_HEADER_FOOTER = "HeaderFooterCustomSettings";

        #endregion

        #endregion // Constants

        #region Properties
        /// <summary>
        /// ロガー
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                // Looks the logger up on each access by the literal "BSI", which matches MODULE_ID
                // but is not tied to it, so changing the constant does not rename the logger.
                return CIwLogManager.GetLogger("BSI");
            }
        }
        #endregion

    }
}
