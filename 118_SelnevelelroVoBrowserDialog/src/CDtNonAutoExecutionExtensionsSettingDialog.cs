/*
 * Lets the user edit a comma-separated list of extensions that are excluded from automatic
 * execution. The constructor fills the text box from the first element of IndividualData. OK
 * checks every entry with validateExtensionWords and, only if all pass, copies the text into
 * NonAutoExecutionExtensions and closes with DialogResult true. Cancel closes with false and
 * leaves the property as it was.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 自動実行対象外拡張子設定ダイアログクラス
    /// </summary>
    public partial class CDtNonAutoExecutionExtensionsSettingDialog : CDtDialogBase
    {
        #region プロパティ

        /// <summary>
        /// 自動実行対象外拡張子を取得・設定する
        /// </summary>
        public string NonAutoExecutionExtensions
        {
            // Null until OK succeeds; afterwards it holds the text exactly as typed, with no
            // trimming or case change.
            get;
            set;
        }

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "複雑度は正常な解析結果だが、これ以上分割すると保守性が悪化する為。")]
        public CDtNonAutoExecutionExtensionsSettingDialog(CDtDialogData i_dialogData)
        {
            InitializeComponent();

            // 入力欄にフォーカスを設定
            m_nonAutoExecutionExtensions.Focus();

            #region 自動実行対象外拡張子設定ダイアログの初期化

            object[] individualData = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
            if (individualData != null)
            {
                // Only element 0 is read, so the array needs at least one item; a non-string item
                // sets the text to null.
                m_nonAutoExecutionExtensions.Text = individualData[0] as string;
            }
            #endregion
        }
        #endregion

        #region プライベートメソッド

        #region 各種ボタンclickイベントハンドラ

        /// <summary>
        /// OKボタンClickイベント
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The loop body runs once. A failed check clears isCloseDialog and shows the error,
            // and the dialog stays open with the user's text.
            bool isCloseDialog = true;

            // 入力された自動実行対象外拡張子を検証
            do
            {
                // 入力された拡張子が不正な時
                if (!validateExtensionWords(m_nonAutoExecutionExtensions.Text))
                {
                    isCloseDialog = false;

                    // 不正な拡張子が入力された場合のエラーメッセージ
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0031", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                }

                // ここ以外で処理を終了させる場合は、フラグを落とす
            } while (false);

            // ダイアログを閉じる
            if (isCloseDialog == true)
            {
                NonAutoExecutionExtensions = m_nonAutoExecutionExtensions.Text;
                // Setting DialogResult requires the window to have been shown with ShowDialog; WPF
                // throws otherwise.
                this.DialogResult = true;
                this.Close();
            }
        }

        /// <summary>
        /// Cancelボタンイベント
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// 自動実行対象外拡張子が「半角英数字(先頭のドット可)、コンマ区切り」かどうか検証する
        /// </summary>
        /// <param name="i_checkTarget">検証対象</param>
        /// <returns>対象外拡張子が「半角英数字(先頭のドット可)、コンマ区切り」ならtrue、そうでないならfalse</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "致命的な例外"
                                                         + "（OutOfMemoryException，StackOverflowException）は標準でハンドルされない。よって，"
                                                         + "例外危険を回避するためにここでrethrowしている。他はlog出力のみで邪魔になるため。")]
        private static bool validateExtensionWords(string i_checkTarget)
        {
            // Null or empty input counts as valid, and so do empty entries between commas.
            bool returnValue = true;

            try
            {
                if (!string.IsNullOrEmpty(i_checkTarget))
                {
                    foreach (string extensionWord in i_checkTarget.Split(new char[] { ',' }))
                    {
                        // Each entry is trimmed and upper-cased before matching. For example, "
                        // .txt, exe,,.a.b" gives .TXT and EXE, which pass, an empty entry, which
                        // is skipped, and .A.B, which fails because only one leading dot is
                        // allowed.
                        string targetChar = extensionWord.Trim().ToUpperInvariant();
                        if (!string.IsNullOrEmpty(targetChar))
                        {
                            // 基本は半角英数字チェック
                            string validPattern = @"^[0-9a-zA-Z]+$";

                            // 最初のドットは使ってOKにする
                            if (targetChar.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                            {
                                validPattern = @"^[.][0-9a-zA-Z]+$";
                            }

                            if (!Regex.Match(targetChar, validPattern).Success)   // 半角英数字以外が含まれているかどうかの判定
                            {
                                returnValue = false;
                                // The first bad entry ends the scan.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception counts as invalid input and is logged; only OutOfMemoryException
                // is rethrown.
                returnValue = false;

                CDtDefines.Logger.LogErrorException(exception);
                if (exception is OutOfMemoryException)
                {
                    throw;
                }
            }

            return returnValue;
        }

        #endregion
        #endregion
    }
}
