/*
 * Holds fixed choices for the shared colour and font size pickers: twelve standard colours in
 * gallery order, seventeen standard point sizes, and the format used to show sizes. StandardColors
 * hands out the stored brushes, and StandardFontSizes turns each size into display text through
 * CDtControlsInternalUtility.
 */
namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Media;

    /// <summary>
    /// 共通コントロールの定義値（標準色、標準フォントサイズ、フォントサイズ表示形式）
    /// </summary>
    internal static class CDtControlsDefine {

        #region 定数

        /// <summary>
        /// フォントサイズの表示形式（小数点以下1桁まで、"10.5"、"8"）
        /// </summary>
        internal const string FONT_SIZE_STRING_FORMAT = "0.#";

        #endregion

        #region static field

        /// <summary>
        /// 標準色（キー：ツールチップ文言のリソースキー、値：色）。カラーギャラリーにこの順序で並ぶ。
        /// </summary>
        internal static readonly ReadOnlyCollection<KeyValuePair<string, Brush>> STANDARD_COLORS_KEYVALUEPAIRS =
            new ReadOnlyCollection<KeyValuePair<string, Brush>>(new List<KeyValuePair<string, Brush>> {
                new KeyValuePair<string, Brush>("Dark Red", new SolidColorBrush(Color.FromRgb(0xC0, 0x00, 0x00))),
                new KeyValuePair<string, Brush>("Red", new SolidColorBrush(Color.FromRgb(0xFF, 0x00, 0x00))),
                new KeyValuePair<string, Brush>("Orange", new SolidColorBrush(Color.FromRgb(0xFF, 0xC0, 0x00))),
                new KeyValuePair<string, Brush>("Yellow", new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0x00))),
                new KeyValuePair<string, Brush>("Light Green", new SolidColorBrush(Color.FromRgb(0x92, 0xD0, 0x50))),
                new KeyValuePair<string, Brush>("Green", new SolidColorBrush(Color.FromRgb(0x00, 0xB0, 0x50))),
                new KeyValuePair<string, Brush>("Light Blue", new SolidColorBrush(Color.FromRgb(0x00, 0xB0, 0xF0))),
                new KeyValuePair<string, Brush>("Blue", new SolidColorBrush(Color.FromRgb(0x00, 0x70, 0xC0))),
                new KeyValuePair<string, Brush>("Dark Blue", new SolidColorBrush(Color.FromRgb(0x00, 0x20, 0x60))),
                new KeyValuePair<string, Brush>("Purple", new SolidColorBrush(Color.FromRgb(0x70, 0x30, 0xA0))),
                new KeyValuePair<string, Brush>("Black", new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0x00))),
                new KeyValuePair<string, Brush>("White", new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF))),
            });

        /// <summary>
        /// 標準フォントサイズ（ポイント）
        /// </summary>
        private static readonly double[] s_standardFontSizeValues = {
            8, 9, 10, 10.5, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

        #endregion

        #region static property

        /// <summary>
        /// 標準色の一覧
        /// </summary>
        internal static IEnumerable<Brush> StandardColors {
            get {
                // Select is deferred, so each enumeration walks the list again and yields the same
                // shared brush instances, not copies. A caller that changes one of them changes it
                // for every later caller.
                return STANDARD_COLORS_KEYVALUEPAIRS.Select(pair => pair.Value);
            }
        }

        /// <summary>
        /// 標準フォントサイズの一覧（<see cref="FONT_SIZE_STRING_FORMAT"/> で現在のカルチャに合わせて整形した文字列）
        /// </summary>
        internal static ReadOnlyCollection<string> StandardFontSizes {
            get {
                // Builds a fresh collection on every read, so each caller gets its own list and
                // the conversion runs again. Sizes come out ascending, from 8 up to 72, because
                // the array is kept in that order.
                return new ReadOnlyCollection<string>(
                    s_standardFontSizeValues.Select(size => CDtControlsInternalUtility.ConvertToFormattedFontSizeText(size)).ToList());
            }
        }

        #endregion
    }
}
