/*
 * Extends the folding condition with a hole-punch value as a fourth sort key, compared only when
 * paper size, orientation and binding position all tie.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 折りロース穴あけ
    /// </summary>
    [Serializable]
    internal class CDtFoldingHolePunchCondition : CDtFoldingConditionBase, IComparable<Object>
    {
        #region Field

        /// <summary>
        /// ロー穴あけ
        /// </summary>
        private UInt32 _holePunch;

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFoldingHolePunchCondition()
        {
            try {
                // Starts at UInt32.MaxValue, so an untouched condition sorts after any set
                // hole-punch value when the base keys tie.
                this._holePunch = UInt32.MaxValue;
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        #endregion

        #region Public,protected

        /// <summary>
        /// IComparable<Tのメンバ。
        /// </summary>
        /// <param name="i_other">object</param>
        /// <returns>1—other</returns>
        public override Int32 CompareTo(Object i_other)
        {
            Int32 ret_i = 0;

            // The base comparison runs first, and the argument is cast to this type only on a tie,
            // so it must be a CDtFoldingHolePunchCondition whenever the base keys match. Example:
            // equal base keys with hole punch 1 vs 3 yields -1.
            ret_i = base.CompareTo(i_other);
            try {
                if (ret_i == 0) {
                    CDtFoldingHolePunchCondition cond = i_other as CDtFoldingHolePunchCondition;
                    if (this._holePunch < cond.HolePunch) {
                        ret_i = -1;
                    } else if (this._holePunch > cond.HolePunch) {
                        ret_i = 1;
                    } else {
                        ret_i = 0;
                    }
                }
            } finally {
            }

            return ret_i;
        }

        /// <summary>
        /// 文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        public override String ToString()
        {
            String ret_s = null;
            // Repeats the base fields rather than calling base.ToString, then appends HolePunch,
            // all in invariant format.
            ret_s = String.Format(NumberFormatInfo.InvariantInfo,
                "PaperSize: {0} PaperOrient: {1} BindingLocation: {2} HolePunch: {3} ",
                this.PaperSize, this.PaperOrient, this.BindingLocation, this.HolePunch);
            return ret_s;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ロー穴あけ
        /// </summary>
        public UInt32 HolePunch
        {
            get { return this._holePunch; }
            set { this._holePunch = value; }
        }

        #endregion
    }
}
