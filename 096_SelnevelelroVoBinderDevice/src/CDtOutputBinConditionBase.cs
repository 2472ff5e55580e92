/*
 * Describes a reference output-bin condition by paper size, orientation, binding position and
 * output offset. Equality covers all four values, and the hash code agrees with it, so instances
 * can be matched against each other or used as keys.
 */
using System;
using System.Drawing.Printing;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    /// 基準排紙トレイ条件
    /// </summary>
    [Serializable]
    internal class CDtOutputBinConditionBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputBinConditionBase()
        {
            // Defaults to A4 in portrait with zero binding position and offset. The enum values
            // are converted to their numeric form with invariant culture to fit the Int32 and
            // Int16 properties.
            this.PaperSize = Convert.ToInt32(PaperKind.A4, CultureInfo.InvariantCulture);
            this.PaperOrient = Convert.ToInt16(DtDmPaperOrient.Portrait, CultureInfo.InvariantCulture);
            this.BindingLocation = 0;
            this.OutputOffset = 0;
        }

        /// <summary>
        /// 用紙サイズ
        /// </summary>
        public Int32 PaperSize { get; set; }

        /// <summary>
        /// 用紙方向
        /// </summary>
        public Int16 PaperOrient { get; set; }

        /// <summary>
        /// ビンディング位置
        /// </summary>
        public UInt32 BindingLocation { get; set; }

        /// <summary>
        /// 排紙オフセット
        /// </summary>
        public UInt32 OutputOffset { get; set; }

        #region Object

        /// <summary>
        /// 指定したオブジェクトが基準排紙トレイ条件クラスに等しいかを取得する。
        /// </summary>
        /// <param name="i_comparisonObject">比較対象のオブジェクト</param>
        /// <returns>比較対象のオブジェクトが基準排紙トレイ条件クラスおよび全てのプロパティと等しいか</returns>
        public override bool Equals(Object i_comparisonObject)
        {
            Boolean ret_b = false;

            // Null or any object that is not this type or a subclass compares unequal; otherwise
            // all four properties must match.
            CDtOutputBinConditionBase comparisonObj = i_comparisonObject as CDtOutputBinConditionBase;
            if (null != comparisonObj) {
                ret_b = (this.PaperSize.Equals(comparisonObj.PaperSize))
                        && (this.PaperOrient.Equals(comparisonObj.PaperOrient))
                        && (this.BindingLocation.Equals(comparisonObj.BindingLocation))
                        && (this.OutputOffset.Equals(comparisonObj.OutputOffset));
            }

            return ret_b;
        }

        /// <summary>
        /// ハッシュコードを取得する。
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override Int32 GetHashCode()
        {
            // XOR of the four property hashes gives equal objects equal hash codes. Swapped
            // values, e.g. binding 1 with offset 2 versus binding 2 with offset 1, produce the
            // same hash, but Equals still tells them apart.
            Int32 ret_i = this.PaperSize.GetHashCode() ^ this.PaperOrient.GetHashCode()
                          ^ this.BindingLocation.GetHashCode() ^ this.OutputOffset.GetHashCode();

            return ret_i;
        }

        /// <summary>
        /// 文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        public override String ToString()
        {
            return String.Format(CultureInfo.CurrentCulture,
                "PaperSize: {0} PaperOrient: {1} BindingLocation:{2} OutputOffset: {3}",
                this.PaperSize, this.PaperOrient, this.BindingLocation, this.OutputOffset);
        }
        #endregion
    }
}
