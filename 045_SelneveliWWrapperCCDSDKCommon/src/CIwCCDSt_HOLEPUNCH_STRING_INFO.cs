/*
 * Describes one hole-punch type the device supports, as a 32-bit ID, a display name and a reserved
 * 32-bit word. The layout totals 72 native bytes. The name is limited to 31 characters, and the
 * HolePunchTypeName setter throws ArgumentOutOfRangeException when that is exceeded. The other
 * properties are unchecked pass-through accessors. ToString reports every value, including the
 * computed limit.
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
    /// <para>本体側で対応する穴あけ文字列の情報構造体</para>
    /// </summary>
    public class CIwCCDSt_HOLEPUNCH_STRING_INFO : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// The ID accepts any UInt32. The special value 0xFFFFFFFF named in the property doc is not
        /// treated differently by this class.
        /// </summary>
        private UInt32 _holePunchTypeId;
        private string _holePunchTypeName;
        private UInt32 _reserved;
        /// <summary>
        /// Fixed at 31 by the constructor. There is no setter, so the limit cannot change after
        /// construction.
        /// </summary>
        private int _holePunchTypeNameMaxLen;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>文字列のID</para>
        /// <para>CCD使用領域: パンチIDと同じ領域を使用する</para>
        /// <para>CCD仕様: 7 ～ 0xFFFFFFFD、0xFFFFFFFF</para>
        /// <para>文字列パンチ：0xFFFFFFFF</para>
        /// </summary>
        public UInt32 HolePunchTypeId
        {
            get
            {
                return this._holePunchTypeId;
            }
            set
            {
                this._holePunchTypeId = value;
            }
        }

        /// <summary>
        /// <para>表示名称（Unicode文字列）</para>
        /// <para>読み出し/設定の最大バイト数：64</para>
        /// <para>読み出し/設定の最大文字数：31</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        public string HolePunchTypeName
        {
            get
            {
                return this._holePunchTypeName;
            }
            set
            {
                // The check counts UTF-16 characters. A 31-character name passes, a 32-character
                // name throws, and a null name fails at .Length.
                if (value.Length <= this._holePunchTypeNameMaxLen)
                {
                    this._holePunchTypeName = value;
                }
                else
                {
                    // ログ出力
                    Object[] logParams = { "HolePunchTypeName", this._holePunchTypeNameMaxLen };
                    CDtDefines.LOGGER.LogError("{0}は{1}文字以下である必要があります", logParams);

                    // The old name stays stored because the assignment above is skipped.
                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// <para>未使用</para>
        /// </summary>
        public UInt32 Reserved
        {
            get
            {
                return this._reserved;
            }
            set
            {
                this._reserved = value;
            }
        }

        /// <summary>
        /// <para>読み出し/設定の最大バイト数を返します</para>
        /// </summary>
        public int HolePunchTypeNameMaxLen
        {
            get
            {
                return this._holePunchTypeNameMaxLen;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_HOLEPUNCH_STRING_INFO()
        {
            Exception exLast = null;

            try
            {
                // 公開プロパティの初期化
                this._holePunchTypeId = 0;
                this._holePunchTypeName = String.Empty;
                this._reserved = 0;

                // ID (4 bytes) + name area (64 bytes) + reserved (4 bytes) = 72 bytes of native
                // data.
                this.UnmanagedDataSize = sizeof(UInt32) + 64 + sizeof(UInt32);
                // 64 bytes / 2 bytes per UTF-16 character = 32 slots; reserving one for the
                // terminator leaves 31.
                this._holePunchTypeNameMaxLen = (64 / 2) - 1;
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
            // Values appear in declaration order, with the computed name limit printed last.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} HolePunchTypeId: {1} HolePunchTypeName: {2} Reserved: {3} HolePunchTypeNameMaxLen: {4}",
                                            base.ToString(),
                                            this.HolePunchTypeId,
                                            this.HolePunchTypeName,
                                            this.Reserved,
                                            this.HolePunchTypeNameMaxLen);

            return toReturn;
        }

        #endregion
    }
}
