using System;
using Selnevel.iW.Common.Library.Data;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    ///     ページサイズが制限以内であるか判定します。
    /// </summary>
    public static class CDtSPdfLimitPageSize
    {
        /// <summary>
        ///     縦横の長さ制限値(ミリメートル)。
        /// </summary>
        private const double LIMIT_PAGE_LENGTH = 450.0;


        /// <summary>
        ///     指定されたページサイズが上限値内であるか判定します。
        /// </summary>
        /// 
        /// <param name="i_pageLength">
        ///     ページの縦横サイズ (単位:ポイント)
        /// </param>
        /// 
        /// <returns>
        ///     true: 上限値を超えている　false：上限値以下
        /// </returns>
        public static bool IsOverLimitPageSizeOfPoint(double i_pageLength)
        {
            try
            {
                // A length too large for the fixed conversion throws OverflowException, and is
                // counted as over the limit.
                return IsOverLimitPageSizeOfFixed(CIwTypeConverter.DoubleToFixed(i_pageLength));
            }
            catch (OverflowException)
            {
                return true;
            }
        }

        /// <summary>
        ///     指定されたページサイズが上限値内であるか判定します。
        /// </summary>
        /// 
        /// <param name="i_pageLength">
        ///     ページの縦横サイズ (単位:デバイスピクセル)
        /// </param>
        /// 
        /// <returns>
        ///     true: 上限値を超えている　false：上限値以下
        /// </returns>
        public static bool IsOverLimitPageSizeOfPixel(double i_pageLength)
        {
            try
            {
                // Overflow in the pixel-to-point conversion is likewise counted as over the limit.
                return IsOverLimitPageSizeOfFixed(CIwUnitConverter.DevPixelToPt(i_pageLength));
            }
            catch (OverflowException)
            {
                return true;
            }
        }

        /// <summary>
        ///     指定されたページサイズが上限値内であるか判定します。
        /// </summary>
        /// 
        /// <param name="i_pageLength">
        ///     ページの縦横サイズ (単位:ポイント)
        /// </param>
        /// 
        /// <returns>
        ///     true: 上限値を超えている　false：上限値以下
        /// </returns>
        public static bool IsOverLimitPageSizeOfFixed(int i_pageLength)
        {
            bool result = false;

            // ポイントをミリメートルに変換し、四捨五入する
            double pageMMVal = CIwUnitConverter.PtToMm(i_pageLength);
            // Rounding happens before the comparison: 450.4 mm rounds to 450 and passes, 450.5 mm
            // rounds to 451 and fails.
            pageMMVal = Math.Round(pageMMVal, MidpointRounding.AwayFromZero);

            // 制限値と比較
            if (LIMIT_PAGE_LENGTH < pageMMVal)
            {
                // The comparison is strict, so exactly 450 mm is still within the limit.
                result = true;
            }
            return result;
        }
    }
}
