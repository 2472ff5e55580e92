/*
 * Holds the paper, binding, punch, mixed-paper and ECO-staple settings that select staple-position
 * candidates, with a field-by-field total order so that each instance can key a capability cache.
 * An instance is filled through its setters after construction and compared by CompareTo in a
 * fixed priority. ToString prints the same six fields in culture-independent form.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// ステープル位置候補の取得条件（デバイスケイパビリティキャッシュのキー）
    /// </summary>
    [Serializable]
    internal class CDtStaplePositionCondition : IComparable<Object>
    {
        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtStaplePositionCondition()
        {
            // PaperSize and PaperOrient default to their type minimum and the UInt32 keys to
            // UInt32.MaxValue, so unset values sort at opposite ends. MixedPaper starts at 0 and
            // IsEcoStaple at false.
            this.PaperSize = Int32.MinValue;
            this.PaperOrient = Int16.MinValue;
            this.BindingLocation = UInt32.MaxValue;
            this.HolePunch = UInt32.MaxValue;
            this.MixedPaper = 0;
            this.IsEcoStaple = false;
        }

        #endregion

        #region Public

        /// <summary>
        /// IComparable&lt;T&gt;のメンバ。用紙サイズ、用紙方向、とじ位置、穴あけ、混載用紙、
        /// ECOステープルの順に比較する。
        /// </summary>
        /// <param name="i_other">object</param>
        /// <returns>比較結果</returns>
        public Int32 CompareTo(Object i_other)
        {
            // The first field that differs decides the result. For example, two keys equal up to
            // HolePunch, with MixedPaper 0 and 1, compare negative before IsEcoStaple is looked
            // at.
            CDtStaplePositionCondition cond = i_other as CDtStaplePositionCondition;
            Int32 ret_i = this.PaperSize.CompareTo(cond.PaperSize);
            if (ret_i == 0) {
                ret_i = this.PaperOrient.CompareTo(cond.PaperOrient);
            }
            if (ret_i == 0) {
                ret_i = this.BindingLocation.CompareTo(cond.BindingLocation);
            }
            if (ret_i == 0) {
                ret_i = this.HolePunch.CompareTo(cond.HolePunch);
            }
            if (ret_i == 0) {
                ret_i = this.MixedPaper.CompareTo(cond.MixedPaper);
            }
            if (ret_i == 0) {
                // Boolean.CompareTo orders false before true, so a non-ECO key sorts ahead of an
                // otherwise equal ECO key.
                ret_i = this.IsEcoStaple.CompareTo(cond.IsEcoStaple);
            }
            // Zero means all six fields match. Unlike the hole-punch key, this comparison does not
            // include Staple, StapleValue or StaplePosition.
            return ret_i;
        }

        /// <summary>
        /// 文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        public override String ToString()
        {
            return String.Format(NumberFormatInfo.InvariantInfo,
                "PaperSize: {0} PaperOrient: {1} BindingLocation: {2} HolePunch: {3} MixedPaper: {4} IsEcoStaple: {5}",
                this.PaperSize, this.PaperOrient, this.BindingLocation, this.HolePunch, this.MixedPaper, this.IsEcoStaple);
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 用紙サイズ
        /// </summary>
        public Int32 PaperSize { get; set; }

        /// <summary>
        /// 用紙方向
        /// </summary>
        public Int16 PaperOrient { get; set; }

        /// <summary>
        /// とじ位置
        /// </summary>
        public UInt32 BindingLocation { get; set; }

        /// <summary>
        /// 穴あけ
        /// </summary>
        public UInt32 HolePunch { get; set; }

        /// <summary>
        /// 混載用紙（1:混載用紙、0:それ以外）
        /// </summary>
        public UInt32 MixedPaper { get; set; }

        /// <summary>
        /// ECOステープル
        /// </summary>
        public Boolean IsEcoStaple { get; set; }

        #endregion
    }
}
