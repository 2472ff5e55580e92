/*
 * An immutable pair of X and Y correction amounts in document coordinates. Both values are fixed
 * by a constructor, because the setters are private.
 */
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtOffsetAdjustment.
    /// </summary>
    public class CDtOffsetAdjustment
    {
        #region Public

        /// <summary>
        /// Emptyインスタンスを取得します。
        /// </summary>
        public static CDtOffsetAdjustment Empty
        {
            get
            {
                // Each read builds a new zero instance. Equals is not overridden, so two Empty
                // results are separate objects and compare unequal.
                return new CDtOffsetAdjustment();
            }
        }

        /// <summary>
        /// アノテーションのX方向の補正をドキュメント座標系を取得、設定します。
        /// 左：+、右：-
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// アノテーションのY方向の補正をドキュメント座標系を取得、設定します。
        /// 上：+、下：-
        /// </summary>
        public double Y { get; private set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOffsetAdjustment()
        {
            // Both amounts default to zero, meaning no correction.
            this.X = 0.0d;
            this.Y = 0.0d;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_x">X方向補正量</param>
        /// <param name="i_y">Y方向補正量</param>
        public CDtOffsetAdjustment(double i_x, double i_y)
        {
            // Stored as given; the sign convention in the property notes applies.
            this.X = i_x;
            this.Y = i_y;
        }
        #endregion

        #region メソッドスタブ○
        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder status = new StringBuilder();
            // base.ToString() here is object's, which gives the full type name, and the text
            // starts with a leading comma. Numbers are formatted with the current culture, so the
            // decimal separator follows the locale.
            status.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
            status.AppendFormat(CultureInfo.CurrentCulture, ", X: {0}", this.X);
            status.AppendFormat(CultureInfo.CurrentCulture, ", Y: {0}", this.Y);

            return status.ToString();
        }
        #endregion
    }
}
