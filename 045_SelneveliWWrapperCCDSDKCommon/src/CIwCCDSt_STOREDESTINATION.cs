/*
 * Describes where sent data is stored: a name-format flag, a data name and a mailbox number. The
 * native layout is 72 bytes. The name is limited to 31 characters, checked in the DataName setter.
 * Unlike the other records here, the constructor starts DataNameType at 1, not 0. The remaining
 * properties store any UInt32 they are given.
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
    /// <para>センドデータの保存先の構造体</para>
    /// </summary>
    public class CIwCCDSt_STOREDESTINATION : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// This field decides how the name is interpreted, but no code in this class reads it. The
        /// DataName setter validates length regardless of the value here.
        /// </summary>
        private UInt32 _dataNameType;
        private string _dataName;
        private UInt32 _mailBoxNumber;
        /// <summary>
        /// Fixed at 31 in the constructor and exposed read-only.
        /// </summary>
        private int _dataNameMaxLen;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>データ名の表記形式</para>
        /// <para>0x0: 製品名を設定する場合</para>
        /// <para>0x1: 任意文字列で設定する場合</para>
        /// </summary>
        public UInt32 DataNameType
        {
            get
            {
                return this._dataNameType;
            }
            set
            {
                this._dataNameType = value;
            }
        }

        /// <summary>
        /// <para>データ名称（Ansi文字列）</para>
        /// <para>DataNameTypeが0x0（製品名）の場合は無視される</para>
        /// <para>読み出し/設定の最大バイト数：64</para>
        /// <para>読み出し/設定の最大文字数：31</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        public string DataName
        {
            get
            {
                return this._dataName;
            }
            set
            {
                // Length is measured in UTF-16 characters. Example: a 31-character name passes,
                // and a 32-character name throws. A null value fails at .Length.
                if (value.Length <= this._dataNameMaxLen)
                {
                    this._dataName = value;
                }
                else
                {
                    // ログ出力
                    Object[] logParams = { "DataName", this._dataNameMaxLen };
                    CDtDefines.LOGGER.LogError("{0}は{1}文字以下である必要があります", logParams);

                    // The previously stored name is kept when this throws.
                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// <para>メールボックス番号</para>
        /// <para>0x00 以下2桁が新規メールボックスを示します</para>
        /// <para>0xF000xxxx メールボックス番号</para>
        /// <para>0xF0000001 00から始まる新規メールボックス</para>
        /// <para>0xFEFFFFFF 新規メールボックス</para>
        /// </summary>
        public UInt32 MailBoxNumber
        {
            get
            {
                return this._mailBoxNumber;
            }
            set
            {
                this._mailBoxNumber = value;
            }
        }

        /// <summary>
        /// <para>読み出し/設定の最大バイト数を返します</para>
        /// </summary>
        public int DataNameMaxLen
        {
            get
            {
                return this._dataNameMaxLen;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_STOREDESTINATION()
        {
            Exception exLast = null;

            // DataNameType starts at 1 rather than 0, so a freshly built object selects the value
            // that the property doc pairs with a free-form string.
            try
            {
                // 公開プロパティの初期化
                this._dataNameType = 1;
                this._dataName = String.Empty;
                this._mailBoxNumber = 0;

                // 4 (name type) + 64 (name area) + 4 (mailbox number) = 72 bytes.
                this.UnmanagedDataSize = sizeof(UInt32) + 64 + sizeof(UInt32);
                // (64 / 2) - 1 = 31: the 64-byte area divided into 2-byte units, minus one unit
                // for the terminator.
                this._dataNameMaxLen = (64 / 2) - 1;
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
            // The limit is printed alongside the name so logs show the bound in force.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} DataNameType: {1} DataName: {2} MailBoxNumber: {3} DataNameMaxLen: {4}",
                                            base.ToString(),
                                            this.DataNameType,
                                            this.DataName,
                                            this.MailBoxNumber,
                                            this.DataNameMaxLen);

            return toReturn;
        }

        #endregion
    }
}
