/*
 * Shared helpers for the integrated editor. MODULE_ID keys the logger and is the module part of
 * every error code built here. The error-code helpers take one of two paths: with an exception,
 * the analysis helper builds the code from the exception, module and source code error code;
 * without an exception, the failure is logged and the code is built from the result value. The
 * class also holds one static UI lock object and a shared command that can never run.
 */
using System;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 統合エディタの共通定義クラス
    /// </summary>
    internal static class CDtDefines
    {
        #region 内部フィールド

        /// <summary>モジュールID (メッセージID MG_ITE_xxxx とエラーコードの "ITE")</summary>
        internal const string MODULE_ID = "ITE";

        /// <summary>UI操作の排他用オブジェクト</summary>
        private static readonly object s_uiLockObject = new object();

        /// <summary>空のコマンド</summary>
        private static readonly ICommand s_dummyCommand = new CDtDummyCommand();

        #endregion

        #region 内部プロパティ

        /// <summary>
        /// ロガー
        /// </summary>
        internal static CIwLogger Logger
        {
            // The logger is requested from the log manager again on every get instead of being
            // cached in a field.
            get { return CIwLogManager.GetLogger(MODULE_ID); }
        }

        /// <summary>
        /// 空のコマンド (実行不可、実行しても何もしない)
        /// </summary>
        internal static ICommand DummyCommand
        {
            // The same instance is returned every time, so every item without its own command
            // shares one object.
            get { return s_dummyCommand; }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// UI操作の排他用オブジェクトを取得する
        /// </summary>
        /// <returns>排他用オブジェクト</returns>
        internal static object GetUILockObject()
        {
            // Always the same static object, so callers that lock on it are serialized across the
            // whole process.
            return s_uiLockObject;
        }

        /// <summary>
        /// 例外をエラーログに出力する
        /// </summary>
        /// <param name="i_exception">例外</param>
        internal static void LogErrorException(Exception i_exception)
        {
            Logger.LogErrorException(i_exception);
        }

        /// <summary>
        /// 例外とソースコードエラーコードから画面に表示するエラーコードを作る
        /// </summary>
        /// <param name="ex">例外</param>
        /// <param name="errorCode">ソースコードエラーコード</param>
        /// <returns>エラーコード</returns>
        internal static string GetCommonErrorCode(Exception ex, DtErrorCode errorCode)
        {
            // The enum value is cast to int so the analysis helper can combine it with MODULE_ID.
            return CDtErrorAnalysis.GetCommonErrorCode(ex, MODULE_ID, (int)errorCode);
        }

        /// <summary>
        /// 例外のない失敗の結果値から画面に表示するエラーコードを作る (結果値を復帰値とする)
        /// </summary>
        /// <param name="i_resultCode">失敗した処理の結果値</param>
        /// <param name="errorCode">ソースコードエラーコード</param>
        /// <returns>エラーコード</returns>
        internal static string GetCommonErrorCode(int i_resultCode, DtErrorCode errorCode)
        {
            // The source code error code only goes to the log. The displayed code comes from the
            // result value alone.
            Logger.LogError("ErrorCode = {0} : Result = {1}", errorCode, i_resultCode);
            return CDtCommonMessageBox.FormatErrorCode(MODULE_ID, i_resultCode);
        }

        #endregion

        #region 内部クラス

        /// <summary>
        /// コマンドが設定されていない項目に割り当てる空のコマンド
        /// </summary>
        private sealed class CDtDummyCommand : ICommand
        {
            /// <summary>実行可否の変更イベント (変更されることはない)</summary>
            public event EventHandler CanExecuteChanged
            {
                // Handlers are dropped rather than stored: CanExecute never changes, so no
                // listener is ever kept alive by this object.
                add { }
                remove { }
            }

            /// <summary>常に実行不可</summary>
            public bool CanExecute(object i_parameter)
            {
                // Because this returns false, controls bound to the command stay disabled.
                return false;
            }

            /// <summary>何もしない</summary>
            public void Execute(object i_parameter)
            {
            }
        }

        #endregion
    }
}
