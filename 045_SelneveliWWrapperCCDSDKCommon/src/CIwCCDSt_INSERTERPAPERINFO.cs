/*
 * Holds one paper entry for an inserter: a paper size ID, a 32-bit paper-info bit set and a
 * reserved word. All three are UInt32, which gives a 12-byte native size. The type is
 * [Serializable], and every property stores its value without checks.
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
    /// <para>本体側で対応しているインサーターの用紙情報の構造体</para>
    /// </summary>
    [Serializable]
    public class CIwCCDSt_INSERTERPAPERINFO : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// These three UInt32 fields make up the whole layout. Adding or retyping a field means
        /// changing the size set in the constructor.
        /// </summary>
        private UInt32 _paperSizeId;
        private UInt32 _paperInfo;
        private UInt32 _reserved;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>用紙サイズのID</para>
        /// <para>CCD使用領域：用紙IDと同じ領域を使用する</para>
        /// </summary>
        public UInt32 PaperSizeId
        {
            get
            {
                return this._paperSizeId;
            }
            set
            {
                this._paperSizeId = value;
            }
        }

        /// <summary>
        /// <para>用紙情報の組み合わせ</para>
        /// <para>BIT：0x00000001～0x80000000までの組み合わせをIDとして保持する</para>
        /// <para>※用紙情報は０が入っていてもこのマスクなどにより、何らかの用紙情報に置き換わる</para>
        /// <para>・IDをそのままセットしても良い</para>
        /// <para>・ID１１をセットした場合は、Bit12,Bit13がONになる</para>
        /// </summary>
        public UInt32 PaperInfo
        {
            get
            {
                return this._paperInfo;
            }
            set
            {
                this._paperInfo = value;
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

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_INSERTERPAPERINFO()
        {
            Exception exLast = null;

            try
            {
                // 公開プロパティの初期化
                this._paperSizeId = 0;
                this._paperInfo = 0;
                this._reserved = 0;

                // 4 bytes * 3 fields = 12 bytes.
                this.UnmanagedDataSize = sizeof(UInt32) * 3;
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
            // PaperInfo is printed before PaperSizeId, the reverse of their declaration order, so
            // logs list the bit set first.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} PaperInfo: {1} PaperSizeId: {2} Reserved: {3}",
                                            base.ToString(),
                                            this.PaperInfo,
                                            this.PaperSizeId,
                                            this.Reserved);

            return toReturn;
        }

        #endregion
    }
}
