/*
 * Holds the paper, binding, staple, punch and mixed-paper settings that together select hole-punch
 * candidates and punch-hole counts, and gives them a total order so that an instance can serve as
 * a cache key. An instance starts with the constructor's defaults and is filled through the public
 * setters. CompareTo then compares the fields one by one in a fixed priority. ToString renders all
 * eight fields on one culture-independent line.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 穴あけ候補・パンチ穴数の取得条件（デバイスケイパビリティキャッシュのキー）
    /// </summary>
    [Serializable]
    internal class CDtHolePunchCondition : IComparable<Object>
    {
        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtHolePunchCondition()
        {
            // The defaults sit at the extremes of each type. PaperSize and PaperOrient start at
            // their minimum, so an unset value sorts before any set one on those keys. The UInt32
            // keys start at UInt32.MaxValue, so an unset value sorts after any other.
            this.PaperSize = Int32.MinValue;
            this.PaperOrient = Int16.MinValue;
            this.BindingLocation = UInt32.MaxValue;
            this.Staple = UInt32.MaxValue;
            this.StapleValue = UInt32.MaxValue;
            this.StaplePosition = UInt32.MaxValue;
            this.HolePunch = UInt32.MaxValue;
            // MixedPaper alone defaults to 0, the documented "not mixed" value, rather than to an
            // extreme.
            this.MixedPaper = 0;
        }

        #endregion

        #region Public

        /// <summary>
        /// IComparable&lt;T&gt;のメンバ。用紙サイズ、用紙方向、とじ位置、ステープル、ステープル値、
        /// ステープル位置、穴あけ、混載用紙の順に比較する。
        /// </summary>
        /// <param name="i_other">object</param>
        /// <returns>比較結果</returns>
        public Int32 CompareTo(Object i_other)
        {
            // The argument is cast with as, so CompareTo expects another CDtHolePunchCondition.
            // The first field that differs decides the result, and the later fields are not
            // consulted.
            CDtHolePunchCondition cond = i_other as CDtHolePunchCondition;
            Int32 ret_i = this.PaperSize.CompareTo(cond.PaperSize);
            if (ret_i == 0) {
                ret_i = this.PaperOrient.CompareTo(cond.PaperOrient);
            }
            if (ret_i == 0) {
                // For example, two conditions with equal PaperSize and PaperOrient but
                // BindingLocation 1 and 2 return a negative value at this step, whatever Staple or
                // HolePunch hold.
                ret_i = this.BindingLocation.CompareTo(cond.BindingLocation);
            }
            if (ret_i == 0) {
                ret_i = this.Staple.CompareTo(cond.Staple);
            }
            if (ret_i == 0) {
                ret_i = this.StapleValue.CompareTo(cond.StapleValue);
            }
            if (ret_i == 0) {
                ret_i = this.StaplePosition.CompareTo(cond.StaplePosition);
            }
            if (ret_i == 0) {
                ret_i = this.HolePunch.CompareTo(cond.HolePunch);
            }
            if (ret_i == 0) {
                ret_i = this.MixedPaper.CompareTo(cond.MixedPaper);
            }
            // Zero is returned only when all eight fields match. A field added to the key
            // therefore needs a step here too, or distinct conditions compare as equal.
            return ret_i;
        }

        /// <summary>
        /// 文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        public override String ToString()
        {
            // InvariantInfo keeps the digits the same in every culture, and the placeholders
            // follow the same field order as CompareTo.
            return String.Format(NumberFormatInfo.InvariantInfo,
                "PaperSize: {0} PaperOrient: {1} BindingLocation: {2} Staple: {3} StapleValue: {4} StaplePosition: {5} HolePunch: {6} MixedPaper: {7}",
                this.PaperSize, this.PaperOrient, this.BindingLocation, this.Staple, this.StapleValue, this.StaplePosition, this.HolePunch, this.MixedPaper);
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
        /// ステープル
        /// </summary>
        public UInt32 Staple { get; set; }

        /// <summary>
        /// ステープル値
        /// </summary>
        public UInt32 StapleValue { get; set; }

        /// <summary>
        /// ステープル位置
        /// </summary>
        public UInt32 StaplePosition { get; set; }

        /// <summary>
        /// 穴あけ
        /// </summary>
        public UInt32 HolePunch { get; set; }

        /// <summary>
        /// 混載用紙（1:混載用紙、0:それ以外）
        /// </summary>
        public UInt32 MixedPaper { get; set; }

        #endregion
    }
}
