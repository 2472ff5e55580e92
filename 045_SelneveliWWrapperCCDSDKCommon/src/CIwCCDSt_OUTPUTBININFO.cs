#region USER NAME SPACE

using System;
using System.Globalization;

#endregion

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// <para>本体の排紙先(トレイ)の情報の構造体</para>
    /// </summary>
    public class CIwCCDSt_OUTPUTBININFO : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        private UInt32 _binId;
        private string _binName;
        private int _binNameMaxLen;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>排紙先のID</para>
        /// </summary>
        public UInt32 BinId
        {
            get
            {
                return this._binId;
            }
            set
            {
                this._binId = value;
            }
        }

        /// <summary>
        /// <para>排紙先の名称（Unicode文字列）</para>
        /// <para>読み出し/設定の最大バイト数：64</para>
        /// <para>読み出し/設定の最大文字数：31</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        public string BinName
        {
            get
            {
                return this._binName;
            }
            set
            {
                if (value.Length <= this._binNameMaxLen)
                {
                    this._binName = value;
                }
                else
                {
                    // ログ出力
                    Object[] logParams = { "BinName", this._binNameMaxLen };
                    CDtDefines.LOGGER.LogError("{0}は{1}文字以下である必要があります", logParams);

                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// <para>読み出し/設定の最大文字数を返します</para>
        /// </summary>
        public int BinNameMaxLen
        {
            get
            {
                return this._binNameMaxLen;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_OUTPUTBININFO()
        {
            // 公開プロパティの初期化
            this._binId = 0;
            this._binName = String.Empty;

            // ID(4) + 名称(64バイト) = 68バイト
            this.UnmanagedDataSize = sizeof(UInt32) + 64;
            this._binNameMaxLen = (64 / 2) - 1;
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
                                            "Base: {0} BinId: {1} BinName: {2} BinNameMaxLen: {3}",
                                            base.ToString(),
                                            this.BinId,
                                            this.BinName,
                                            this.BinNameMaxLen);

            return toReturn;
        }

        #endregion
    }
}
