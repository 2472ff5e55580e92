using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.CommonUI.Controls
{
    /// <summary>
    /// 共通UIコントロール内部で使用する数値入力ボックス用のユーティリティクラス
    /// </summary>
    internal static class CDtCommonUIControlsInternalUtility
    {
        #region プロパティ
        /// <summary>
        /// 数値の小数点文字（現在のカルチャの小数点）
        /// </summary>
        internal static string NUMBER_DECIMAL_SEPARATOR
        {
            get { return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 小数点以下の桁数から数値の表示書式を作成します（例：2 の場合 "F2"）。
        /// </summary>
        /// <param name="i_numberDecimalDigits">小数点以下の桁数</param>
        /// <returns>double.ToString に渡す書式</returns>
        internal static string CreateTextFormat(int i_numberDecimalDigits)
        {
            return "F" + i_numberDecimalDigits.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// テキスト入力が確定した場合のテキストボックスの文字列を作成します（選択範囲を入力文字で置き換えた文字列）。
        /// </summary>
        /// <param name="e">テキスト入力イベントデータ（発生元はテキストボックス）</param>
        /// <returns>入力後の文字列</returns>
        internal static string CreatePreviewTextOnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            TextBox textBox = e.OriginalSource as TextBox;
            if (textBox == null)
            {
                return e.Text;
            }

            string text = textBox.Text ?? string.Empty;
            int start = textBox.SelectionStart;
            return text.Substring(0, start) + e.Text + text.Substring(start + textBox.SelectionLength);
        }

        /// <summary>
        /// 入力途中の文字列として受け付けられるかを判定します。
        /// 符号（最小値が負の場合のみ先頭に1つ）、数字、小数点（小数点以下の桁数が1以上の場合のみ1つ）だけからなり、
        /// 小数部が指定の桁数以下、文字数が最大文字数以下（0 は無制限）の場合に true を返します。
        /// 最大値・最小値の範囲は確定時に判定するため、ここでは判定しません。
        /// </summary>
        /// <param name="i_text">判定する文字列</param>
        /// <param name="i_minimum">最小値</param>
        /// <param name="i_maximum">最大値</param>
        /// <param name="i_numberDecimalDigits">小数点以下の桁数</param>
        /// <param name="i_maxLength">最大文字数（0 は無制限）</param>
        /// <returns>受け付けられる場合は true</returns>
        internal static bool IsValidDoubleValueText(string i_text, double i_minimum, double i_maximum, int i_numberDecimalDigits, int i_maxLength)
        {
            if (string.IsNullOrEmpty(i_text))
            {
                return true;
            }

            if (0 < i_maxLength && i_maxLength < i_text.Length)
            {
                return false;
            }

            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            string rest = i_text;

            // 負の値を入力できるのは最小値が負の場合だけ
            if (rest.StartsWith(format.NegativeSign, StringComparison.Ordinal))
            {
                if (0 <= i_minimum)
                {
                    return false;
                }

                rest = rest.Substring(format.NegativeSign.Length);
            }

            int separatorIndex = rest.IndexOf(format.NumberDecimalSeparator, StringComparison.Ordinal);
            string integerPart = rest;
            string decimalPart = string.Empty;
            if (separatorIndex != -1)
            {
                if (i_numberDecimalDigits <= 0)
                {
                    return false;
                }

                integerPart = rest.Substring(0, separatorIndex);
                decimalPart = rest.Substring(separatorIndex + format.NumberDecimalSeparator.Length);
                if (i_numberDecimalDigits < decimalPart.Length)
                {
                    return false;
                }
            }

            return isDigits(integerPart) && isDigits(decimalPart);
        }

        /// <summary>
        /// 数値入力ボックスへの貼り付けを取り消します（貼り付けを受け付けるのは <see cref="Common.CDtSpinBoxPasteable"/> だけです）。
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">貼り付けイベントデータ</param>
        internal static void OnSpinBoxPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            e.CancelCommand();
            e.Handled = true;
        }

        /// <summary>
        /// 文字列が ASCII 数字だけからなるかを判定します（空文字列は true）。
        /// </summary>
        /// <param name="i_text">判定する文字列</param>
        /// <returns>数字だけの場合は true</returns>
        private static bool isDigits(string i_text)
        {
            foreach (char c in i_text)
            {
                if (c < '0' || '9' < c)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
