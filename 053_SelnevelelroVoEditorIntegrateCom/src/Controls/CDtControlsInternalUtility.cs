/*
 * Converts colors between Win32 integers, System.Drawing and WPF colors, rounds and formats font
 * sizes, and checks font-size text typed or pasted into a font combo box's inner text box. For
 * typed input, the preview text is built from the text box's selection and the new characters,
 * then validated by the regular-expression check. For a paste, the clipboard string is read (with
 * one retry), validated, and spliced in by SetTextBoxNewText. SetSelectedIndex selects an item by
 * matching it against the same formatted font-size text. The class holds no fields, so calls need
 * no set order.
 */
namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls {
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Runtime.InteropServices;
    using System.Globalization;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Input;
    using System.Threading;
    using System.Windows.Controls.Primitives;
    using PDFModel = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal static class CDtControlsInternalUtility {

        /// <summary>
        /// FromWin32 reads the integer as a Win32 color value with red in the low byte, so alpha
        /// always comes back as 255; for example 0x0000FF gives opaque red.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        [SuppressMessage("Microsoft.Interoperability", "CA1415:ReviewUnusedParametersForCOMStyleParameterRanges")]
        internal static System.Windows.Media.Color ToMediaColorFromWin32(int i_intColor) {
            var drawingColor = System.Drawing.ColorTranslator.FromWin32(i_intColor);
            return ToMediaColorFromDrawingColor(drawingColor);
        }

        /// <summary>
        /// ToWin32 keeps only red, green and blue, so a semi-transparent color loses its alpha on
        /// the way out and returns opaque from ToMediaColorFromWin32.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider")]
        [SuppressMessage("Microsoft.Interoperability", "CA1415:ReviewUnusedParametersForCOMStyleParameterRanges")]
        internal static int ToWin32FromMediaColor(System.Windows.Media.Color i_mediaColor) {
            var drawingColor = ToDrawingColorFromMediaColor(i_mediaColor);
            return System.Drawing.ColorTranslator.ToWin32(drawingColor);
        }

        internal static System.Drawing.Color ToDrawingColorFromMediaColor(System.Windows.Media.Color i_mediaColor) {
            // Copies the four channels one by one, so alpha is kept.
            return System.Drawing.Color.FromArgb(i_mediaColor.A, i_mediaColor.R, i_mediaColor.G, i_mediaColor.B);
        }

        internal static System.Windows.Media.Color ToMediaColorFromDrawingColor(System.Drawing.Color i_drawingColor) {
            return System.Windows.Media.Color.FromArgb(i_drawingColor.A, i_drawingColor.R, i_drawingColor.G, i_drawingColor.B);
        }

        /// <summary>
        /// Truncates toward zero at the given decimal place: Floor for positives and Ceiling for
        /// the rest. With 1 place, 12.345 becomes 123.45, then 123, then 12.3, and -12.345 becomes
        /// -12.3. A negative place count works in whole tens: with -1, 125 becomes 120.
        /// </summary>
        internal static double ToRoundDown(double i_dValue, int i_decimalPlace) {
            var round= Math.Pow(10.0d, (double)i_decimalPlace);
            double value;
            if (i_dValue > 0.0d) {
                value=Math.Floor(i_dValue*round);
            } else {
                value=Math.Ceiling(i_dValue*round);
            }
            return value/round;
        }

        /// <summary>
        /// A null predicate means every value is formatted. A rejected value gives an empty string,
        /// not an exception. Current culture is used so the decimal separator matches the one
        /// IsValidFontSizeText accepts.
        /// </summary>
        internal static string ConvertToFormattedText(double i_value, string i_textFormat, Func<double, bool> i_isDisplayableValueFunc) {
            var formattedText = string.Empty;
            var isDisplayableValue = true;
            if (i_isDisplayableValueFunc != null) {
                isDisplayableValue = i_isDisplayableValueFunc.Invoke(i_value);
            }

            if (isDisplayableValue) {
                formattedText = i_value.ToString(i_textFormat, CultureInfo.CurrentCulture);
            }

            return formattedText;
        }

        internal static string ConvertToFormattedFontSizeText(double i_value) {
            return ConvertToFormattedText(i_value, CDtControlsDefine.FONT_SIZE_STRING_FORMAT, IsDisplayableFontSize);
        }

        /// <summary>
        /// NaN fails the &lt;= 0 test because comparisons with NaN are false, so it needs its own
        /// check. Negative infinity is already caught as &lt;= 0, leaving only positive infinity
        /// for the last branch.
        /// </summary>
        internal static bool IsDisplayableFontSize(double i_value) {
            var isDisplayableFontSize = true;
            if (i_value <= 0.0d) {
                isDisplayableFontSize = false;
            } else if (Double.IsNaN(i_value)) {
                isDisplayableFontSize = false;
            } else if (Double.IsInfinity(i_value)) {
                isDisplayableFontSize = false;
            }

            return isDisplayableFontSize;
        }

        internal static bool IsValidFontSizeText(string i_text) {
            var isValidText = true;
            // Empty or null text counts as valid so the user can clear the box.
            if (string.IsNullOrEmpty(i_text)) {
                return true;
            }

            var sbMatchePattern = new StringBuilder("");

            sbMatchePattern.Append(@"(^[0-9]+$)");
            sbMatchePattern.Append(@"|");

            // 小数点で利用される符号は、ユーザが設定した表示形式によって異なるため、
            // (CultureInfo.GetCultureInfo("ja-jp").NumberFormat.NumberDecimalSeparator)..のようには
            // 正規表現文字列としない。
            var numberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            var decimalPlace = 1; // 「10.0」まで入力
            // Two alternatives: digits only, or optional digits, at most one separator and at most
            // decimalPlace digits. With "." as separator, "12", "12.5", ".5" and "12." pass, while
            // "12.55", "-1" and "1.2.3" fail. The separator is escaped because "." is a regex
            // metacharacter. Only ASCII 0-9 digits match.
            sbMatchePattern.Append(@"(^[0-9]*" + Regex.Escape(numberDecimalSeparator) + @"{0,1}[0-9]{0," + decimalPlace + @"})$");

            var matchePattern = sbMatchePattern.ToString();
            isValidText = Regex.IsMatch(i_text, matchePattern);

            return isValidText;
        }

        /// <summary>
        /// Ordinary == treats NaN as unequal to itself, so two NaNs are special-cased as equal. Any
        /// other pair uses ==, so 0.0 and -0.0 are equal.
        /// </summary>
        internal static bool EqualsValue(double i_value1, double i_value2) {
            bool isEquals;
            if (Double.IsNaN(i_value1)) {
                isEquals = Double.IsNaN(i_value2);
            } else if (Double.IsNaN(i_value2)) {
                isEquals = false;
            } else {
                isEquals = (i_value1 == i_value2);
            }

            return isEquals;
        }

        /// <summary>
        /// Returns an empty collection, not null, when the system typefaces cannot be read. The
        /// entry and exit logging sit in try/finally so the end entry is written even when an
        /// exception escapes.
        /// </summary>
        internal static ObservableCollection<string> LoadFontNameCollectionData(PDFModel.DtFontDirections i_direction) {

            ObservableCollection<string> fontFamilyNames = null;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                fontFamilyNames = new ObservableCollection<string>();

                // ※用語解説)
                //  「Win32フォント名」は、Win32（Windowsフォント名）の「LOGFONTW」構造体「lfFaceName」で扱うフォント名。

                // Win32フォント名⇔WPFフォント名（WPFフォントファミリ）対応表作成
                PDFModel.CDtTextPropertySettings.CreateFontMatchingTable();

                // 「システムフォント」が存在しない場合、ArgumentNullException例外が起こるため、
                // ここで「システムフォント」数をチェックしておく。
                var isExistsSystemFont = true;
                try {
                    // The Count string is discarded; only evaluating Count matters. Any exception
                    // type, not only ArgumentNullException, leads to an empty list.
                    Fonts.SystemTypefaces.Count.ToString(CultureInfo.InvariantCulture);
                } catch (Exception) {
                    /*  引数のどれかが NULL 参照。(ArgumentNull例外)
                     *  実行しているアプリケーションが ClickOnce でデプロイされているのでは
                     *  ない場合、アプリケーション リソース ファイルにはパックされたフォントが
                     *  含まれません。
                     */
                    isExistsSystemFont = false;
                }

                if (isExistsSystemFont) {
                    // Win32フォント名⇔WPFフォント名（WPFフォントファミリ）対応表から
                    // フォント名を取得し、コレクションオブジェクトへ保持する
                    var win32FontNamesByDirection = PDFModel.CDtTextPropertySettings.GetMatchedWin32FontNames(i_direction);
                    // Names are copied in the order the lookup returns them, with no filtering or
                    // de-duplication.
                    foreach (var win32FontName in win32FontNamesByDirection) {
                        fontFamilyNames.Add(win32FontName);
                    }
                }

                return fontFamilyNames;
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The whole resulting text is checked, not just the typed characters. For example, "12.5"
        /// with the caret at the end plus "3" gives "12.53", which is rejected. Setting Handled
        /// keeps the character out of the text box.
        /// </summary>
        internal static void FontComboBoxInnerTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e) {
            var previewText = CreatePreviewTextOnPreviewTextInput(e);

            // 入力値がフォントサイズとして不正であるかを判定する。
            var isValidText = IsValidFontSizeText(previewText);
            if (!isValidText) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The default paste is always cancelled and marked handled, so pasted text only enters
        /// through SetTextBoxNewText. Invalid or blank text, or a sender that is not a TextBox, is
        /// silently dropped.
        /// </summary>
        internal static void OnFontComboBoxInnerTextBoxPasting(object sender, DataObjectPastingEventArgs e) {
            var isValidText = false;
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "sender: {0}, e: {1}", sender, e);

                var textBox = sender as TextBox;
                var dataText = "";
                try {
                    // クリップボードから貼り付けられるデータを取得する
                    dataText = (e.DataObject.GetData(typeof(string)) as string);
                } catch (ExternalException ex) {
                    // 基本的に、無視して続行。
                    // ※MSDN情報：GetData(Type) メソッドでは、指定した型のデータが取得できない場合、NULL が返されます。
                    //  例外をスローするのは、クリップボードの内容を取得中にアクセスが拒否された場合だけです。
                    CDtDefines.Logger.LogErrorException(ex);

                    // Gives up the rest of the time slice before a single retry of the clipboard
                    // read.
                    Thread.Sleep(0);
                    try {
                        // Sleepメソッド試行後も、失敗した場合は、通常の動作で処理を継続する。
                        // クリップボードから貼り付けられるデータを取得する
                        dataText = (e.DataObject.GetData(typeof(string)) as string);
                    } catch (ExternalException reEx) {
                        // 基本的に、無視して続行。
                        CDtDefines.Logger.LogErrorException(reEx);
                    }
                }

                // クリップボードから貼り付けられる文字列は、フォントサイズとして適切であるか
                isValidText = IsValidFontSizeText(dataText);
                // The whitespace test is needed because empty or null text passes
                // IsValidFontSizeText. GetData can also return null when no string is present.
                if ((textBox != null) && isValidText && !string.IsNullOrWhiteSpace(dataText)) {
                    SetTextBoxNewText(textBox, dataText);
                }

                e.CancelCommand();
                e.Handled = true;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isValidText: {0}", isValidText);
            }
        }

        /// <summary>
        /// OriginalSource must be a TextBox; the cast result is dereferenced without a check. For
        /// example, Text "123" with selection start 1, length 1 and input "5" gives "153".
        /// </summary>
        internal static string CreatePreviewTextOnPreviewTextInput(TextCompositionEventArgs e) {
            // TextBoxを取得する
            var textBox = e.OriginalSource as TextBox;
            // 文字列の取得開始位置を取得する
            var selectionStart = textBox.SelectionStart;
            // 文字列の取得文字数を取得する
            var selectionLength = textBox.SelectionLength;
            // 取得範囲の文字列を、入力文字に置き換える
            return textBox.Text.Remove(selectionStart, selectionLength).Insert(selectionStart, e.Text);
        }

        /// <summary>
        /// Deletes the current selection, then inserts the new text at the selection start and puts
        /// the caret after it. For example, "10.5" with start 0, length 2 and new text "8" leaves
        /// ".5", then "8.5", with the caret at 1. The combined text is assigned directly and is not
        /// validated again here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        internal static void SetTextBoxNewText(TextBox io_textBox, string i_newText) {
            if (io_textBox == null) {
                throw new ArgumentNullException("io_textBox");
            }

            // 文字列の取得開始位置を取得する
            var selectionStart = io_textBox.SelectionStart;
            // 文字列の取得文字数を取得する
            var selectionLength = io_textBox.SelectionLength;
            // カーソルの位置情報を保持する
            var caretIndex = selectionStart;

            var character = io_textBox.Text.Substring(0, selectionStart);
            character += io_textBox.Text.Substring(selectionStart + selectionLength);

            // 対象の文字列の前方部分と新しい文字列と挿入文字列の後方部分を結合して、TextBoxに反映する。
            var textBeforText = character.Substring(0, caretIndex);
            textBeforText = textBeforText + i_newText;
            textBeforText = textBeforText + character.Substring(caretIndex);
            io_textBox.Text = textBeforText;

            // TextBoxにカーソルを移動させる
            io_textBox.CaretIndex = caretIndex + i_newText.Length;
        }

        /// <summary>
        /// With no items, the current index is returned unchanged. Otherwise the size is formatted
        /// and matched against Items by Equals, so only an item equal to that exact string is
        /// found. The caller supplies how the property is written, and SelectedIndex is read back
        /// afterwards to return whatever the selector ended up with.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        internal static int SetSelectedIndex(double i_selectedFontSize, Selector i_selector, Action<DependencyProperty, object> i_setCurrentValueInternal) {
            if (i_selector == null) {
                throw new ArgumentNullException("i_selector");
            }
            if (i_setCurrentValueInternal == null) {
                throw new ArgumentNullException("i_setCurrentValueInternal");
            }

            var selectedIndex = i_selector.SelectedIndex;
            if (i_selector.HasItems) {
                var selectedFontSizeText = ConvertToFormattedFontSizeText(i_selectedFontSize);
                var index = i_selector.Items.IndexOf(selectedFontSizeText);
                // IndexOf gives -1 when nothing matches, for instance an undisplayable size
                // formatted as "", and writing -1 clears the selection.
                i_setCurrentValueInternal(Selector.SelectedIndexProperty, index);
                selectedIndex = i_selector.SelectedIndex;
            }

            return selectedIndex;
        }
    }
}
