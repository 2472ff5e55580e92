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
    /// <para>単純数値の個別情報構造体</para>
    /// </summary>
    public class CIwCCD_UInt32 : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// Any UInt32 is accepted. No range is checked on assignment or on read.
        /// </summary>
        private UInt32 _value;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>単純数値</para>
        /// </summary>
        public UInt32 Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        public CIwCCD_UInt32()
        {
            Exception exLast = null;

            try
            {
                // 公開プロパティの初期化
                this._value = 0;

                // Four bytes, matching the single value stored and loaded through the pointer
                // below.
                this.UnmanagedDataSize = sizeof(UInt32);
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
        /// <para>Convert CLR's data to unmanaged data.</para>
        /// </summary>
        /// <param name="o_ptrToUnmanagedData">
        /// <para>An out parameter, managed data convert unmanaged data.</para>
        /// </param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public override unsafe void ToUnmanaged(void* o_ptrToUnmanagedData)
        {
            Exception exLast = null;

            // Failures are logged and rethrown unwrapped. This class never produces
            // CIwMarshalException.
            try
            {
                // 基本クラスの ToUnmanaged() を実施する
                base.ToUnmanaged(o_ptrToUnmanagedData);

                // The pointer must address at least 4 writable bytes. The store is raw, with no
                // bounds or null check in this method.
                UInt32* ptrCast = (UInt32*)o_ptrToUnmanagedData;

                // 個別構造項目のコピー
                // 公開プロパティの値 -> 非マネージド構造体に仕込む
                *ptrCast = this._value;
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

        /// <summary>
        /// <para>Convert unmanaged data to CLR's data.</para>
        /// </summary>
        /// <param name="i_ptrToUnmanagedData">
        /// <para>A in parameter, unmanaged data convert managed data.</para>
        /// </param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public override unsafe void FromUnmanaged(void* i_ptrToUnmanagedData)
        {
            Exception exLast = null;

            try
            {
                // 基本クラスの FromUnmanaged() を実施する
                base.FromUnmanaged(i_ptrToUnmanagedData);

                // Four bytes are read as the value, with no validation of its contents.
                UInt32* ptrCast = (UInt32*)i_ptrToUnmanagedData;

                // 個別構造項目のコピー
                // 非マネージド構造体から取り出した値 -> 公開プロパティに仕込む
                this._value = *ptrCast;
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

        /// <summary>
        /// <para>Print members of this class to a string.</para>
        /// </summary>
        /// <returns>\~Japanese メンバを文字列として返します \~English Print members of this class to a string.</returns>
        public override string ToString()
        {
            // CurrentCulture formatting makes the text locale-dependent and meant only for logs.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} Value: {1}",
                                            base.ToString(),
                                            this.Value);

            return toReturn;
        }

        #endregion
    }
}
