/*
 * Wraps a single UTF-16 string whose native buffer size in bytes is passed to the constructor. The
 * character limit is derived from that size as half the bytes minus one. The Value setter enforces
 * the limit. ToUnmanaged copies the string into caller memory with CpyStringToHGlobalUni, bounded
 * by the buffer's character count. FromUnmanaged reads it back with Marshal.PtrToStringUni. Both
 * conversions run the base-class conversion first and log failures before rethrowing them.
 */
#region USER NAME SPACE

using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;

#endregion

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// <para>単純文字列の個別情報構造体</para>
    /// </summary>
    public class CIwCCD_String : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// Starts as String.Empty, so reads and ToUnmanaged see an empty string until Value is
        /// assigned.
        /// </summary>
        private string _value;
        /// <summary>
        /// Character limit derived from the byte size. It can be negative for very small sizes, as
        /// shown at the constructor.
        /// </summary>
        private Int32 _valueMaxLen;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>単純文字列</para>
        /// <para>設定の最大文字数は ValueMaxLen プロパティで取得かつ、設定してください</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が文字数の最大値を超えたとき</exception>
        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                // Compares the UTF-16 character count against the limit. Example: with i_size 64
                // the limit is 31, so 31 characters pass and 32 throw. A null value fails at
                // .Length.
                if (value.Length <= this._valueMaxLen)
                {
                    this._value = value;
                }
                else
                {
                    // ログ出力
                    Object[] logParams = { "Value", this._valueMaxLen };
                    CDtDefines.LOGGER.LogError("{0}は{1}文字以下である必要があります", logParams);

                    // The stored value is unchanged when this throws.
                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// <para>変数としての最大長を返します</para>
        /// </summary>
        public UInt32 ValueMaxLen
        {
            get
            {
                return (UInt32)this._valueMaxLen;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <param name="i_size">個別情報の境界値</param>
        public CIwCCD_String(UInt32 i_size)
        {
            Exception exLast = null;

            try
            {
                // 公開プロパティの初期化
                this._value = String.Empty;

                this.UnmanagedDataSize = i_size;
                // Two bytes per UTF-16 character, minus one for the terminator. Example: 64 bytes
                // gives 32 - 1 = 31. With i_size 0 or 1 the result is -1, so even an empty string
                // fails the setter's check.
                this._valueMaxLen = (int)(i_size / 2) - 1;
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
        /// <exception cref="CIwMarshalException">Marshlling is failed.</exception>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public override unsafe void ToUnmanaged(void* o_ptrToUnmanagedData)
        {
            CIwMarshalException exLastMarshl = null;
            OutOfMemoryException exLastArg = null;
            Exception exLast = null;

            try
            {
                // 基本クラスの ToUnmanaged() を実施する
                base.ToUnmanaged(o_ptrToUnmanagedData);

                // The destination is treated as 16-bit chars. UnmanagedDataSize / 2 passed
                // alongside it turns the byte size into a character count, e.g. 64 bytes becomes
                // 32 characters.
                char* ptrCast = (char*)o_ptrToUnmanagedData;

                // 個別構造項目のコピー
                try
                {
                    // 公開プロパティの値 -> 非マネージド構造体に仕込む
                    // このクラスはユニコードに対応しているので CpyStringToHGlobalUni を使う
                    CpyStringToHGlobalUni(_value, (int)(UnmanagedDataSize/2), ptrCast);
                }
                catch (OutOfMemoryException ofEx)
                {
                    exLastArg = ofEx;
                    CDtDefines.LOGGER.LogErrorException(exLastArg);
                    // OutOfMemoryException keeps its original type and is only logged.
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);

                    // Other failures are wrapped, so callers catch CIwMarshalException with the
                    // original error in InnerException.
                    exLastMarshl = new CIwMarshalException(ex);

                    // ログ出力
                    Object[] logParams = { exLastMarshl.Message, exLastMarshl.InnerException };
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", logParams);

                    // After this, the outer catch logs the wrapper once more and rethrows it with
                    // a bare throw.
                    throw exLastMarshl;
                }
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

                // Marshal.PtrToStringUni reads 16-bit characters up to the first null character.
                // The result is assigned to the field directly, so the setter's limit is not
                // applied on read.
                char* ptrCast = (char*)i_ptrToUnmanagedData;

                // 個別構造項目のコピー
                IntPtr ptr = new IntPtr(ptrCast);

                // 非マネージド構造体から取り出した値 -> 公開プロパティに仕込む
                // このクラスはユニコードに対応しているので Marshal.PtrToStringUni を使う
                _value = Marshal.PtrToStringUni(ptr);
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
            // The printed limit is the derived character count, not the byte size given to the
            // constructor.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} Value: {1} ValueMaxLen: {2}",
                                            base.ToString(),
                                            this.Value,
                                            this.ValueMaxLen);

            return toReturn;
        }

        #endregion
    }
}
