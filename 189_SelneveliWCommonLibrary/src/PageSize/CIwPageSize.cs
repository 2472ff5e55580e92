/*
 * Checks page lengths against a 1200 mm maximum and derives the highest preview zoom for a length,
 * accepting fixed, point or pixel values. The fixed and pixel variants convert their input and
 * hand it to the method that holds the formula or the limit, so each rule is computed in one
 * place.
 */
using System;

namespace Selnevel.iW.Common.Library.PageSize
{
    /// <summary>
    /// 長尺サイズを扱う共通クラスです。
    /// </summary>
    public static class CIwPageSize
    {
        /// <value>用紙の長さの最大値 [mm]</value>
        private const double MAX_PAGE_LENGTH = 1200.0;

#pragma warning disable CA1802
        /// <value>プレビューの最大長（ズーム倍率の上限値計算に使用する） [DevPixel]</value>
        public const int MAX_DISPLAY_PAGE_LENGTH = 2736;
#pragma warning restore CA1802

#pragma warning disable CA1802
        /// <value>紙間挿入ページの枚数固定値</value>
        public const double MAX_INSERT_PAGE_LENGTH = 14400.0;

        /// <value>プレビュー倍率の上限値 [%]</value>
        public const int ZOOM_MAXIMUM = 200;
#pragma warning restore CA1802

        /// <summary>
        /// 指定された長さからプレビュー倍率の上限値を計算し返却します。
        /// </summary>
        /// <param name="maxPageLength">プレビュー対象の用紙の長さ（長軸） [fixed]</param>
        /// <returns>プレビュー倍率の上限値 [%]</returns>
        public static int GetPreviewMaxZoomRateOfFixed(int maxPageLength)
        {
            // Converted with CIwTypeConverter.FixedToDouble and then treated as points.
            return GetPreviewMaxZoomRateOfPoint(Selnevel.iW.Common.Library.Data.CIwTypeConverter.FixedToDouble(maxPageLength));
        }

        /// <summary>
        /// 指定された長さからプレビュー倍率の上限値を計算し返却します。
        /// </summary>
        /// <param name="maxPageLength">プレビュー対象の用紙の長さ（長軸） [pixel]</param>
        /// <returns>プレビュー倍率の上限値 [%]</returns>
        public static int GetPreviewMaxZoomRateOfPixel(double maxPageLength)
        {
            // Converts 96-per-inch pixels to 72-per-inch points, e.g. 1824 px becomes 1368 pt.
            return GetPreviewMaxZoomRateOfPoint(maxPageLength / 96.0 * 72.0);
        }

        /// <summary>
        /// 指定された長さからプレビュー倍率の上限値を計算し返却します。
        /// </summary>
        /// <param name="maxPageLength">プレビュー対象の用紙の長さ（長軸） [点]</param>
        /// <returns>プレビュー倍率の上限値 [%]</returns>
        public static int GetPreviewMaxZoomRateOfPoint(double maxPageLength)
        {
            // 0除算を行わないように、0以下の場合計算は行わず上限値を返却する。
            int result = ZOOM_MAXIMUM;
            // Zero, negative and NaN lengths skip the formula and return ZOOM_MAXIMUM (200);
            // positive lengths are not capped at 200, e.g. 684 pt gives 400.
            if (0.0 < maxPageLength)
            {
                // 長さが小数点以下になる場合は切り上げで算出する。
                double adjMaxPageLength = Math.Ceiling(maxPageLength * 100) / 100;

                // 請求仕様書に定義された計算式で算出し、小数点以下を切り捨てて返却する。
                result = checked((int)Math.Floor((((double)MAX_DISPLAY_PAGE_LENGTH / adjMaxPageLength) * 100.0)));
            }
            // Example: 1368 pt gives 200, while 1368.001 pt is raised to 1368.01 and gives
            // 199.998…, floored to 199.
            return result;
        }

        /// <summary>
        /// 指定した長さが上限値を超えているか否かを判定します。
        /// </summary>
        /// <param name="maxPageLength">判定対象の長さを表す値 [点]</param>
        /// <returns>長さが上限値を超えている場合、true。それ以外、false。</returns>
        public static bool IsOverMaxPageSizeOfPoint(double maxPageLength)
        {
            try
            {
                // 正数値に変換しintの判定メソッド呼出し結果をそのまま返却する。
                return IsOverMaxPageSizeOfFixed(Selnevel.iW.Common.Library.Data.CIwTypeConverter.DoubleToFixed(maxPageLength));
            }
            catch (System.OverflowException)
            {
                // A length too large for the fixed conversion counts as over the limit instead of
                // throwing.
                return true;
            }
        }

        /// <summary>
        /// 指定した長さが上限値を超えているか否かを判定します。
        /// </summary>
        /// <param name="maxPageLength">判定対象の長さを表す値 [DevPixel]</param>
        /// <returns>長さが上限値を超えている場合、true。それ以外、false。</returns>
        public static bool IsOverMaxPageSizeOfPixel(double maxPageLength)
        {
            try
            {
                // 点に変換して点の判定メソッド呼出し結果をそのまま返却する。
                return IsOverMaxPageSizeOfFixed(Selnevel.iW.Common.Library.Data.CIwUnitConverter.DevPixelToPt(maxPageLength));
            }
            catch (System.OverflowException)
            {
                // An overflow while converting from pixels also counts as over the limit.
                return true;
            }
        }

        /// <summary>
        /// 指定した長さが上限値を超えているか否かを判定します。
        /// </summary>
        /// <param name="maxPageLength">判定対象の長さを表す値 [fixed]</param>
        /// <returns>長さが上限値を超えている場合、true。それ以外、false。</returns>
        public static bool IsOverMaxPageSizeOfFixed(int maxPageLength)
        {
            bool result = false;

            double mmLength = Selnevel.iW.Common.Library.Data.CIwUnitConverter.PtToMm(maxPageLength);

            // 判定比較する場合は小数第1位以下を四捨五入する。
            mmLength = Math.Round(mmLength, MidpointRounding.AwayFromZero);

            // Rounded to whole millimetres first, so 1200.4 mm passes, while 1200.5 mm rounds to
            // 1201 and is over; exactly 1200 is allowed.
            if (MAX_PAGE_LENGTH < mmLength)
            {
                result = true;
            }
            return result;
        }
    }
}
