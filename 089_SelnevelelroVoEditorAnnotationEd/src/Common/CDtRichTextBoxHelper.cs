/*
 * Static helpers for the annotation rich text box. They paste plain text from the annotation
 * clipboard format as paragraphs, enable the paste command, collect text from paragraph data,
 * detect wrapped lines, measure the width text needs and compare solid brushes. ExecutePaste reads
 * the clipboard string and hands it to insertPasteText, which splits it at newlines into
 * paragraphs and returns a pointer that ExecutePaste uses to place the caret or to bound the
 * remaining selection. CanExecutePaste tests the same format that ExecutePaste reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using System.Windows.Media.TextFormatting;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;


namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// CDtRichTextBoxのヘルパークラスです。
    /// </summary>
    internal static class CDtRichTextBoxHelper
    {
        #region メソッド

        /// <summary>
        /// Pasteコマンドを実行します。
        /// </summary>
        /// <param name="i_richTextBox">テキストボックス</param>
        /// <param name="i_clipboardData">クリップボードヘルパークラス</param>
        internal static void ExecutePaste(CDtRichTextBox i_richTextBox, CDtClipboardData i_clipboardData)
        {
            // Both arguments are required; a null throws ArgumentNullException before anything is
            // read.
            if (i_richTextBox == null)
            {
                throw new ArgumentNullException("i_richTextBox");
            }

            if (i_clipboardData == null)
            {
                throw new ArgumentNullException("i_clipboardData");
            }

            // Only a string in TextAnnotationFormat is pasted; null, a non-string value or an
            // empty string leaves the box untouched.
            string richTextPaste = i_clipboardData.GetHandlingData(DtHandlingDataFormats.TextAnnotationFormat) as string;
            if (!string.IsNullOrEmpty(richTextPaste))
            {
                // BeginChange and EndChange group all the edits below into one change block, so
                // the paste undoes as a single step.
                i_richTextBox.BeginChange();

                // With nothing selected the text goes in at the caret; otherwise it replaces the
                // selection.
                if (i_richTextBox.Selection.IsEmpty)
                {
                    TextPointer insertPosition = i_richTextBox.CaretPosition.GetInsertionPosition(i_richTextBox.CaretPosition.LogicalDirection);
                    // When the position is outside any paragraph, an empty insert is made and the
                    // pointer is re-resolved forward. The Run around it then takes the box's
                    // current underline and strikethrough states.
                    if (insertPosition.Paragraph == null)
                    {
                        insertPosition.InsertTextInRun(string.Empty);
                        insertPosition = insertPosition.GetInsertionPosition(i_richTextBox.CaretPosition.LogicalDirection);
                        insertPosition = insertPosition.GetPositionAtOffset(0, LogicalDirection.Forward);
                        Run insertRun = insertPosition.Parent as Run;

                        // A null state means the selection has mixed values, and then no
                        // decoration is added.
                        if (i_richTextBox.IsSelectionUnderline != null)
                        {
                            if ((bool)i_richTextBox.IsSelectionUnderline)
                            {
                                insertRun.TextDecorations.Add(TextDecorations.Underline);
                            }
                        }

                        if (i_richTextBox.IsSelectionStrikethrough != null)
                        {
                            if ((bool)i_richTextBox.IsSelectionStrikethrough)
                            {
                                insertRun.TextDecorations.Add(TextDecorations.Strikethrough);
                            }
                        }
                    }

                    TextPointer Position = insertPasteText(insertPosition, richTextPaste);
                    // The caret moves to the pointer returned from the insert.
                    i_richTextBox.CaretPosition = Position;
                }
                else
                {
                    // The text goes in at the selection start first. The selection is then reset
                    // to run from the returned pointer to the old end, and its text is set to
                    // empty (Remove(0) of any string is ""). This deletes what was originally
                    // selected while keeping the pasted text.
                    TextPointer Position = insertPasteText(i_richTextBox.Selection.Start, richTextPaste);

                    TextPointer selectionEnd = i_richTextBox.Selection.End;
                    i_richTextBox.Selection.Select(Position, selectionEnd);
                    i_richTextBox.Selection.Text = i_richTextBox.Selection.Text.Remove(0);
                }

                i_richTextBox.EndChange();
            }
        }

        /// <summary>
        /// 貼り付けコマンドの可否を制御します。
        /// </summary>
        /// <param name="io_e">コマンド実行可否のイベント引数</param>
        /// <param name="i_clipboardData">クリップボードヘルパークラス</param>
        internal static void CanExecutePaste(CanExecuteRoutedEventArgs io_e, CDtClipboardData i_clipboardData)
        {
            // Both arguments are required; a null throws ArgumentNullException.
            if (io_e == null)
            {
                throw new ArgumentNullException("io_e");
            }

            if (i_clipboardData == null)
            {
                throw new ArgumentNullException("i_clipboardData");
            }

            // Handled = true stops the CanExecute query from routing any further, so this answer
            // is final.
            io_e.CanExecute = i_clipboardData.ContainsHandleableData(DtHandlingDataFormats.TextAnnotationFormat);
            io_e.Handled = true;
        }

        /// <summary>
        /// ブロック単位のリストから全てのテキストを取得します
        /// </summary>
        /// <param name="i_paragraphDataList">ブロック単位のリスト</param>
        /// <returns>全てのテキスト</returns>
        internal static string GetAllText(IList<CDtRichTextParagraphData> i_paragraphDataList)
        {
            // Runs are joined with no separator, even between paragraphs: paragraphs ["ab"] and
            // ["c", "d"] give "abcd". An empty list gives "", and a null list throws when
            // enumerated.
            StringBuilder text = new StringBuilder();

            foreach (CDtRichTextParagraphData block in i_paragraphDataList)
            {
                foreach (CDtRichTextRunData run in block.RunList)
                {
                    text.Append(run.Text);
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// 折り返しを含んでいるかチェックします。
        /// </summary>
        /// <param name="i_richTextBox">テキストボックス</param>
        /// <returns>結果</returns>
        internal static bool HasWrapLine(CDtRichTextBox i_richTextBox)
        {
            bool retVal = false;

            // Each block is counted as one unwrapped line, so more visual lines than blocks means
            // some block wraps. Two paragraphs shown on three lines give true; equal counts give
            // false.
            int orgLineCount = i_richTextBox.Document.Blocks.Count;
            int currLineCount = i_richTextBox.GetLineVisualCount();
            if (orgLineCount < currLineCount)
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// 指定された最大幅で FlowDocument が占める最大幅を取得します。末尾の空白と文字のはみ出しも幅に含めます。
        /// </summary>
        /// <param name="i_flowDocument"><see cref="FlowDocument"/>.</param>
        /// <param name="i_maxWidth">フローコンテンツの最大幅。</param>
        /// <returns>サイズを求める <see cref="FlowDocument"/> の最大幅。</returns>
        internal static double GetMaxWidthIncludingTrailingWhitespace(FlowDocument i_flowDocument, double i_maxWidth)
        {
            if (i_flowDocument == null)
            {
                throw new ArgumentNullException("i_flowDocument");
            }

            // Blocks that are not paragraphs are skipped, and an empty document returns 0.
            double width = 0.0;

            foreach (Block block in i_flowDocument.Blocks)
            {
                Paragraph paragraph = block as Paragraph;
                if (paragraph != null)
                {
                    // Only Run inlines contribute text, and the loop below walks the same Runs in
                    // the same order, so its character indices match this string.
                    StringBuilder text = new StringBuilder();
                    foreach (Inline inline in paragraph.Inlines)
                    {
                        Run run = inline as Run;
                        if (run != null)
                        {
                            text.Append(run.Text);
                        }
                    }

                    // The paragraph's font settings act as defaults for the whole string; each
                    // Run's own settings are then applied over its range.
                    FormattedText formattedText = new FormattedText(
                        text.ToString(),
                        CultureInfo.CurrentCulture,
                        i_flowDocument.FlowDirection,
                        new Typeface(paragraph.FontFamily, paragraph.FontStyle, paragraph.FontWeight, paragraph.FontStretch),
                        paragraph.FontSize,
                        paragraph.Foreground);

                    // Setting MaxTextWidth makes the text wrap at the given width, so measurements
                    // reflect the text as laid out within it.
                    formattedText.MaxTextWidth = i_maxWidth;

                    // startIndex advances by each Run's length: run "ab" covers indices 0–1, and a
                    // following run "cde" covers 2–4.
                    int startIndex = 0;
                    foreach (Inline inline in paragraph.Inlines)
                    {
                        Run run = inline as Run;
                        if (run != null)
                        {
                            int length = run.Text.Length;

                            formattedText.SetFontFamily(run.FontFamily, startIndex, length);
                            formattedText.SetFontStyle(run.FontStyle, startIndex, length);
                            formattedText.SetFontWeight(run.FontWeight, startIndex, length);
                            formattedText.SetFontStretch(run.FontStretch, startIndex, length);
                            formattedText.SetFontSize(run.FontSize, startIndex, length);
                            formattedText.SetTextDecorations(run.TextDecorations, startIndex, length);

                            startIndex += length;
                        }
                    }

                    // MinWidth is the narrowest width the text can fit into. When even that
                    // exceeds the limit, the limit itself is returned and later paragraphs are not
                    // measured.
                    if (formattedText.MaxTextWidth < formattedText.MinWidth)
                    {
                        width = formattedText.MaxTextWidth;
                        break;
                    }
                    else
                    {
                        // Trailing spaces count toward the width, and a negative trailing overhang
                        // is added as a positive amount: 95.5 with an overhang of -1.5 gives 97.
                        double textWidth = formattedText.WidthIncludingTrailingWhitespace;

                        if (formattedText.OverhangTrailing < 0)
                        {
                            textWidth += Math.Abs(formattedText.OverhangTrailing);
                        }

                        // The result is the widest paragraph: widths 120 and 97 give 120.
                        width = Math.Max(width, textWidth);
                    }
                }
            }

            return width;
        }

        /// <summary>
        /// SolidColorBrushの色・透明度が等しいかを取得します。
        /// </summary>
        /// <param name="i_left">左辺</param>
        /// <param name="i_right">右辺</param>
        /// <returns>結果</returns>
        internal static bool EqualsSolidColorBrush(SolidColorBrush i_left, SolidColorBrush i_right)
        {
            // Two nulls count as equal, and exactly one null counts as unequal.
            bool retVal = false;

            if (i_left == null && i_right == null)
            {
                retVal = true;
            }
            else if (i_left != null && i_right != null)
            {
                // Color is compared exactly, including its alpha, while the brush Opacity only
                // needs to be within 0.001: 0.5 and 0.5004 match, but 0.5 and 0.502 do not.
                if (i_left.Color.Equals(i_right.Color) &&
                        (Math.Abs(i_left.Opacity - i_right.Opacity) < 0.001))
                {
                    retVal = true;
                }
            }

            return retVal;
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 貼り付けテキストを改行ごとに段落に分けて挿入します。
        /// </summary>
        /// <param name="i_insertPosition">挿入箇所</param>
        /// <param name="pasteText">貼り付けテキスト</param>
        /// <returns>挿入後の位置</returns>
        private static TextPointer insertPasteText(TextPointer i_insertPosition, string pasteText)
        {
            TextPointer Position = i_insertPosition;
            // Only the exact Environment.NewLine sequence splits the text, and empty pieces are
            // kept: on Windows "ab\r\n\r\ncd" gives ["ab", "", "cd"].
            string[] pasteTextList = pasteText.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            for (int i = 0; i < pasteTextList.Length; i++)
            {
                Position = Position.GetPositionAtOffset(0, LogicalDirection.Forward);

                // Empty pieces insert nothing but still get the paragraph break below, so blank
                // lines survive as empty paragraphs; the example above becomes three paragraphs.
                if (!string.IsNullOrEmpty(pasteTextList[i]))
                {
                    Position.InsertTextInRun(pasteTextList[i]);
                }

                // No break follows the last piece, so text with no newline stays in the current
                // paragraph.
                if (i < pasteTextList.Length - 1)
                {
                    // Work continues from the pointer InsertParagraphBreak returns, which is in
                    // the new paragraph.
                    Position = Position.InsertParagraphBreak();
                }
            }
            return Position;
        }
        #endregion
    }
}
