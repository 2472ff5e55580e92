/*
 * Static helpers for the stamp dialog. Two of them fold a pair of check-box flags into one stamp
 * decoration value or one font style value. One tests whether a value lies within a tolerance of
 * another. One asks the data-conversion layer whether text can be laid out vertically with a
 * block's font. The last two round down or up to a given number of decimal places. The methods
 * share no state and can be called in any order.
 */
using System;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// スタンプ箋関連の処理をまとめたクラス
    /// </summary>
    internal static class CDtStampDialogUtility
    {
        /// <summary>
        /// スタンプのテキスト装飾を返す
        /// </summary>
        internal static StampTextDecorations GetStampTextDecorations(bool i_isUnderline, bool i_isStrikethrough)
        {
            // Starts at None, so when both flags are false no branch fires and None is returned.
            StampTextDecorations stampTextDecorations = StampTextDecorations.None;

            // The combined case must be tested first; otherwise the single-flag branches below
            // would catch it and one of the two decorations would be dropped.
            if (i_isStrikethrough && i_isUnderline)
            {
                stampTextDecorations = StampTextDecorations.StrikethroughAndUnderline;
            }
            else if (i_isUnderline)
            {
                stampTextDecorations = StampTextDecorations.Underline;
            }
            else if (i_isStrikethrough)
            {
                stampTextDecorations = StampTextDecorations.Strikethrough;
            }
            return stampTextDecorations;
        }

        /// <summary>
        /// スタンプのフォントスタイル
        /// </summary>
        internal static StampFontStyles GetStampFontStyles(bool i_isBold, bool i_isItalic)
        {
            // Starts at Normal for the case where neither flag is set.
            StampFontStyles stampFontStyles = StampFontStyles.Normal;

            // Both flags together are checked before either alone, for the same reason as the
            // decoration mapping above.
            if (i_isBold && i_isItalic)
            {
                stampFontStyles = StampFontStyles.BoldItalic;
            }
            else if (i_isBold)
            {
                stampFontStyles = StampFontStyles.Bold;
            }
            else if (i_isItalic)
            {
                stampFontStyles = StampFontStyles.Italic;
            }

            return stampFontStyles;
        }

        /// <summary>
        /// プロパティ入力値が近いとみなすかを判定する
        /// </summary>
        internal static bool PointNearlyEquals(double i_source, double i_target, double i_tolerance)
        {
            // The range is inclusive at both ends. With source 10 and tolerance 0.5, targets 9.5
            // and 10.5 count as near, but 10.51 does not. A negative tolerance puts min above max,
            // so nothing matches.
            bool ret = false;
            double min = i_source - i_tolerance;
            double max = i_source + i_tolerance;

            if ((min <= i_target) && (max >= i_target))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// i_textを縦書きテキストとして作成できるかをエンジンで判定する
        /// </summary>
        internal static bool CanCreateVerticalText(string i_text, CDtStampBlockViewModel i_blockViewModel)
        {
            // 判定用文字列（リソースの文字列の先頭に「@」を付与）
            string verticalComfirmationText = "@" + Application.Current.FindResource("GL_ANO_1003_0011");
            // The resource lookup just above throws if the key is missing, so it must exist in the
            // application resources. The block's size, name, bold and italic settings go with the
            // text, so the check uses the stamp's own font.
            var result = CDtDataConvertCommon.CanCreateVerticalText(i_text, i_blockViewModel.FontSize, i_blockViewModel.FontName, i_blockViewModel.IsBold, i_blockViewModel.IsItalic,
                                      verticalComfirmationText);
            return result;
        }


        /// <summary>
        /// 小数点以下の切り捨てを行う
        /// </summary>
        /// <param name="i_value">計算対象値</param>
        /// <param name="i_decimalPlace">小数点以下の桁数</param>
        /// <returns></returns>
        internal static double PointTruncation(double i_value, uint i_decimalPlace)
        {
            // Scales by 10 to the power of the places so that Floor cuts at the wanted digit. For
            // example, 1.2345 with 2 places gives 123.45, floors to 123 and returns 1.23. Floor
            // moves toward negative infinity, so -1.235 gives -1.24. Zero places makes the factor
            // 1.
            double decimalPlace = Math.Pow(10, i_decimalPlace);

            return Math.Floor(i_value * decimalPlace) / decimalPlace;
        }

        /// <summary>
        /// 小数点以下の切り上げを行う
        /// </summary>
        /// <param name="i_value">計算対象値</param>
        /// <param name="i_decimalPlace">小数点以下の桁数</param>
        /// <returns></returns>
        internal static double PointCeiling(double i_value, uint i_decimalPlace)
        {
            // Same scaling as PointTruncation, but it rounds up. For example, 1.231 with 2 places
            // gives 123.1, then 124, then 1.24. For negatives it moves toward zero: -1.239 gives
            // -1.23.
            double decimalPlace = Math.Pow(10, i_decimalPlace);

            return Math.Ceiling(i_value * decimalPlace) / decimalPlace;
        }
    }
}
