/*
 * Holds an x/y pair of signed 32-bit coordinates as a record derived from CIwAbstractCCDData. The
 * constructor zeroes both values and sets the native size to 8 bytes. Both properties are
 * unchecked pass-throughs, and ToString appends them to the base class text.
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
    /// <para>xy 座標の構造体</para>
    /// </summary>
    public class CIwCCD_POINTL : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// Two Int32 fields make up the entire layout, which is why the size below is sizeof(Int32)
        /// * 2.
        /// </summary>
        private Int32 _x;
        private Int32 _y;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>x 座標</para>
        /// </summary>
        public Int32 X
        {
            get
            {
                return this._x;
            }
            set
            {
                this._x = value;
            }
        }

        /// <summary>
        /// <para>y 座標</para>
        /// </summary>
        public Int32 Y
        {
            get
            {
                return this._y;
            }
            set
            {
                this._y = value;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCD_POINTL()
        {
            Exception exLast = null;

            try
            {
                // 公開プロパティの初期化
                this._x = 0;
                this._y = 0;

                // 4 bytes * 2 coordinates = 8 bytes, x first, then y.
                this.UnmanagedDataSize = sizeof(Int32) * 2;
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
            // Coordinates print with CurrentCulture, so negative values use that culture's sign
            // format, e.g. "X: -10 Y: 25".
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} X: {1} Y: {2}",
                                            base.ToString(),
                                            this.X,
                                            this.Y);

            return toReturn;
        }

        #endregion
    }
}
