/*
 * Shows the shared communication-error message MG_BND_0076 with a detail code taken from the
 * exception, for the header and footer custom settings screens.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System.Windows;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.CommonUI.Controls;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;

    /// <summary>
    /// ヘッダー・フッターカスタム設定画面の共通機能を提供します。
    /// </summary>
    internal static class CDtHeaderFooterCustomSettingsUtility
    {
        #region 関数

        /// <summary>
        /// サーバーとの通信処理で共通使用する例外のエラーメッセージを表示します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_exception">発生した例外</param>
        internal static void ShowCommonExeptionErrorMessage(
            Window i_owner,
            System.Exception i_exception)
        {
            // These fallbacks apply to exceptions that are not CIwException, including null; this
            // path uses return code 107.
            var moduleId = "BND";	// 未定義の場合
            var returnCode = 107;   // 未定義の場合

            var iwException = i_exception as CIwException;
            if (iwException != null)
            {
                moduleId = iwException._ModuleId;
                returnCode = iwException._ReturnCode;
            }

            var messageDetail = CDtMessageBox.FormatErrorCode(moduleId, returnCode);

            // The owner is passed on as given, and this method adds no fallback of its own when it
            // is null.
            CDtMessageBox.ShowMessageBox(i_owner, "MG_BND_0076", messageDetail);
        }
        #endregion
    }
}
