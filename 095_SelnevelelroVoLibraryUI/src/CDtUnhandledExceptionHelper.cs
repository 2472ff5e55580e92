using System.Windows;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// 未処理例外の発生をユーザに知らせるメッセージの表示クラスです。
    /// </summary>
    public static class CDtUnhandledExceptionHelper
    {
        #region Field

        /// <summary> 未処理例外発生のメッセージID（共通メッセージ） </summary>
        private const string MESSAGE_ID_UNHANDLED_EXCEPTION = "MG_COM_0001";

        /// <summary> 未処理例外発生のエラーID </summary>
        private const string ERROR_ID_UNHANDLED_EXCEPTION = "EUIL00001";

        #endregion Field

        #region Public Method

        /// <summary>
        /// 未処理例外発生のメッセージを表示する
        /// </summary>
        /// <param name="i_window">親ウィンドウ（null の時は親ウィンドウ無しで表示）</param>
        /// <returns>メッセージボックスの結果</returns>
        public static CDtMessageBoxResultData ShowMessageBox(Window i_window)
        {
            // The common message file is used, so every process shows the same message whatever
            // message file it has loaded itself.
            return CDtCommonMessage.ShowMessageBox(i_window, MESSAGE_ID_UNHANDLED_EXCEPTION, ERROR_ID_UNHANDLED_EXCEPTION);
        }

        #endregion Public Method
    }
}
