/*
 * Builds error-code strings and shows message boxes for the common UI controls. ShowMessageBox
 * looks up an optional caption in the application resources and hands the shared message file and
 * that caption to CDtMessageBoxHelper.LoadXml. It then shows the box with or without an owner
 * window and returns the pressed button, logging the start and end of the call.
 */
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.Controls
{
    /// <summary>
    /// 共通UIコントロールのメッセージボックス表示クラス
    /// </summary>
    internal static class CDtCommonUIMessageBoxBase
    {
        #region 定数
        /// <summary>
        /// 共通UIコントロールのメッセージファイル名
        /// </summary>
        private const string MESSAGE_FILE_NAME = "ms_elrovo_common.xml";
        #endregion

        #region メソッド
        /// <summary>
        /// メッセージに表示するエラーコードを作成します（モジュールID＋リターンコード２桁＋下位のエラー番号３桁。例：1 と 7 の場合 "CUC01007"）。
        /// </summary>
        /// <param name="i_returnCode">リターンコード</param>
        /// <param name="i_lowerData">下位のエラー番号</param>
        /// <returns>エラーコード</returns>
        internal static string CreateErrorCode(int i_returnCode, int i_lowerData)
        {
            // The format strings pad but never cut: 12 and 5 give MODULE_ID + "12" + "005", while
            // 123 still prints all three digits and -1 prints "-01".
            return CDtDefines.MODULE_ID
                + i_returnCode.ToString("00", CultureInfo.InvariantCulture)
                + i_lowerData.ToString("000", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// メッセージボックスを表示します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ（null の場合はオーナーなし）</param>
        /// <param name="i_captionId">キャプションの用語ID（アプリケーションリソースのキー）</param>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="i_args">メッセージの置換文字列</param>
        /// <returns>押されたボタン</returns>
        internal static DtMessageResult ShowMessageBox(Window i_owner, string i_captionId, string i_messageId, params string[] i_args)
        {
            // Starts as None so the end log in the finally block has a value even when loading or
            // showing throws.
            DtMessageResult result = DtMessageResult.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCommonUIMessageBoxBase.ShowMessageBox", "i_owner={0}, i_captionId={1}, i_messageId={2}", i_owner, i_captionId, i_messageId);

                string caption = null;
                // The caption stays null when no ID is given, when no WPF Application is running,
                // or when the resource is missing or is not a string; that null is passed on to
                // both helper calls.
                if (!string.IsNullOrEmpty(i_captionId) && Application.Current != null)
                {
                    caption = Application.Current.TryFindResource(i_captionId) as string;
                }

                // Runs on every call, before either show overload, with the same caption that is
                // then shown.
                CDtMessageBoxHelper.LoadXml(MESSAGE_FILE_NAME, caption);

                CDtMessageBoxResultData resultData;
                // A null owner selects the helper overload that takes no owner window.
                if (i_owner != null)
                {
                    resultData = CDtMessageBoxHelper.ShowMessageBox(i_owner, caption, false, i_messageId, i_args);
                }
                else
                {
                    resultData = CDtMessageBoxHelper.ShowMessageBox(caption, false, i_messageId, i_args);
                }

                result = resultData.MessageResult;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCommonUIMessageBoxBase.ShowMessageBox", "Return = {0}", result);
            }
        }
        #endregion
    }
}
