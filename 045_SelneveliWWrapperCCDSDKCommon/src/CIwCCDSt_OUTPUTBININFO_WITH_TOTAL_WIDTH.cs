#region USER NAME SPACE

using System;
using System.Globalization;

#endregion

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// <para>排紙先(トレイ)の情報に、そのトレイで積載幅を指定したオフセット排紙ができる部数を加えた構造体</para>
    /// </summary>
    public class CIwCCDSt_OUTPUTBININFO_WITH_TOTAL_WIDTH : CIwCCDSt_OUTPUTBININFO
    {
        #region PRIVATE DECLARATION

        private int _maxNumberOfCopiesForEnhancedOffset;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>このトレイでオフセット排紙ができる最大部数</para>
        /// </summary>
        public int MaxNumberOfCopiesForEnhancedOffset
        {
            get
            {
                return this._maxNumberOfCopiesForEnhancedOffset;
            }
            set
            {
                this._maxNumberOfCopiesForEnhancedOffset = value;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_OUTPUTBININFO_WITH_TOTAL_WIDTH()
        {
            // 公開プロパティの初期化
            this._maxNumberOfCopiesForEnhancedOffset = 0;

            // 排紙先の情報(68バイト) + 部数(4) = 72バイト
            this.UnmanagedDataSize += sizeof(Int32);
        }

        #endregion

        #region PUBLIC METHOD

        /// <summary>
        /// <para>Print members of this class to a string.</para>
        /// </summary>
        /// <returns>メンバを文字列として返します</returns>
        public override string ToString()
        {
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} MaxNumberOfCopiesForEnhancedOffset: {1}",
                                            base.ToString(),
                                            this.MaxNumberOfCopiesForEnhancedOffset);

            return toReturn;
        }

        #endregion
    }
}
