#region USER NAME SPACE

using System;
using System.Globalization;

#endregion

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// <para>部門ID(アカウント)の認証の指定と結果の構造体（Unicode）</para>
    /// </summary>
    public class CIwCCDSt_VERIFYACCOUNTSETTINGW : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// 部門IDとパスワードはそれぞれ64バイト(終端を含む32文字)の領域に格納される。
        /// </summary>
        private string _accountId;
        private string _passWord;
        private UInt32 _result;
        private int _textMaxLen;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>認証する部門ID（Unicode文字列、最大31文字）</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        public string AccountId
        {
            get
            {
                return this._accountId;
            }
            set
            {
                this._accountId = checkLength("AccountId", value);
            }
        }

        /// <summary>
        /// <para>認証するパスワード（Unicode文字列、最大31文字）</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        public string PassWord
        {
            get
            {
                return this._passWord;
            }
            set
            {
                this._passWord = checkLength("PassWord", value);
            }
        }

        /// <summary>
        /// <para>認証の結果(CCDSDKが設定する)</para>
        /// <para>0: 未設定</para>
        /// </summary>
        public UInt32 Result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
            }
        }

        /// <summary>
        /// <para>部門IDとパスワードの最大文字数を返します</para>
        /// </summary>
        public int TextMaxLen
        {
            get
            {
                return this._textMaxLen;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_VERIFYACCOUNTSETTINGW()
        {
            // 公開プロパティの初期化
            this._accountId = String.Empty;
            this._passWord = String.Empty;
            this._result = 0;

            // 部門ID(64) + パスワード(64) + 結果(4) = 132バイト
            this.UnmanagedDataSize = 64 * 2 + sizeof(UInt32);
            this._textMaxLen = (64 / 2) - 1;
        }

        #endregion

        #region PUBLIC METHOD

        /// <summary>
        /// <para>Print members of this class to a string.</para>
        /// <para>部門IDとパスワードはログに出さないため含めない。</para>
        /// </summary>
        /// <returns>メンバを文字列として返します</returns>
        public override string ToString()
        {
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} Result: {1}",
                                            base.ToString(),
                                            this.Result);

            return toReturn;
        }

        #endregion

        #region PRIVATE METHOD

        /// <summary>
        /// <para>文字数を確認します</para>
        /// </summary>
        /// <param name="i_name">項目名(ログ用)</param>
        /// <param name="i_value">値</param>
        /// <returns>値</returns>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        private string checkLength(string i_name, string i_value)
        {
            if (i_value.Length > this._textMaxLen)
            {
                // ログ出力
                Object[] logParams = { i_name, this._textMaxLen };
                CDtDefines.LOGGER.LogError("{0}は{1}文字以下である必要があります", logParams);

                throw new ArgumentOutOfRangeException("value");
            }
            return i_value;
        }

        #endregion
    }
}
