using System;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 統合エディタのメッセージボックス。エディタ共通のメッセージボックスへ中継し、
    /// オーナーを指定しない場合はこのスレッドのメインウィンドウをオーナーとする。
    /// </summary>
    public static class CDtMessageBox
    {
        /// <summary>Import/Export用メッセージファイル名</summary>
        private const string IMPORT_EXPORT_MESSAGE_FILE_NAME = "ms_elrovo_import_export_tool.xml";

        #region 公開メソッド

        /// <summary>
        /// メッセージボックスを表示する (オーナーはこのスレッドのメインウィンドウ)
        /// </summary>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">パラメータ</param>
        /// <returns>メッセージの戻り値</returns>
        public static DtMessageResult ShowMessageBox(string i_messageID, params string[] i_args)
        {
            return CDtCommonMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), i_messageID, i_args);
        }

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">パラメータ</param>
        /// <returns>メッセージの戻り値</returns>
        public static DtMessageResult ShowMessageBox(Window i_owner, string i_messageID, params string[] i_args)
        {
            return CDtCommonMessageBox.ShowMessageBox(i_owner, i_messageID, i_args);
        }

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_owner">親のウィンドウハンドル</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">パラメータ</param>
        /// <returns>メッセージの戻り値</returns>
        public static DtMessageResult ShowMessageBox(IntPtr i_owner, string i_messageID, params string[] i_args)
        {
            return CDtCommonMessageBox.ShowMessageBox(i_owner, i_messageID, i_args);
        }

        /// <summary>
        /// メッセージボックスを表示する。サイレント起動 (常駐など画面のない起動) のときは表示しない
        /// </summary>
        /// <param name="i_isSilentLaunch">サイレント起動かどうか</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">パラメータ</param>
        /// <returns>メッセージの戻り値 (表示しなかった場合は None)</returns>
        public static DtMessageResult ShowMessageBox(bool i_isSilentLaunch, string i_messageID, params string[] i_args)
        {
            return ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), i_isSilentLaunch, i_messageID, i_args);
        }

        /// <summary>
        /// メッセージボックスを表示する。サイレント起動 (常駐など画面のない起動) のときは表示しない
        /// </summary>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_isSilentLaunch">サイレント起動かどうか</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">パラメータ</param>
        /// <returns>メッセージの戻り値 (表示しなかった場合は None)</returns>
        public static DtMessageResult ShowMessageBox(Window i_owner, bool i_isSilentLaunch, string i_messageID, params string[] i_args)
        {
            if (i_isSilentLaunch)
            {
                CDtDefines.Logger.LogWarning("Message not shown in a silent launch: {0}", i_messageID);
                return DtMessageResult.None;
            }
            return CDtCommonMessageBox.ShowMessageBox(i_owner, i_messageID, i_args);
        }

        /// <summary>
        /// メッセージボックスを表示する。サイレント起動 (常駐など画面のない起動) のときは表示しない
        /// </summary>
        /// <param name="i_owner">親のウィンドウハンドル</param>
        /// <param name="i_isSilentLaunch">サイレント起動かどうか</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">パラメータ</param>
        /// <returns>メッセージの戻り値 (表示しなかった場合は None)</returns>
        public static DtMessageResult ShowMessageBox(IntPtr i_owner, bool i_isSilentLaunch, string i_messageID, params string[] i_args)
        {
            if (i_isSilentLaunch)
            {
                CDtDefines.Logger.LogWarning("Message not shown in a silent launch: {0}", i_messageID);
                return DtMessageResult.None;
            }
            return CDtCommonMessageBox.ShowMessageBox(i_owner, i_messageID, i_args);
        }

        /// <summary>
        /// チェックボックス付きのメッセージボックスを表示する
        /// </summary>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_checkBoxResult">チェックボックスの戻り値</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">パラメータ</param>
        /// <returns>メッセージの戻り値</returns>
        public static DtMessageResult ShowMessageBox(Window i_owner, ref bool i_checkBoxResult, string i_messageID, params string[] i_args)
        {
            return CDtCommonMessageBox.ShowMessageBox(i_owner, ref i_checkBoxResult, i_messageID, i_args);
        }

        /// <summary>
        /// 処理結果のメッセージを表示する (オーナーはこのスレッドのメインウィンドウ)
        /// </summary>
        /// <param name="i_resultData">処理結果</param>
        /// <returns>メッセージの戻り値</returns>
        public static DtMessageResult ShowMessageBox(CDtResultData i_resultData)
        {
            return ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), i_resultData);
        }

        /// <summary>
        /// 処理結果のメッセージを表示する
        /// </summary>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_resultData">処理結果</param>
        /// <returns>メッセージの戻り値</returns>
        public static DtMessageResult ShowMessageBox(Window i_owner, CDtResultData i_resultData)
        {
            string caption = Application.Current.TryFindResource(Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines.EditorNameGlossaryID) as string;
            return CDtMessageBoxBase.ShowMessageBoxBase(i_owner, i_resultData, caption);
        }

        /// <summary>
        /// 処理結果のメッセージを、指定のキャプションで表示する (オーナーはこのスレッドのメインウィンドウ)
        /// </summary>
        /// <param name="i_resultData">処理結果</param>
        /// <param name="i_caption">メッセージボックスキャプション</param>
        /// <returns>メッセージの戻り値</returns>
        public static DtMessageResult ShowMessageBox(CDtResultData i_resultData, string i_caption)
        {
            return CDtMessageBoxBase.ShowMessageBoxBase(CDtUIUtility.GetCurrentThreadWindow(), i_resultData, i_caption);
        }

        /// <summary>
        /// メッセージボックスを表示する (Import/Export用メッセージファイルのID)
        /// </summary>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">パラメータ</param>
        /// <returns>メッセージの戻り値</returns>
        public static DtMessageResult ShowImportExportMessageBox(Window i_owner, string i_messageID, params string[] i_args)
        {
            string caption = Application.Current.TryFindResource(Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines.EditorNameGlossaryID) as string;
            return CDtMessageBoxBase.ShowMessageBoxBase(i_owner, i_messageID, IMPORT_EXPORT_MESSAGE_FILE_NAME, caption, i_args);
        }

        /// <summary>
        /// 文字列のメッセージを表示する
        /// </summary>
        /// <param name="i_type">エラーの種類</param>
        /// <param name="i_owner">親のWindow</param>
        /// <param name="i_message">表示するメッセージ</param>
        /// <returns>メッセージの戻り値</returns>
        public static DtMessageResult ShowWithString(DtResultErrorType i_type, Window i_owner, string i_message)
        {
            return CDtCommonMessageBox.ShowWithString(i_type, i_owner, i_message);
        }

        /// <summary>
        /// [エラーID]にモジュールID、復帰値を設定する
        /// </summary>
        /// <param name="i_moduleID">モジュールID</param>
        /// <param name="i_returnCode">復帰値</param>
        /// <returns>エラーコード</returns>
        public static string FormatErrorCode(string i_moduleID, int i_returnCode)
        {
            return CDtCommonMessageBox.FormatErrorCode(i_moduleID, i_returnCode);
        }

        /// <summary>
        /// [警告ID]にモジュールID、復帰値を設定する
        /// </summary>
        /// <param name="i_moduleID">モジュールID</param>
        /// <param name="i_returnCode">復帰値</param>
        /// <returns>警告コード</returns>
        public static string FormatWarningCode(string i_moduleID, int i_returnCode)
        {
            return CDtCommonMessageBox.FormatWarningCode(i_moduleID, i_returnCode);
        }

        #endregion
    }
}
