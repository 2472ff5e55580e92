/*
 * Holds one pair of double bounds, Min and Max, which both start at 0.0 and are set independently
 * through plain properties. Nothing here enforces Min <= Max, so an inverted range is stored
 * exactly as given. ToString formats both values with the current culture for log output, so the
 * decimal separator follows the user's locale.
 */
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// 範囲情報クラス
    /// </summary>
    public class CDtRange
    {
        /// <summary>最小値</summary>
        private double _min;

        /// <summary>最大値</summary>
        private double _max;

        /// <summary>
        /// 最大値
        /// </summary>
        public double Max
        {
            get { return this._max; }
            set { this._max = value; }
        }

        /// <summary>
        /// 最小値
        /// </summary>
        public double Min
        {
            get { return this._min; }
            set { this._min = value; }
        }

        /// <summary>
        /// 軸方向の描画可能範囲情報クラス
        /// </summary>
        public CDtRange()
        {
            this._min = 0.0;
            this._max = 0.0;
        }

        /// <summary>
        /// 各プロパティの値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Min: {0} Max: {1}", Min, Max);
        }
    } // クラスの終了
}
