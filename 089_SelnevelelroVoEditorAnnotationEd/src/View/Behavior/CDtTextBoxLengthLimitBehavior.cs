/*
 * Limits a TextBox to three lines of at most fifty characters each, checking input from several
 * directions. When input is confirmed, TextChanged splits the text at Environment.NewLine. If
 * either limit is exceeded, it cuts every line into fifty-character pieces, keeps the first three
 * pieces, and writes the result back to the control and its bound source. Key presses, composition
 * events and pastes are checked in advance by isAllowEdit, which finds the line holding the caret
 * and reports whether it still has room. The fields carry state between events: m_confirmInput
 * suspends the rewrap, m_beforeString and m_beforeCaretIndex hold what to restore, and
 * m_textFormated requests a caret move on the next KeyUp.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior.TextBoxLengthLimitBehaviorExtensions;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior
{
    /// <summary>
    /// 入力文字数制限を行うビヘイビアクラス
    /// </summary>
    /// <remarks>
    /// ビヘイビアクラスはデータテンプレートでいう全部入り（データテンプレートは使用しない）を実現している。
    /// </remarks>
    public class CDtTextBoxLengthLimitBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// 最大行数
        /// </summary>
        private const int MAX_LINE = 3;

        /// <summary>
        /// 一行あたりの最大文字数
        /// </summary>
        private const int MAX_LENGTH = 50;

        /// <summary>
        /// リターンコード（CR,LF）の文字数
        /// </summary>
        private const int RETURN_CODE_LENGTH = 2;

        /// <summary>
        /// 変換確定用フラグ（true:変換確定）
        /// </summary>
        private bool m_confirmInput = true;

        /// <summary>
        /// 変換確定前の文字列
        /// </summary>
        private string m_beforeString = string.Empty;

        /// <summary>
        /// 変換確定前のカーソル位置
        /// </summary>
        private int m_beforeCaretIndex;

        /// <summary>
        /// テキストタイピング中の位置を特定するフラグ
        /// </summary>
        private bool m_textFormated;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTextBoxLengthLimitBehavior()
        {
        }

        /// <summary>
        /// ビヘイビアをオブジェクトに付与したときに呼び出される
        /// </summary>
        /// <remarks>
        /// ビヘイビアが付与されため、ビヘイビアのプロパティからビヘイビアを付与する対象のオブジェクトへのイベント登録を行う
        /// </remarks>
        protected override void OnAttached()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                base.OnAttached();

                // Seven subscriptions in all, and OnDetaching removes each of them with the same
                // handler methods.
                this.AssociatedObject.TextChanged += this.TextBox_TextChanged;
                this.AssociatedObject.PreviewKeyDown += this.TextBox_PreviewKeyDown;
                this.AssociatedObject.KeyUp += this.TextBox_KeyUp;
                TextCompositionManager.AddPreviewTextInputHandler(this.AssociatedObject, this.OnPreviewTextInput);
                TextCompositionManager.AddPreviewTextInputStartHandler(this.AssociatedObject, this.OnPreviewTextInputStart);
                TextCompositionManager.AddPreviewTextInputUpdateHandler(this.AssociatedObject, this.OnPreviewTextInputUpdate);
                DataObject.AddPastingHandler(this.AssociatedObject, this.OnPaste);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// オブジェクトからビヘイビアを外したときに呼び出される
        /// </summary>
        /// <remarks>
        /// ビヘイビアのプロパティからビヘイビアを付与する対象のオブジェクトへのイベント解除を行う
        /// </remarks>
        protected override void OnDetaching()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                base.OnDetaching();

                this.AssociatedObject.TextChanged -= this.TextBox_TextChanged;
                this.AssociatedObject.PreviewKeyDown -= this.TextBox_PreviewKeyDown;
                this.AssociatedObject.KeyUp -= this.TextBox_KeyUp;
                TextCompositionManager.RemovePreviewTextInputHandler(this.AssociatedObject, this.OnPreviewTextInput);
                TextCompositionManager.RemovePreviewTextInputStartHandler(this.AssociatedObject, this.OnPreviewTextInputStart);
                TextCompositionManager.RemovePreviewTextInputUpdateHandler(this.AssociatedObject, this.OnPreviewTextInputUpdate);
                DataObject.RemovePastingHandler(this.AssociatedObject, this.OnPaste);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// テキストが変更されたときに呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void TextBox_TextChanged(object i_sender, TextChangedEventArgs i_args)
        {
            // m_confirmInput is false between a composition start and its final input. It is also
            // false after a Space key that isAllowEdit rejected, until the next text input or an
            // empty composition update sets it back. During that time the text is not cut.
            if (this.m_confirmInput)
            {
                TextBox sender = i_sender as TextBox;
                string text = sender.Text;

                // The caret index, and whether the caret sat at the end, are captured before Text
                // is reassigned below so the caret can be placed afterwards.
                bool isEnd = sender.CaretIndex == sender.Text.Length;
                int caretIndex = sender.CaretIndex;

                // StringSplitOptions.None keeps empty lines. For example, "a", NewLine, NewLine,
                // "b" counts as three lines.
                string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                bool textReset = false;

                //現在の文字列から非適合文字数か行の判定
                if (lines.Length > MAX_LINE)
                {
                    // More than three lines forces a rewrap. Otherwise each line is compared with
                    // the fifty-character limit.
                    textReset = true;
                }
                else
                {
                    foreach (string line in lines)
                    {
                        if (line.Length > MAX_LENGTH)
                        {
                            textReset = true;
                            break;
                        }
                    }
                }

                if (textReset)
                {
                    List<string> fixLines = new List<string>();
                    foreach(string line in lines)
                    {
                        // Each line is cut into fifty-character pieces, and each piece then counts
                        // as a line of its own. For example, a 120-character line becomes pieces
                        // of 50, 50 and 20.
                        fixLines.AddRange(line.SubstringAtCount(MAX_LENGTH));
                    }
                    text = string.Empty;
                    // Only the first three pieces are joined back with NewLine, and the rest are
                    // dropped. For example, lines of 120 and 10 characters give pieces of 50, 50,
                    // 20 and 10, and the result keeps 50, 50 and 20.
                    for (int i = 0 ; i < fixLines.Count;i++)
                    {
                        if (i == MAX_LINE)
                        {
                            break;
                        }
                        if (i != 0)
                        {
                            text += Environment.NewLine;
                        }
                        text += fixLines[i].ToString();
                    }
                    // Assigning Text raises TextChanged again inside this handler. The new text
                    // has at most three lines of at most fifty characters, so that nested call
                    // does not rewrap.
                    sender.Text = text;

                    // 初回のCaret位置を決定する
                    if (isEnd)
                    {
                        // With the caret at the end, it goes to the new end, and m_textFormated
                        // asks TextBox_KeyUp to move it to the end once more when the key is
                        // released.
                        sender.CaretIndex = sender.Text.Length;
                        this.m_textFormated = true;
                    }
                    else
                    {
                        // Otherwise the numeric index from before the rewrap is put back as it
                        // was.
                        sender.CaretIndex = caretIndex;
                    }

                    // Sourceの値も更新して画面の表示と同期する
                    sender.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
            }
        }

        /// <summary>
        /// テキストの入力待ち（TextInputダウン）のときに呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void TextBox_PreviewKeyDown(object i_sender, KeyEventArgs i_args)
        {
            TextBox sender = i_sender as TextBox;
            string text = sender.Text;

            // 改行による行増加を抑制
            string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            // Once three or more lines exist, Return is swallowed in the preview phase so no
            // further line can be started. With fewer lines, Return passes.
            if (lines.Length >= MAX_LINE && i_args.Key == Key.Return)
            {
                // MultiLineで最大行数分データがあり、改行が押されたとき不正文字入力として表示を止める
                i_args.Handled = true;
            }
            // The flag is cleared before the check. If the caret's line has no room, the key is
            // swallowed and the flag stays false, which also suspends the TextChanged rewrap. If
            // there is room, the flag is restored.
            if (i_args.Key == Key.Space)
            {
                this.m_confirmInput = false;
                // Passing false requires the caret's line to be shorter than fifty characters,
                // that is, to have room for at least one more.
                if (!isAllowEdit(text, sender.CaretIndex, false))
                {
                    i_args.Handled = true;
                    return;
                }
                this.m_confirmInput = true;
            }
        }

        /// <summary>
        /// テキストの入力終了（TextInputアップ）のときに呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void TextBox_KeyUp(object i_sender, KeyEventArgs i_args)
        {
            //初回の文字入力時はCaret位置を最終位置にする
            if (this.m_confirmInput && this.m_textFormated)
            {
                TextBox sender = i_sender as TextBox;
                if (sender != null)
                {
                    // Moves the caret to the end once after a rewrap that began with the caret at
                    // the end, then clears the request.
                    sender.CaretIndex = sender.Text.Length;
                    this.m_textFormated = false;
                }
            }
        }

        /// <summary>
        /// TextComposition入力時に呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void OnPreviewTextInput(object i_sender, TextCompositionEventArgs i_args)
        {
            // Re-enables the TextChanged rewrap, then rechecks the caret's line with the lenient
            // limit.
            this.m_confirmInput = true;

            //予測確認
            TextBox sender = i_sender as TextBox;
            if (!isAllowEdit(sender.Text, sender.CaretIndex, true))
            {
                // When even the lenient limit fails, the text and caret saved at the last
                // composition start are restored. The input event itself is not marked handled.
                sender.Text = this.m_beforeString;
                sender.CaretIndex = this.m_beforeCaretIndex;
            }
        }

        /// <summary>
        /// TextCompositionの前段用イベント（テキスト入力前）に呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void OnPreviewTextInputStart(object i_sender, TextCompositionEventArgs i_args)
        {
            // Suspends the rewrap and saves the text and caret for OnPreviewTextInput. The start
            // is swallowed when the caret's line already has fifty characters.
            this.m_confirmInput = false;
            TextBox sender = i_sender as TextBox;
            string text = sender.Text;

            //編集前データを記憶
            this.m_beforeString = text;
            this.m_beforeCaretIndex = sender.CaretIndex;

            //予測確認
            if (!isAllowEdit(text, sender.CaretIndex, false))
            {
                // 入力不可とするため終了とする
                i_args.Handled = true;
            }
        }

        /// <summary>
        /// 編集が可能か否かの判定
        /// </summary>
        /// <param name="i_text">判定文字列</param>
        /// <param name="i_caretIndex">文字位置</param>
        /// <param name="i_isAllowMaxLength">最大行×最大文字数まで編集可か否か</param>
        /// <returns>編集可否（True:可、False:不可）</returns>
        private static bool isAllowEdit(string i_text, int i_caretIndex, bool i_isAllowMaxLength)
        {
            bool isEditableText = false;
            string[] lines = i_text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            // 行数はリターンで制限されるので、そもそも行数がオーバーしてなければOK
            if (lines.Length < MAX_LINE)
            {
                // With fewer than three lines any edit is allowed. The Return check and the
                // TextChanged rewrap cover the rest.
                isEditableText = true;
            }
            else
            {
                // Start offset of the current line within the whole text. It advances by the
                // line's length plus two characters for each line break.
                int offsetIndex = 0;
                // For example, with the caret on a line of exactly 50 characters, the check fails
                // when the flag is false (50 < 50 is false) and passes when it is true (50 < 51).
                int maxLength = i_isAllowMaxLength ? MAX_LENGTH + 1 : MAX_LENGTH;
                // A caret at a line's end matches that line. For example, index 5 on "abcde"
                // starting at offset 0 matches it. The first matching line decides the result and
                // ends the loop.
                foreach (string oneLine in lines)
                {
                    // 入力位置がどの行に存在するかの判定
                    if (offsetIndex <= i_caretIndex && offsetIndex + oneLine.Length >= i_caretIndex)
                    {
                        if (oneLine.Length < maxLength)
                        {
                            isEditableText = true;
                        }
                        break;
                    }
                    //改行分を加算
                    offsetIndex += oneLine.Length + RETURN_CODE_LENGTH;
                }
            }
            // If no line contains the caret index, the result remains false.
            return isEditableText;
        }

        /// <summary>
        /// テキストの変換中（入力途中）に呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void OnPreviewTextInputUpdate(object i_sender, TextCompositionEventArgs i_args)
        {
            //変換候補の途中に要求された場合は変換を解除する
            if (i_args.TextComposition.CompositionText.Length == 0)
            {
                // An update whose composition text is empty re-enables the TextChanged rewrap
                // before any final input arrives.
                this.m_confirmInput = true;
            }
        }

        /// <summary>
        /// Pasteが要求されたときに呼び出される
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクト</param>
        /// <param name="i_args">イベントパラメータ</param>
        private void OnPaste(object i_sender, DataObjectPastingEventArgs i_args)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName());
            // Only pastes that offer text are checked, and all others pass unchanged. The string
            // is read as UnicodeText, so a null or empty result also lets the paste through.
            if (i_args.DataObject.GetDataPresent(DataFormats.Text))
            {
                TextBox sender = i_sender as TextBox;
                string beforeString = sender.Text;
                string inputString = i_args.DataObject.GetData(DataFormats.UnicodeText) as string;

                if (!string.IsNullOrEmpty(inputString))
                {
                    
                    beforeString = beforeString.Insert(sender.CaretIndex, inputString);
                    if (!isAllowEdit(beforeString, sender.CaretIndex, true))
                    {
                        // Cancels the whole paste, so none of the clipboard text is inserted.
                        i_args.CancelCommand();
                    }
                }
            }
        }
    }
}
