#region USER NAME SPACE

using System;
using System.Globalization;

#endregion

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// <para>小冊子作成時の印刷方法の構造体</para>
    /// </summary>
    public class CIwCCDSt_BOOKLETPRINTINGMETHOD : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        private UInt32 _method;
        private UInt32 _num;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>印刷方法(IW_BOOKLET_MATHOD)</para>
        /// <para>0: 全ページを一括で製本する</para>
        /// <para>1: 分割して製本する</para>
        /// </summary>
        public UInt32 Method
        {
            get
            {
                return this._method;
            }
            set
            {
                this._method = value;
            }
        }

        /// <summary>
        /// <para>分割して製本するときの1冊の枚数</para>
        /// </summary>
        public UInt32 Num
        {
            get
            {
                return this._num;
            }
            set
            {
                this._num = value;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_BOOKLETPRINTINGMETHOD()
        {
            // 公開プロパティの初期化
            this._method = 0;
            this._num = 0;

            this.UnmanagedDataSize = sizeof(UInt32) * 2;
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
                                            "Base: {0} Method: {1} Num: {2}",
                                            base.ToString(),
                                            this.Method,
                                            this.Num);

            return toReturn;
        }

        #endregion
    }
}
