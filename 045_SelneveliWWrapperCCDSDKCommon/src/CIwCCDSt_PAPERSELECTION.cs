/*
 * Holds a paper-feed selection: a 32-bit feed mode plus five 16-bit tray IDs for the first page,
 * the second page, the other pages, the last page and interleaf sheets. Every property is an
 * unchecked pass-through. The constructor sets only the native size, so all values start at the
 * CLR default of zero until assigned. ToString lists the mode and the five tray IDs after the base
 * text.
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
    /// <para>給紙選択情報の構造体</para>
    /// </summary>
    public class CIwCCDSt_PAPERSELECTION : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// One UInt32 followed by five UInt16 fields gives 4 + 5 * 2 = 14 bytes of field data.
        /// </summary>
        private UInt32 _psType;
        private UInt16 _psFirstPage;
        /// <summary>
        /// Tray IDs are unsigned 16-bit values. The documented 0–249 range and the 0xFF special
        /// value are not checked by any setter.
        /// </summary>
        private UInt16 _ps2ndPage;
        private UInt16 _psOthers;
        private UInt16 _psLastPage;
        private UInt16 _psInterLeaf;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>給紙方式 （row data：ulong値)</para>
        /// <para>0xF0000xxx 未使用</para>
        /// <para>0xF0001000 指定した給紙部を使う</para>
        /// <para>0xF0002000 指定した給紙部を先頭ページの自動切り替え対象とする</para>
        /// <para>0xF0002001 指定した給紙部を２ページ目の自動切り替え対象とする</para>
        /// <para>0xF00023xx ユーザー使用可能領域</para>
        /// <para>0xF0003000 指定した給紙部を最終ページの自動切り替え対象とする</para>
        /// <para>0xF0004000 指定した給紙部をその他ページの自動切り替え対象とする</para>
        /// </summary>
        public UInt32 PSType
        {
            get
            {
                return this._psType;
            }
            set
            {
                this._psType = value;
            }
        }

        /// <summary>
        /// <para>1ページ目給紙可能なトレイID [CCD: ushort型]</para>
        /// <para>CCD使用領域: 給紙部カセット番号と同じ領域を使用する</para>
        /// <para>BIT：0～0xF9(値は0～249)</para>
        /// <para>用紙選択：0xFF</para>
        /// </summary>
        public UInt16 PSFirstPage
        {
            get
            {
                return this._psFirstPage;
            }
            set
            {
                this._psFirstPage = value;
            }
        }

        /// <summary>
        /// <para>2ページ目給紙可能なトレイID [CCD: ushort型]</para>
        /// <para>CCD使用領域: 給紙部カセット番号と同じ領域を使用する</para>
        /// <para>BIT：0～0xF9(値は0～249)</para>
        /// <para>用紙選択：0xFF</para>
        /// </summary>
        public UInt16 PS2ndPage
        {
            get
            {
                return this._ps2ndPage;
            }
            set
            {
                this._ps2ndPage = value;
            }
        }

        /// <summary>
        /// <para>2ページ目以降1ページおきに自動切り替えされた時の給紙可能なトレイID [CCD: ushort型]</para>
        /// <para>CCD使用領域: 給紙部カセット番号と同じ領域を使用する</para>
        /// <para>BIT：0～0xF9(値は0～249)</para>
        /// <para>用紙選択：0xFF</para>
        /// </summary>
        public UInt16 PSOthers
        {
            get
            {
                return this._psOthers;
            }
            set
            {
                this._psOthers = value;
            }
        }

        /// <summary>
        /// <para>最終ページ給紙可能なトレイID [CCD: ushort型]</para>
        /// <para>CCD使用領域: 給紙部カセット番号と同じ領域を使用する</para>
        /// <para>BIT：0～0xF9(値は0～249)</para>
        /// <para>用紙選択：0xFF</para>
        /// </summary>
        public UInt16 PSLastPage
        {
            get
            {
                return this._psLastPage;
            }
            set
            {
                this._psLastPage = value;
            }
        }

        /// <summary>
        /// <para>指定ページごとに自動切り替えした時の給紙可能なトレイID [CCD: ushort型]</para>
        /// <para>CCD使用領域: 給紙部カセット番号と同じ領域を使用する</para>
        /// <para>BIT：0～0xF9(値は0～249)</para>
        /// <para>用紙選択：0xFF</para>
        /// </summary>
        public UInt16 PSInterLeaf
        {
            get
            {
                return this._psInterLeaf;
            }
            set
            {
                this._psInterLeaf = value;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <exception cref="CIwEx_Argument">\~Japanese 何か失敗した時にスローされる \~English </exception>
        public CIwCCDSt_PAPERSELECTION()
        {
            Exception exLast = null;

            // No field is assigned here, so every value relies on the default of zero, unlike the
            // other records in this namespace that zero their fields explicitly.
            try
            {
                // The 16 is a literal, not a sum of sizeof terms. It equals the 14 bytes of fields
                // rounded up to a multiple of 4, the size of the leading UInt32.
                this.UnmanagedDataSize = 16;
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
            // The format string is split across two literals joined with +. The placeholders run
            // {0}–{6} in field declaration order.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} PSType: {1} PSFirstPage: {2} " +
                                            "PS2ndPage: {3} PSOthers:{4} PSLastPage:{5} PSInterLeaf{6}",
                                            base.ToString(),
                                            this.PSType,
                                            this.PSFirstPage,
                                            this.PS2ndPage,
                                            this.PSOthers,
                                            this.PSLastPage,
                                            this.PSInterLeaf);

            return toReturn;
        }

        #endregion
    }
}
