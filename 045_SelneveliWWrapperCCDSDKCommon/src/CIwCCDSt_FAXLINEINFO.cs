/*
 * Holds one fax line record: a line number, a dial name string and a status code. It works as the
 * managed side of a fixed native layout sized in the constructor. The LineName setter is the only
 * property that validates anything; it rejects names longer than the 24-character limit. ToString
 * prints all values, including that limit, after the base class text.
 */
#region USER NAME SPACE

using System;
using System.Globalization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;

#endregion

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// <para>FAX回線の情報の構造体</para>
    /// </summary>
    public class CIwCCDSt_FAXLINEINFO : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// These fields fix the native size: an Int16 line, a 24-byte name area and an Int16
        /// status.
        /// </summary>
        private Int16 _line;
        private string _lineName;
        private Int16 _status;
        /// <summary>
        /// The constructor sets this to 24 and nothing else changes it. The LineName setter
        /// compares against it.
        /// </summary>
        private int _lineNameMaxLen;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>取得または設定する回線のプロパティ</para>
        /// <para>(_USBFAX_DEVID_LINE1 = 0 : 回線１ )</para>
        /// <para>(_USBFAX_DEVID_LINE2 = 1 : 回線２ )</para>
        /// </summary>
        public Int16 Line
        {
            get
            {
                return this._line;
            }
            set
            {
                this._line = value;
            }
        }

        /// <summary>
        /// <para>回線IDをコールする文字列（Ansi文字列）</para>
        /// <para>回線名称：回線IDに自動でダイアルするときにコールする文字列</para>
        /// <para>　・2byte文字は使用不可</para>
        /// <para>　・パーティション禁止文字は使用不可</para>
        /// <para>　・空白、スペース、"-"等の記号は使用可</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        public string LineName
        {
            get
            {
                return this._lineName;
            }
            set
            {
                // value.Length counts UTF-16 characters. A name of exactly 24 characters passes,
                // and 25 characters is rejected. A null value fails at .Length before the
                // comparison runs.
                if (value.Length <= this._lineNameMaxLen)
                {
                    this._lineName = value;
                }
                else
                {
                    // ログ出力
                    Object[] logParams = { "LineName", this._lineNameMaxLen };
                    CDtDefines.LOGGER.LogError("{0}は{1}文字以下である必要があります", logParams);

                    // The existing name is kept when a value is rejected.
                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// <para>回線使用可否ステータス</para>
        /// <para>列挙型定数ではなく、返却された内部値を使用</para>
        /// <para>-1 : 常に [使用できない]</para>
        /// <para>1 : 常に [使用できる]</para>
        /// <para>2 : [一時的に使用できない]</para>
        /// <para>0 : スリープからの復帰中 [一時的に使用できない]</para>
        /// <para>// 既にセッションなどがが使用している</para>
        /// <para>_USBFAX_DEVUSE_USING = 3 </para>
        /// </summary>
        public Int16 Status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }

        /// <summary>
        /// <para>読み出し/設定の最大文字数を返します</para>
        /// </summary>
        public int LineNameMaxLen
        {
            get
            {
                return this._lineNameMaxLen;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_FAXLINEINFO()
        {
            Exception exLast = null;

            try
            {
                // 公開プロパティの初期化
                this._line = 0;
                this._lineName = String.Empty;
                this._status = 0;

                // sizeof(Int16) * 2 + 24 + sizeof(Int16) = 4 + 24 + 2 = 30 bytes. The formula
                // counts two Int16 slots before the 24-byte name, one more than the fields
                // declared here.
                this.UnmanagedDataSize = sizeof(Int16) * 2 + 24 + sizeof(Int16);
                // The limit equals the full 24-byte name width, with no byte subtracted for a
                // terminator, unlike the 31-of-32 limits used by the string records elsewhere.
                this._lineNameMaxLen = 24;
            }
            catch (Exception ex)
            {
                exLast = ex;

                // ログ出力
                CDtDefines.LOGGER.LogErrorException(exLast);

                throw;
            }
            finally
            {
            }
        }

        #endregion

        #region PUBLIC METHOD

        /// <summary>
        /// <para>Print members of this class to a string.</para>
        /// </summary>
        /// <returns>\~Japanese メンバを文字列として返します \~English Print members of this class to a string.</returns>
        public override string ToString()
        {
            // Status is printed as its raw Int16 value, so states such as -1 or 3 appear as
            // numbers rather than names.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} Line: {1} LineName: {2} Status: {3} LineNameMaxLen: {4}",
                                            base.ToString(),
                                            this.Line,
                                            this.LineName,
                                            this.Status,
                                            this.LineNameMaxLen);

            return toReturn;
        }

        #endregion
    }
}
