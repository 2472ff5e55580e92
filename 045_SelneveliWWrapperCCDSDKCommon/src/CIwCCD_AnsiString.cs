/*
 * Wraps a single ANSI string whose native buffer size is chosen by the caller through the
 * constructor. That size serves both as UnmanagedDataSize and as the byte bound for validation.
 * The Value setter converts the string to ANSI bytes to measure it and rejects it unless the
 * measured length is below the bound, leaving room for a terminator. ToUnmanaged writes the string
 * into caller memory with CpyStringToHGlobalAnsi. FromUnmanaged reads it back with
 * Marshal.PtrToStringAnsi. Both call the base-class conversion first.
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
    /// <para>Ansi文字列の個別情報構造体</para>
    /// </summary>
    public class CIwCCD_AnsiString : CIwAbstractCCDData
    {
        #region PRIVATE DECLARATION

        /// <summary>
        /// Initialized to String.Empty, so the getter and ToUnmanaged never see null unless it is
        /// set explicitly.
        /// </summary>
        private string _value;
        /// <summary>
        /// Holds the byte bound from the constructor. Unlike the character limits in the fixed-size
        /// records, this counts ANSI bytes including the terminator.
        /// </summary>
        private Int32 _valueMaxSize;

        #endregion

        #region PUBLIC PROPERTY

        /// <summary>
        /// <para>Ansi 文字列</para>
        /// <para>設定の最大長はコンストラクタの引数 i_size で取得かつ、設定してください</para>
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">値が長さの最大値を超えたとき</exception>
        public unsafe string Value
        {
            get
            {
                return this._value;
            }
            [SecurityPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
            set
            {
                // Marshal.StringToHGlobalAnsi allocates unmanaged memory holding the ANSI form of
                // the string. This lets the check below work in bytes rather than characters, so
                // multibyte characters count by their encoded size.
                IntPtr ptr = Marshal.StringToHGlobalAnsi(value);
                sbyte* ptrChar = (sbyte*)ptr.ToPointer();
                long size = 0;

                // safe_strlen is given the buffer and _valueMaxSize as its bound. Its result is
                // what decides acceptance below.
                size = (long)safe_strlen(ptrChar, (ulong)this._valueMaxSize);

                IntPtr freePtr = new IntPtr(ptrChar);
                // The temporary ANSI copy is released before the comparison, so neither branch has
                // to free it.
                Marshal.FreeHGlobal(freePtr);

                // Strict less-than keeps one byte free for the terminator. Example: with i_size
                // 16, a 15-byte string is stored and a 16-byte one is rejected.
                if (size < this._valueMaxSize)
                {
                    _value = value;
                }
                else
                {
                    // ログ出力
                    Object[] logParams = { "Value", this._valueMaxSize };
                    CDtDefines.LOGGER.LogError("{0}は{1}バイト以下である必要があります", logParams);

                    // The old value is kept when this throws.
                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// <para>変数としての最大長を返します</para>
        /// </summary>
        public UInt32 ValueMaxSize
        {
            get
            {
                // The int bound is cast back to UInt32 to match the constructor's parameter type.
                return (UInt32)this._valueMaxSize;
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <param name="i_size">個別情報の境界値</param>
        public CIwCCD_AnsiString(UInt32 i_size)
        {
            Exception exLast = null;

            try
            {
                // 公開プロパティの初期化
                this._value = String.Empty;

                // The caller's size becomes the native buffer size. ToUnmanaged passes this value
                // as the copy bound.
                this.UnmanagedDataSize = i_size;
                // The uint is cast to int for the comparisons in the setter.
                this._valueMaxSize = (int)i_size;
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

                // The destination is treated as an array of signed bytes, the element type
                // CpyStringToHGlobalAnsi takes. UnmanagedDataSize is passed with it as the byte
                // limit.
                sbyte* ptrCast = (sbyte*)o_ptrToUnmanagedData;

                // 個別構造項目のコピー
                try
                {
                    // 公開プロパティの値 -> 非マネージド構造体に仕込む
                    // このクラスは Ansi 文字列に対応しているので CpyStringToHGlobalAnsi を使う
                    CpyStringToHGlobalAnsi(_value, this.UnmanagedDataSize, ptrCast);
                }
                catch (OutOfMemoryException ofEx)
                {
                    exLastArg = ofEx;
                    CDtDefines.LOGGER.LogErrorException(exLastArg);
                    // OutOfMemoryException is logged and rethrown unwrapped so callers can tell it
                    // apart from marshalling failures.
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);

                    // Any other failure in the copy is wrapped in CIwMarshalException, with the
                    // cause kept as InnerException.
                    exLastMarshl = new CIwMarshalException(ex);

                    // ログ出力
                    Object[] logParams = { exLastMarshl.Message, exLastMarshl.InnerException };
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", logParams);

                    // The wrapped exception is thrown from here, then logged again by the outer
                    // catch and rethrown unchanged.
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

                // Marshal.PtrToStringAnsi reads up to the first null byte. The result is assigned
                // to the field directly, so the setter's size check does not run, and exceptions
                // here are rethrown without CIwMarshalException wrapping.
                sbyte* ptrCast = (sbyte*)i_ptrToUnmanagedData;

                // 個別構造項目のコピー
                IntPtr ptr = new IntPtr(ptrCast);

                // 非マネージド構造体から取り出した値 -> 公開プロパティに仕込む
                // このクラスは Ansi 文字列に対応しているので Marshal.PtrToStringAnsi を使う
                _value = Marshal.PtrToStringAnsi(ptr);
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
            // Value and the byte bound are printed together after the base class text.
            string toReturn = string.Format(CultureInfo.CurrentCulture,
                                            "Base: {0} Value: {1} ValueMaxSize: {2}",
                                            base.ToString(),
                                            this.Value,
                                            this.ValueMaxSize);

            return toReturn;
        }

        #endregion
    }
}
