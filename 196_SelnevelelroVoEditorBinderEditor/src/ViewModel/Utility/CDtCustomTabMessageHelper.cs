/*
 * Looks up a fixed table of tab-customisation messages by application code or by validation
 * result, then shows the first matching entry in a message box with a formatted error or warning
 * code appended as the last argument. Exceptions are shown under a shared message ID, with a
 * detail code taken from the exception, or module "BND" and return code 100 when the exception
 * does not supply one. Every public path ends in the string-based showMessage, which falls back to
 * the current thread's top window when no owner is given. The table is rebuilt on every lookup, so
 * no state is shared between calls.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.CommonUI.Controls;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

    /// <summary>
    /// タブカスタムのメッセージの表示を支援する機能を提供します。
    /// </summary>
    internal static class CDtCustomTabMessageHelper
    {
        #region メソッド

        /// <summary>
        /// 指定したアプリケーションコードのメッセージを表示します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_code">メッセージのアプリケーションコード</param>
        /// <param name="i_args">メッセージ表示に使用する引数</param>
        public static void ShowMessage(System.Windows.Window i_owner, CDtDefines.DtErrorCode i_code, params object[] i_args)
        {
            // The query is deferred, so Any and First each enumerate it and createMessageTable
            // runs once for the check and again for the fetch. When no entry has the code, the
            // method returns without showing anything.
            IEnumerable<CDtCustomTabMessageData> searchResults = from message in createMessageTable()
                                                                 where message.Code.Equals(i_code)
                                                                 select message;

            if (searchResults.Any())
            {
                // Only the first matching entry in table order is used; later entries with the
                // same code are ignored.
                var target = searchResults.First();

                showMessage(i_owner, target, i_args);
            }
        }

        /// <summary>
        /// 指定した値検証結果のメッセージを表示します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_validateError">値検証結果</param>
        /// <param name="i_args">メッセージ表示に使用する引数</param>
        public static void ShowMessage(System.Windows.Window i_owner, DtCustomTabValidateError i_validateError, params object[] i_args)
        {
            // Entries built with the bool constructor carry ValidateError None, so passing None
            // matches the first of them in table order, which is the MG_BND_0237 entry. A value
            // that no entry carries shows nothing.
            IEnumerable<CDtCustomTabMessageData> searchResults = from message in createMessageTable()
                                                                 where message.ValidateError.Equals(i_validateError)
                                                                 select message;

            if (searchResults.Any())
            {
                var target = searchResults.First();

                showMessage(i_owner, target, i_args);
            }
        }

        /// <summary>
        /// 例外エラーメッセージを表示します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_exception">発生した例外オブジェクト</param>
        public static void ShowMessage(System.Windows.Window i_owner, Exception i_exception)
        {
            // Plain exceptions go through the overload below, which supplies the fallback module
            // and return code.
            const string commonExceptionMessageId = "MG_BND_0076";

            ShowMessage(i_owner, commonExceptionMessageId, i_exception);
        }

        /// <summary>
        /// Iw関連例外エラーメッセージを表示します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="i_exception">発生した例外オブジェクト</param>
        public static void ShowMessage(System.Windows.Window i_owner, string i_messageId, Exception i_exception)
        {
            // These fallbacks apply when the exception is not a CIwException, including when it is
            // null, because the as cast then yields null.
            string moduleId = "BND";    // 未定義の場合
            int returnCode = 100;       // 未定義の場合

            CIwException iwException = i_exception as CIwException;
            if (iwException != null)
            {
                moduleId = iwException._ModuleId;
                returnCode = iwException._ReturnCode;
            }

            // The formatted code becomes the only message argument. For example, a plain
            // InvalidOperationException gives FormatErrorCode("BND", 100).
            string messageDetail = CDtMessageBox.FormatErrorCode(moduleId, returnCode);

            showMessage(i_owner, i_messageId, messageDetail);
        }
        #endregion


        #region プライベートメソッド

        /// <summary>
        /// <para>メッセージを表示します。</para>
        /// <para>データベースの値をコードでメッセージIDに変換して<see cref="CDtMessageBox"/>クラスを使用して表示します。</para>
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_data">メッセージデータ</param>
        /// <param name="i_args">メッセージ構築文字列</param>
        private static void showMessage(System.Windows.Window i_owner, CDtCustomTabMessageData i_data, params object[] i_args)
        {
            string errorTypeCode = string.Empty;

            const string moduleId = "BND";
            // The enum is cast to int, so the displayed code is the numeric value of the
            // DtErrorCode member.
            int code = (int)i_data.Code;

            // IsError picks error formatting over warning formatting. In the table only the
            // MG_BND_0237 entry is built as an error.
            if (i_data.IsError)
            {
                errorTypeCode = CDtMessageBox.FormatErrorCode(moduleId, code);
            }
            else
            {
                errorTypeCode = CDtMessageBox.FormatWarningCode(moduleId, code);
            }

            // Caller arguments are converted with ToString in order and the formatted code is
            // appended last, so the template's final placeholder receives the code. For arguments
            // "A" and 3 the array is "A", "3", code. A null argument throws NullReferenceException
            // here.
            List<string> list = new List<string>();
            foreach (var arg in i_args)
            {
                list.Add(arg.ToString());
            }

            list.Add(errorTypeCode);

            showMessage(i_owner, i_data.MessageId, list.ToArray());
        }

        /// <summary>
        /// メッセージを表示します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="i_args">メッセージ構築文字列</param>
        private static void showMessage(System.Windows.Window i_owner, string i_messageId, params string[] i_args)
        {
            // With no owner, the box is parented to the top window derived from the current
            // thread's window.
            if (i_owner == null)
            {
                // オーナーが指定されていない場合は、
                var currentThreadWindow = CDtUIUtility.GetCurrentThreadWindow();
                var topWindow = CDtCommonUIControlsUtility.GetTopWindowHandle(currentThreadWindow);
                CDtMessageBox.ShowMessageBox(topWindow, i_messageId, i_args);
            }
            else
            {
                CDtMessageBox.ShowMessageBox(i_owner, i_messageId, i_args);
            }
        }

        /// <summary>
        /// アプリケーションコードごとのメッセージ構築データテーブルを作成して返します。
        /// </summary>
        /// <returns>アプリケーションコードごとのメッセージ構築データテーブル</returns>
        private static IList<CDtCustomTabMessageData> createMessageTable()
        {
            // A new list is created on each call; the message ID comes first in each entry.
            // Entries given a DtCustomTabValidateError are always warnings because that
            // constructor forces IsError to false. MG_BND_0241 and MG_BND_0126 are warnings
            // through their explicit false.
            IList<CDtCustomTabMessageData> table = new List<CDtCustomTabMessageData>()
            {
                new CDtCustomTabMessageData("MG_BND_0237", CDtDefines.DtErrorCode.TabReplicateNameOverLengthError, true),
                new CDtCustomTabMessageData("MG_BND_0239", CDtDefines.DtErrorCode.InvalidTabShape, DtCustomTabValidateError.Error_InvalidTabShape),
                new CDtCustomTabMessageData("MG_BND_0240", CDtDefines.DtErrorCode.DuplicationTabName, DtCustomTabValidateError.Error_DuplicationTabName),
                new CDtCustomTabMessageData("MG_BND_0241", CDtDefines.DtErrorCode.InvalidTabWidthRange, false),
                new CDtCustomTabMessageData("MG_BND_0242", CDtDefines.DtErrorCode.TabNameEmptyWarning, DtCustomTabValidateError.Error_EmptyTabName),
                new CDtCustomTabMessageData("MG_BND_0126", CDtDefines.DtErrorCode.InvalidFontSizeError, false)
            };

            return table;
        }
        #endregion


        #region クラス定義

        /// <summary>
        /// タブカスタムのメッセージ表示時に使用する情報を保持します。
        /// </summary>
        private class CDtCustomTabMessageData
        {
            /// <summary>
            /// <see cref="CDtCustomTabMessageData"/>クラスの新しいインスタンスを既定値で初期化します。
            /// </summary>
            private CDtCustomTabMessageData()
            {
            }

            /// <summary>
            /// <see cref="CDtCustomTabMessageData"/>クラスの新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="i_messageId">メッセージID</param>
            /// <param name="i_code">アプリケーションコード</param>
            /// <param name="i_isError">エラーの場合true、警告の場合false</param>
            public CDtCustomTabMessageData(string i_messageId, CDtDefines.DtErrorCode i_code, bool i_isError = false)
            {
                // ValidateError starts as None, so entries built only through this constructor can
                // be found by the validate-error lookup only when None itself is passed.
                this.MessageId = i_messageId;
                this.Code = i_code;
                this.ValidateError = DtCustomTabValidateError.None;
                this.IsError = i_isError;
            }

            /// <summary>
            /// <see cref="CDtCustomTabMessageData"/>クラスの新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="i_messageId">メッセージID</param>
            /// <param name="i_code">アプリケーションコード</param>
            /// <param name="i_error">値検証結果</param>
            public CDtCustomTabMessageData(string i_messageId, CDtDefines.DtErrorCode i_code, DtCustomTabValidateError i_error)
                : this(i_messageId, i_code, false)
            {
                // The chained constructor has already set MessageId and Code; this one replaces
                // ValidateError and keeps IsError false.
                this.ValidateError = i_error;
                this.IsError = false;
            }

            /// <summary>
            /// オブジェクトのデバッグ情報を表す文字列を返します。
            /// </summary>
            /// <returns>オブジェクトのデバッグ情報を表す文字列</returns>
            public override string ToString()
            {
                // This is the debug text, with enum members printed by name.
                var stringBuilder = new System.Text.StringBuilder();
                stringBuilder.Append("Base: ").Append(base.ToString());
                stringBuilder.Append(", MessageId: ").Append(this.MessageId);
                stringBuilder.Append(", Code: ").Append(this.Code);
                stringBuilder.Append(", ValidateError: ").Append(this.ValidateError);
                stringBuilder.Append(", IsError: ").Append(this.IsError);

                return stringBuilder.ToString();
            }

            /// <summary>
            /// メッセージIDを取得します。
            /// </summary>
            public string MessageId { get; private set; }

            /// <summary>
            /// アプリケーションコードを取得します。
            /// </summary>
            public CDtDefines.DtErrorCode Code { get; private set; }

            /// <summary>
            /// 値検証結果を取得します。
            /// </summary>
            public DtCustomTabValidateError ValidateError { get; private set; }

            /// <summary>
            /// エラーの可否を取得します。
            /// </summary>
            public bool IsError { get; private set; }
        }
        #endregion
    }
}
