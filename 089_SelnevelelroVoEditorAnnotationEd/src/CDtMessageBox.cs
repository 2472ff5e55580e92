/*
 * Provides a static facade over CDtMessageBoxBase for the annotation editor. Each show method
 * forwards the owner, message ID and format arguments together with this component's message file
 * name and a caption. The caption is read once from the application resources when the type is
 * first initialized and is not reassigned in this class. The import/export variant uses a second
 * message file with the same caption. The formatting helpers and ShowWithString pass their
 * arguments straight through.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    #region using

    using System;
    using System.Windows;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Editor.Integrate.Common;
    using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
    using Selnevel.elroVo.Library.UI;

    #endregion

    /// <summary>
    /// CDtMessageBoxクラス
    /// </summary>
    public static class CDtMessageBox
    {
        #region 変数定義

         /// <summary>
        /// メッセージファイル名
        /// </summary>
        private static string s_MessageFileName = "ms_elrovo_annotation_editor.xml";

        /// <summary>
        /// キャプション情報を格納したブロパティ
        /// </summary>
        private static string s_Caption = Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;

        /// <summary>
        /// Import/Export用メッセージファイル名
        /// </summary>
        private static string s_ImportExportMessageFileName = "ms_elrovo_import_export_tool.xml";

        #endregion

        #region パブリックメソッド
        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">可変引数</param>
        /// <returns>メッセージダイアログの実行結果</returns>
        public static DtMessageResult ShowMessageBox(Window i_owner, string i_messageID, params string[] i_args)
        {
            // Owner is given as a WPF Window; the IntPtr overload below does the same for a native
            // window handle.
            return CDtMessageBoxBase.ShowMessageBoxBase(i_owner, i_messageID, s_MessageFileName, s_Caption, i_args);
        }

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">可変引数</param>
        /// <returns>メッセージダイアログの実行結果</returns>
        public static DtMessageResult ShowMessageBox(IntPtr i_owner, string i_messageID, params string[] i_args)
        {
            return CDtMessageBoxBase.ShowMessageBoxBase(i_owner, i_messageID, s_MessageFileName, s_Caption, i_args);
        }

        /// <summary>
        /// 本コンポーネントのエラーメッセージ専用のメッセージボックス
        /// </summary>
        /// <param name="i_messageID">メッセージＩＤ</param>
        /// <param name="i_args">可変引数</param>
        /// <returns>メッセージボックス表示戻値</returns>
        public static DtMessageResult ShowMessageBox(string i_messageID, params string[] i_args)
        {
            // Calls the fully qualified Integrate.Editor.Common base without an owner window,
            // which is what separates this overload from the two above.
            return Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtMessageBoxBase.ShowMessageBoxBase(i_messageID, s_MessageFileName, s_Caption, i_args);
        }
        
        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_resultData">表示パラメータ</param>
        /// <param name="s_Caption">メッセージボックスキャプション</param>
        /// <returns>メッセージボックスダイアログ実行値</returns>
        public static DtMessageResult ShowMessageBox(CDtResultData i_resultData,string s_Caption)
        {
            // The parameter s_Caption hides the static field of the same name, so the caller's
            // caption is used here, not the one read from application resources.
            return Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtMessageBoxBase.ShowMessageBoxBase(i_resultData, s_Caption);
        }

        /// <summary>
        /// メッセージボックスを表示する(Import/Export用)
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">可変引数</param>
        /// <returns>メッセージダイアログの実行結果</returns>
        public static DtMessageResult ShowImportExportMessageBox(Window i_owner, string i_messageID, params string[] i_args)
        {
            // Same caption as the other overloads; only the message file differs, so IDs are
            // looked up in the import/export message set.
            return CDtMessageBoxBase.ShowMessageBoxBase(i_owner, i_messageID, s_ImportExportMessageFileName, s_Caption, i_args);
        }

        /// <summary>
        /// 本コンポーネントの例外処理で発生したエラーをフォーマットする
        /// </summary>
        /// <param name="i_moduleID">モジュールＩＤ</param>
        /// <param name="i_returnCode">リターンコード(正の値)</param>
        /// <returns>フォーマットする</returns>
        public static string FormatErrorCode(string i_moduleID, int i_returnCode)
        {
            // Pure pass-through; the documented range for the return code is positive values.
            return CDtMessageBoxBase.FormatErrorCode(i_moduleID, i_returnCode);
        }

        /// <summary>
        /// 本コンポーネントの例外処理で発生したワーニングをフォーマットする
        /// </summary>
        /// <param name="i_moduleID">モジュールＩＤ</param>
        /// <param name="i_returnCode">リターンコード(正の値)</param>
        /// <returns>フォーマットする</returns>
        public static string FormatWarningCode(string i_moduleID, int i_returnCode)
        {
            return CDtMessageBoxBase.FormatWarningCode(i_moduleID, i_returnCode);
        }

        /// <summary>
        /// テキストを表示するメッセージボックス
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_type">メッセージボックスアイコン</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <returns>メッセージボックスの戻値</returns>
        public static DtMessageResult ShowWithString(DtResultErrorType i_type, Window i_owner, string i_message)
        {
            // The argument order (type, owner, message) differs from the other show methods, and
            // the text is shown as given, without a message file lookup.
            return CDtMessageBoxBase.ShowWithString(i_type, i_owner, i_message);
        }
        #endregion パブリックメソッド
    }
}
