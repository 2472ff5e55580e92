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
    /// <para>用紙トレイ毎のビン情報を統合した構造体</para>
    /// </summary>
    public class CIwCCDSt_CDMPAPERBININFO : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// The four 16-bit fields and the 32-bit BinInfo are the whole native payload. The size sum
        /// in the constructor must change with them.
        /// </summary>
        private Int16 _iD;
        /// <summary>
        /// PaperType, PaperSupply and MediaType are signed 16-bit. A value above 32767 cannot be
        /// held, and one arriving from an unsigned source reads back negative.
        /// </summary>
        private Int16 _paperType;
        private Int16 _paperSupply;
        private Int16 _mediaType;
        private UInt32 _binInfo;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>給紙ID</para>
        /// </summary>
        public Int16 ID
        {
            get
            {
                return this._iD;
            }
            set
            {
                this._iD = value;
            }
        }

        /// <summary>
        /// <para>用紙属性 （row data: ushort型)</para>
        /// <para>0 無</para>
        /// <para>1 Plain</para>
        /// <para>2 Thick</para>
        /// <para>3 Semi Thick 1</para>
        /// <para>4 Semi Thick 2</para>
        /// <para>5 Super Thick</para>
        /// <para>6 Post cards</para>
        /// <para>7 Post cards (Reply)</para>
        /// <para>8 Envelope</para>
        /// <para>9 Thin</para>
        /// <para>10 Label</para>
        /// <para>11 Ledger</para>
        /// </summary>
        public Int16 PaperType
        {
            get
            {
                return this._paperType;
            }
            set
            {
                this._paperType = value;
            }
        }

        /// <summary>
        /// <para>用紙給紙元 （row data: ushort型)</para>
        /// <para>0 無</para>
        /// <para>1 袋綴じ禁止則 梱包なし</para>
        /// </summary>
        public Int16 PaperSupply
        {
            get
            {
                return this._paperSupply;
            }
            set
            {
                this._paperSupply = value;
            }
        }

        /// <summary>
        /// <para>用紙種別 （row data: ushort型)</para>
        /// <para>0 すべての用紙</para>
        /// <para>1 未使用（すべての用紙）</para>
        /// <para>2 Envelope</para>
        /// </summary>
        public Int16 MediaType
        {
            get
            {
                return this._mediaType;
            }
            set
            {
                this._mediaType = value;
            }
        }

        /// <summary>
        /// <para>当該用紙トレイに対してのビン情報 （row data: ulong型)</para>
        /// </summary>
        public UInt32 BinInfo
        {
            get
            {
                return this._binInfo;
            }
            set
            {
                // Stored as given. No bits are masked or checked here.
                this._binInfo = value;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <exception cref="CIwEx_Argument">\~Japanese 何か失敗した時にスローされる \~English </exception>
        public CIwCCDSt_CDMPAPERBININFO()
        {
            Exception exLast = null;

            // The assignments below are not expected to fail. The catch only logs and rethrows
            // with the original type and stack.
            try
            {
                // 公開プロパティの初期化
                this._iD = 0;
                this._paperType = 0;
                this._paperSupply = 0;
                this._mediaType = 0;
                this._binInfo = 0;

                // Four 16-bit slots and one 32-bit slot make 4 × 2 + 4 = 12 bytes. BinInfo starts
                // at offset 8, a 4-byte boundary, so no padding enters the total.
                this.UnmanagedDataSize
                    = sizeof(Int16) * 4
                        + sizeof(UInt32);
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
            // CurrentCulture makes the numbers locale-formatted. This text is for logs and is not
            // meant to be parsed back.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} ID: {1} PaperType: {2} PaperSupply: {3} MediaType: {4} BinInfo: {5}",
                                            base.ToString(),
                                            this.ID,
                                            this.PaperType,
                                            this.PaperSupply,
                                            this.MediaType,
                                            this.BinInfo);

            return toReturn;
        }

        #endregion
    }
}
