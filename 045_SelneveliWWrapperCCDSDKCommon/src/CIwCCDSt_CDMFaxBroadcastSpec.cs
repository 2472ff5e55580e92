/*
 * Holds four 16-bit fax broadcast settings as a record derived from CIwAbstractCCDData. The
 * constructor zeroes the settings and sets UnmanagedDataSize to their packed byte total. ToString
 * appends the four values to the base class text. The properties are pass-through accessors with
 * no range checks, so any Int16 is stored as given, including values outside the documented 0/1
 * meanings.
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
    /// <para>FAXブロードキャスト情報</para>
    /// </summary>
    public class CIwCCDSt_CDMFaxBroadcastSpec : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// Each backing field is an Int16 (two bytes). The constructor's size calculation of
        /// sizeof(Int16) * 4 relies on this, so changing any of these types also means changing
        /// that size.
        /// </summary>
        private Int16 _devBroadcastSpec;
        private Int16 _maxBroadcastNone;
        private Int16 _maxBroadcastAll;
        private Int16 _maxBroadcastEach;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>デバイス別のブロードキャスト可否</para>
        /// <para>0: デバイス別のブロードキャストはNG</para>
        /// <para>1: デバイス別のブロードキャストはOK</para>
        /// </summary>
        public Int16 DevBroadcastSpec
        {
            get
            {
                return this._devBroadcastSpec;
            }
            set
            {
                this._devBroadcastSpec = value;
            }
        }

        /// <summary>
        /// <para>全件・個別インデックスに対するブロードキャスト可否。</para>
        /// <para>false : ブロードキャストはNG</para>
        /// <para>true : ブロードキャストはOK</para>
        /// </summary>
        public Int16 MaxBroadcastNone
        {
            get
            {
                return this._maxBroadcastNone;
            }
            set
            {
                this._maxBroadcastNone = value;
            }
        }

        /// <summary>
        /// <para>当該デバイスが選択できるブロードキャスト宛先数</para>
        /// <para>0: 当該デバイスでは宛先を選択できない</para>
        /// </summary>
        public Int16 MaxBroadcastAll
        {
            get
            {
                return this._maxBroadcastAll;
            }
            set
            {
                this._maxBroadcastAll = value;
            }
        }

        /// <summary>
        /// <para>当該デバイスが実施できるブロードキャスト数</para>
        /// <para>0: デバイス別ブロードキャストができない</para>
        /// </summary>
        public Int16 MaxBroadcastEach
        {
            get
            {
                return this._maxBroadcastEach;
            }
            set
            {
                this._maxBroadcastEach = value;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCDSt_CDMFaxBroadcastSpec()
        {
            Exception exLast = null;

            // The block only assigns values. Its catch exists to log and rethrow anything raised
            // while the base-class UnmanagedDataSize property is set.
            try
            {
                // 公開プロパティの初期化
                this._devBroadcastSpec = 0;
                this._maxBroadcastNone = 0;
                this._maxBroadcastAll = 0;
                this._maxBroadcastEach = 0;

                // Two bytes times four fields gives 8 bytes, the four Int16 values laid end to end
                // with no other members.
                this.UnmanagedDataSize
                    = sizeof(Int16) * 4;
            }
            catch (Exception ex)
            {
                exLast = ex;

                // ログ出力
                CDtDefines.LOGGER.LogErrorException(exLast);

                // A bare throw rethrows the same exception with its original stack trace after it
                // has been logged.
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
            // Numbers are formatted with CurrentCulture. base.ToString() is placed first, so
            // output reads like "Base: ... DevBroadcastSpec: 1 MaxBroadcastNone: 0
            // MaxBroadcastAll: 5 MaxBroadcastEach: 2".
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} DevBroadcastSpec: {1} MaxBroadcastNone: {2} MaxBroadcastAll: {3} MaxBroadcastEach: {4}",
                                            base.ToString(),
                                            this.DevBroadcastSpec,
                                            this.MaxBroadcastNone,
                                            this.MaxBroadcastAll,
                                            this.MaxBroadcastEach);

            return toReturn;
        }

        #endregion
    }
}
