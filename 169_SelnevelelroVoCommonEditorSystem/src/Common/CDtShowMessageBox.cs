/*
 * Shows setting-plugin messages through CDtMessageBoxHelper, returning only the user's answer, and
 * builds the import and export error codes that callers can pass as message arguments. The code is
 * a number derived from the plugin type, the operation and the result code, prefixed with the
 * plugin's module ID.
 */
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common
{
    /// <summary>
    /// エディタ系システム設定プラグインのメッセージボックス表示クラス
    /// </summary>
    internal sealed class CDtShowMessageBox
    {
        #region 定数

        /// <summary>
        /// 設定ファイルのアクセスエラー (引数: エラーコード, ファイル名)
        /// </summary>
        private const string MESSAGE_ID_SETTING_FILE_ACCESS_ERROR = "MG_SSD_0003";

        /// <summary>
        /// その他のエラー (引数: エラーコード)
        /// </summary>
        private const string MESSAGE_ID_ERROR = "MG_SSD_0012";

        #endregion 定数

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtShowMessageBox()
        {
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// メッセージボックスを表示
        /// </summary>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="args">メッセージ置換文言</param>
        /// <returns>メッセージの処理結果</returns>
        internal static DtMessageResult ShowMessageBox(string i_messageID, params object[] args)
        {
            // This overload passes no owner window, so the box is not parented to a plugin window;
            // only the MessageResult of the returned data is kept.
            CDtMessageBoxResultData result = CDtMessageBoxHelper.ShowMessageBox(false, i_messageID, args);
            return result.MessageResult;
        }

        /// <summary>
        /// エクスポート/インポートエラーメッセージを表示。
        /// 設定ファイルのアクセスエラーはファイル名付きのメッセージ、それ以外は汎用のエラーメッセージになる。
        /// </summary>
        /// <param name="i_ownerWindow">オーナー</param>
        /// <param name="i_resultCode">インポート/エクスポートの結果コード</param>
        /// <param name="i_args">メッセージ置換文言 (エラーコード[, ファイル名])</param>
        /// <returns>メッセージの処理結果</returns>
        internal static DtMessageResult ShowImportExportErrorMessage(Window i_ownerWindow, DtImportExportResultCode i_resultCode, params object[] i_args)
        {
            // The arguments must match the chosen message: the access-error message also takes a
            // file name, while the general one takes only the error code.
            string messageID = (DtImportExportResultCode.SettingFileAccessError == i_resultCode)
                ? MESSAGE_ID_SETTING_FILE_ACCESS_ERROR
                : MESSAGE_ID_ERROR;
            // Unlike ShowMessageBox, this passes i_ownerWindow so the box belongs to the import or
            // export dialog.
            CDtMessageBoxResultData result = CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, messageID, i_args);
            return result.MessageResult;
        }

        /// <summary>
        /// エクスポート/インポートのエラーコードを取得する。
        /// モジュールIDにプラグイン種別・処理・結果コードの和を6桁で続ける (例: Annotation のエクスポートの不明エラーは "ESP201999")。
        /// </summary>
        /// <param name="i_pluginType">プラグインの種別</param>
        /// <param name="i_procType">インポート/エクスポート処理</param>
        /// <param name="i_resultCode">結果コード</param>
        /// <returns>エラーコード</returns>
        internal static string GetImportExportErrorCode(DtPluginType i_pluginType, DtImportExportProcType i_procType, DtImportExportResultCode i_resultCode)
        {
            // The three enum values are added, so their ranges must not overlap for distinct
            // codes; for example, a sum of 1234 becomes "001234", giving "ESP001234".
            int code = (int)i_pluginType + (int)i_procType + (int)i_resultCode;
            // InvariantCulture keeps the digits independent of the user's culture; a sum above
            // 999999 is not truncated and simply gets more digits.
            return CDtDefines.MODULE_ID + code.ToString("D6", CultureInfo.InvariantCulture);
        }

        #endregion メソッド
    }
}
