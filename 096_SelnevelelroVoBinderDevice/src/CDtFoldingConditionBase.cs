/*
 * Holds the paper size, orientation and binding position that key a folding-unit condition, and
 * orders conditions by those three values in that priority so derived conditions can be sorted or
 * searched. Subclasses add further keys by overriding CompareTo and falling back to this
 * comparison first.
 */
using System;
using System.Globalization;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    ///　折り装置部条件
    /// </summary>
    [Serializable]
    internal abstract class CDtFoldingConditionBase : IComparable<object>
    {
        #region Field

        /// <summary>
        /// 用紙サイズ
        /// </summary>
        private Int32 _paperSize;
        /// <summary>
        /// 用紙方向
        /// </summary>
        private Int16 _paperOrient;
        /// <summary>
        /// ビンディング位置
        /// </summary>
        private UInt32 _bindingLocation;

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFoldingConditionBase()
        {
            try {
                // The fields start at extreme values: the signed ones at their minimum and the
                // binding position at its maximum. An untouched condition therefore sorts before
                // any set size and orientation but after any set binding position.
                this._paperSize = Int32.MinValue;
                this._paperOrient = Int16.MinValue;
                this._bindingLocation = UInt32.MaxValue;
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        #endregion

        #region Public,protected

        /// <summary>
        /// 文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        public override String ToString()
        {
            String ret_s = null;
            // Invariant number formatting gives the same output on every locale; the trailing
            // space is part of the format.
            ret_s = String.Format(NumberFormatInfo.InvariantInfo,
                "PaperSize: {0} PaperOrient: {1} BindingLocation: {2} ",
                this.PaperSize, this.PaperOrient, this.BindingLocation);
            return ret_s;
        }

        /// <summary>
        /// IComparable<Tのメンバ。
        /// </summary>
        /// <param name="i_other">object</param>
        /// <returns>1—other</returns>
        public virtual Int32 CompareTo(Object i_other)
        {
            Int32 ret_i = 0;
            try {
                // The argument is expected to be a CDtFoldingConditionBase. Comparison goes
                // PaperSize, then PaperOrient, then BindingLocation, each consulted only on a tie
                // of the one before. Example: size 9 vs 9, orient 1 vs 1, binding 0 vs 2 gives -1.
                CDtFoldingConditionBase cond = i_other as CDtFoldingConditionBase;
                if (this.PaperSize < cond.PaperSize) {
                    ret_i = -1;
                } else if (this.PaperSize > cond.PaperSize) {
                    ret_i = 1;
                } else {
                    if (this.PaperOrient < cond.PaperOrient) {
                        ret_i = -1;
                    } else if (this.PaperOrient > cond.PaperOrient) {
                        ret_i = 1;
                    } else {
                        if (this.BindingLocation < cond.BindingLocation) {
                            ret_i = -1;
                        } else if (this.BindingLocation > cond.BindingLocation) {
                            ret_i = 1;
                        } else {
                            ret_i = 0;
                        }
                    }
                }
            } finally {
            }

            return ret_i;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 用紙サイズ
        /// </summary>
        public Int32 PaperSize
        {
            get { return this._paperSize; }
            set { this._paperSize = value; }
        }

        /// <summary>
        /// 用紙方向
        /// </summary>
        public Int16 PaperOrient
        {
            get { return this._paperOrient; }
            set { this._paperOrient = value; }
        }

        /// <summary>
        /// ビンディング位置
        /// </summary>
        public UInt32 BindingLocation
        {
            get { return this._bindingLocation; }
            set { this._bindingLocation = value; }
        }

        #endregion
    }
}
