/*
 * Shows a message box for a message ID and an error ID, reading its texts from a message file and
 * its caption from a glossary resource. The glossary and the caption are loaded once and kept in
 * static fields for later calls, while the message file is handed to the helper again on every
 * call before the box is shown. With a parent window the box is shown over that window, otherwise
 * without an owner.
 */
using System;
using System.Windows;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
		/// メッセージ管理クラス（PE-GUI-EUC-DD-090113-02rev2）
		/// </summary>
    internal static class CDtCommonMessage
    {
        private const string MESSAGE_FILE_NAME = "ms_elrovo_common2.xml";
        private const string GLOSSARY_FILE_NAME = "gl_elrovo_common.xaml";
        private static readonly CIwLogger LOGGER = CIwLogManager.GetLogger("UIL");
        private static ResourceDictionary glossary = null;
        private static string caption = null;

        /// <summary>
        /// メッセージボックスの表示を行う
        /// <para>表示メッセージは内部でメッセージテーブル、用語テーブルより取得する</para>
        /// <para>メッセージボックスのMessageは改行あり、Detailメッセージは改行無し</para>
        /// </summary>
        /// <param name="i_window">親画面</param>
        /// <param name="i_MessageID">メッセージボックスに表示するメッセージのID</param>
        /// <param name="i_ErrorID">エラーID（メッセージに出力）</param>
        /// <returns>メッセージ情報（リザルト情報）</returns>
        public static CDtMessageBoxResultData ShowMessageBox(Window i_window, string i_MessageID, string i_ErrorID) {
            // グロッサリーの読み込み
            if (glossary == null) {
                glossary = new ResourceDictionary();
                CDtGlossaryHelper.AddGlossaryResource(glossary.MergedDictionaries, GLOSSARY_FILE_NAME);
            }

            // グロッサリーからアプリケーションのタイトルの取得 
            if (caption == null) {
                // Reads the caption from the first merged dictionary, the one added just above; if
                // the key is missing or its value is not a string, caption stays null and this
                // lookup runs again on the next call.
                caption = glossary.MergedDictionaries[0]["GL_COM_COMPANY_AND_APPNAME"] as String;
            }

            // メッセージの読み込み
            CDtMessageBoxHelper.LoadXml(MESSAGE_FILE_NAME, caption);

            CDtMessageBoxResultData result;
            LOGGER.LogComment(65535u, "ShowMessageBox:{0}:{1}", i_MessageID, i_ErrorID);
            // メッセージボックスを表示
            if (i_window != null) {
                result = CDtMessageBoxHelper.ShowMessageBox(i_window, false, i_MessageID, i_ErrorID);
            }
            else {
                result = CDtMessageBoxHelper.ShowMessageBox(false, i_MessageID, i_ErrorID);
            }

            return result;
        }


    }
}
