#region USER NAME SPACE

using System;
using System.Globalization;

#endregion

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// <para>部門管理(アカウント)の設定の構造体（Unicode）</para>
    /// </summary>
    public class CIwCCDSt_ACCOUNTSETTINGW : CIwAbstractCCDData
    {
        #region 列挙値

        /// <summary>
        /// <para>アカウント設定の種別(IW_ACCOUNTSETTINGと同じ値)</para>
        /// </summary>
        public enum EnType : short
        {
            /// <summary>
            /// <para>アカウント設定なし</para>
            /// </summary>
            FREE = IW_ACCOUNTSETTING.AccountSettingOff
        }

        /// <summary>
        /// <para>パスワードの登録(IW_ACCOUNTSETTING_REGISTPASSWORDと同じ値)</para>
        /// </summary>
        public enum EnRegist : short
        {
            /// <summary>
            /// <para>登録しない</para>
            /// </summary>
            UNREGISTED = IW_ACCOUNTSETTING_REGISTPASSWORD.RegistPasswordOff
        }

        #endregion

        #region PRIVATE DECLARATION

        /// <summary>
        /// 名称とパスワードはそれぞれ64バイト(終端を含む32文字)の領域に格納される。
        /// </summary>
        private Int16 _type;
        private Int16 _registPassWord;
        private string _accountId;
        private string _passWord;
        private int _textMaxLen;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>アカウント設定の種別</para>
        /// <para>0: アカウント設定なし</para>
        /// <para>1: アカウント設定あり</para>
        /// </summary>
        public Int16 Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        /// <summary>
        /// <para>パスワードの登録</para>
        /// <para>0: 登録しない</para>
        /// <para>1: 登録する</para>
        /// </summary>
        public Int16 RegistPassWord
        {
            get
            {
                return this._registPassWord;
            }
            set
            {
                this._registPassWord = value;
            }
        }

        /// <summary>
        /// <para>部門ID（Unicode文字列、最大31文字）</para>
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
        /// <para>パスワード（Unicode文字列、最大31文字）</para>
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
        public CIwCCDSt_ACCOUNTSETTINGW()
        {
            // 公開プロパティの初期化
            this._type = 0;
            this._registPassWord = 0;
            this._accountId = String.Empty;
            this._passWord = String.Empty;

            // 種別(2) + 登録(2) + 部門ID(64) + パスワード(64) = 132バイト
            this.UnmanagedDataSize = sizeof(Int16) * 2 + 64 * 2;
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
                                            "Base: {0} Type: {1} RegistPassWord: {2}",
                                            base.ToString(),
                                            this.Type,
                                            this.RegistPassWord);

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
