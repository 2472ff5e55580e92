/*
 * Describes one inserter unit the device reports: a 32-bit ID, a display name and a reserved
 * 32-bit word. The type is marked [Serializable]. Its native form is 72 bytes, and the name is
 * capped at 31 characters. The InserterName setter logs and throws once that cap is passed. The ID
 * and reserved setters perform no checks.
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
    /// <para>本体側で対応しているインサーター情報の構造体</para>
    /// </summary>
    [Serializable]
    public class CIwCCDSt_INSERTERINFO : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// Stored exactly as assigned. The bit ranges described in the property doc are not
        /// validated in this class.
        /// </summary>
        private UInt32 _inserterId;
        private string _inserterName;
        private UInt32 _reserved;
        /// <summary>
        /// Computed once in the constructor as 31. The InserterName setter reads it on every
        /// assignment.
        /// </summary>
        private int _inserterNameMaxLen;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>インサーターのID</para>
        /// <para>CCD使用領域: 入口位置枚数と同じ領域を使用する</para>
        /// <para>(文字列インサーター：Bit 24から27まで ユニークな番号を任意に設定する）</para>
        /// <para>CCD使用コード：Windowsライブラリ</para>
        /// <para>BIT：7～0xFFFFFFFD(値は0～26)</para>
        /// <para>文字列インサーター：0xFFFFFFFF</para>
        /// </summary>
        public UInt32 InserterId
        {
            get
            {
                return this._inserterId;
            }
            set
            {
                this._inserterId = value;
            }
        }

        /// <summary>
        /// <para>表示名称（Unicode文字列）</para>
        /// <para>読み出し/設定の最大バイト数：64</para>
        /// <para>読み出し/設定の最大文字数：31</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        public string InserterName
        {
            get
            {
                return this._inserterName;
            }
            set
            {
                // Example: "Inserter A" (10 characters) is stored, while any 32-character string
                // is rejected. A null value fails at .Length before the comparison.
                if (value.Length <= this._inserterNameMaxLen)
                {
                    this._inserterName = value;
                }
                else
                {
                    // ログ出力
                    Object[] logParams = { "InserterName", this._inserterNameMaxLen };
                    CDtDefines.LOGGER.LogError("{0}は{1}文字以下である必要があります", logParams);

                    // Rejection leaves the previous name in place and surfaces as
                    // ArgumentOutOfRangeException naming "value".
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
        public int InserterNameMaxLen
        {
            get
            {
                return this._inserterNameMaxLen;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_INSERTERINFO()
        {
            Exception exLast = null;

            try
            {
                // 公開プロパティの初期化
                this._inserterId = 0;
                this._inserterName = String.Empty;
                this._reserved = 0;

                // The sum of the three slots gives 72: 4 bytes of ID, 64 bytes of name and 4
                // reserved bytes.
                this.UnmanagedDataSize = sizeof(UInt32) + 64 + sizeof(UInt32);
                // The name area of 64 bytes fits 32 two-byte characters. Keeping one for the null
                // terminator gives the 31-character cap.
                this._inserterNameMaxLen = (64 / 2) - 1;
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
            // Each value is formatted with CurrentCulture after the base class text.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} InserterId: {1} InserterName: {2} Reserved: {3} InserterNameMaxLen: {4}",
                                            base.ToString(),
                                            this.InserterId,
                                            this.InserterName,
                                            this.Reserved,
                                            this.InserterNameMaxLen);

            return toReturn;
        }

        #endregion
    }
}
