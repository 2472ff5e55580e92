using System;
using System.Windows.Forms;
using Window = System.Windows.Window;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// MessageBox DIコンテナ。CDtMessageBoxHelper が委譲するメッセージの読込・取得・表示の窓口です
    /// (既定の実装は CDtMessageBoxImpl)。
    /// </summary>
    public interface IDtMessageBoxDIContainer
    {
        #region XmlLoad
        /// <summary>MessageDataXmlファイルをロードします。</summary>
        /// <param name="i_fileName">Localizeフォルダ直下のファイル名</param>
        /// <param name="i_caption">キャプション</param>
        /// <returns>読込結果データ</returns>
        CDtMessageBoxResultData LoadXml(string i_fileName, string i_caption);
        #endregion

        #region メソッド API
        /// <summary>指定のキーからMessageDataオブジェクトを取得します。</summary>
        /// <param name="i_key">MessageData取得キー(Message_ID)</param>
        /// <param name="i_args">メッセージに含まれるパラメータ</param>
        /// <returns>MessageDataオブジェクト</returns>
        CDtMessageData GetMessageData(string i_key, params object[] i_args);

        /// <summary>CDtMessageData メッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(Window i_window, CDtMessageData i_messageData);

        /// <summary>CDtMessageData メッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(IWin32Window i_window, CDtMessageData i_messageData);

        /// <summary>CDtMessageData メッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(CDtMessageData i_messageData);

        /// <summary>CDtMessageData メッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, CDtMessageData i_messageData);

        /// <summary>CDtMessageData メッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(CDtMessageData i_messageData, string i_caption);

        /// <summary>CDtMessageData メッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(Window i_window, CDtMessageData i_messageData, string i_caption);

        /// <summary>CDtMessageData メッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(IWin32Window i_window, CDtMessageData i_messageData, string i_caption);

        /// <summary>CDtMessageData メッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, CDtMessageData i_messageData, string i_caption);
        #endregion

        #region メソッド 専用
        /// <summary>指定したMessageIDのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(Window i_window, bool i_checkBoxDefault, string i_messageId, params object[] args);

        /// <summary>指定したMessageIDのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(IWin32Window i_window, bool i_checkBoxDefault, string i_messageId, params object[] args);

        /// <summary>指定したMessageIDのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(bool i_checkBoxDefault, string i_messageId, params object[] args);

        /// <summary>指定したMessageIDのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, bool i_checkBoxDefault, string i_messageId, params object[] args);

        /// <summary>指定したMessageIDのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(Window i_window, string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args);

        /// <summary>指定したMessageIDのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(IWin32Window i_window, string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args);

        /// <summary>指定したMessageIDのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args);

        /// <summary>指定したMessageIDのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args);

        /// <summary>カスタムボタンのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(bool i_checkBoxDefault, CDtMessageData i_messageData, bool i_modelessCustomMessage);

        /// <summary>captionを上書きしてカスタムボタンのメッセージボックスを表示します。</summary>
        CDtMessageBoxResultData ShowMessageBox(bool i_checkBoxDefault, CDtMessageData i_messageData, bool i_modelessCustomMessage, string i_caption);
        #endregion
    }
}
