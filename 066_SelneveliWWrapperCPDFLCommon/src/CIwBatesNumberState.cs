/*
 * Carries the text of the latest Bates number, read from an IW_BATES_NUMBER_STATE block whose
 * first eight bytes hold a pointer to a string. FromUnmanaged copies that string into Contents.
 * FreeUnmanaged releases the native string with Marshal.FreeHGlobal and writes zero into that
 * pointer slot. Because Contents is a managed copy, it keeps its text after the native string is
 * released.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Batesが出力した情報
    /// </summary>
    public partial class CIwBatesNumberState
    {
        private string m_psContents;

        /// <summary>
        /// 現在行われたBatesの通し番号を設定/取得する
        /// </summary>
        /// <value>現在行われたBatesの通し番号</value>
        public string Contents
        {
            get { return m_psContents; }
            set { m_psContents = value; }
        }

        /// <summary>
        /// Batesが出力した情報を指定して、CIwBatesNumberStateクラスを初期化する
        /// </summary>
        /// <param name="i_unmanaged">UnManaged領域CIwBatesNumberState</param>
        public unsafe CIwBatesNumberState(IW_BATES_NUMBER_STATE* i_unmanaged)
        {
            FromUnmanaged(i_unmanaged);
        }

        /// <summary>
        /// 現在の CIwBatesNumberState オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwBatesNumberState オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            String str_return = string.Format(CultureInfo.CurrentCulture, "Contents: {0}",
                                                                              this.Contents);
            return str_return;
        }

        /// <summary>
        /// UnMganed領域の情報を副作用として与えた領域に設定して、CIwBatesNumberStateクラスの状態を設定する
        /// </summary>
        /// <param name="i_unmanaged">UnManaged領域CIwBatesNumberState</param>
        public unsafe void FromUnmanaged(IW_BATES_NUMBER_STATE* i_unmanaged)
        {
            // Reads the first eight bytes of the block as an address. A zero there gives
            // IntPtr.Zero, for which PtrToStringAuto returns null, so Contents becomes null.
            IntPtr ptContent = new IntPtr(*((long*)i_unmanaged));
            // PtrToStringAuto copies characters up to the first null terminator into a new managed
            // string, which is independent of the native memory.
            this.Contents = Marshal.PtrToStringAuto(ptContent);
        }

        /// <summary>
        /// メモリを開放して、ポインタを0に設定する
        /// </summary>
        /// <param name="io_unmanaged">UnMangedのCIwBatesNumberState</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwMarshalException">CIwMarshalExceptionをスローする</exception>
        public static unsafe void FreeUnmanaged(IW_BATES_NUMBER_STATE* io_unmanaged)
        {
            // These locals only carry the caught exception to the throw statements below.
            Exception logException = null;
            CIwMarshalException marshalException = null;

            try
            {
                // Reads the same first-field address that FromUnmanaged uses.
                IntPtr ptContent = new IntPtr(*((long*)io_unmanaged));
                // The native string must have come from the HGlobal allocator. Zeroing the slot
                // afterwards means a later FromUnmanaged on this block gives a null Contents
                // instead of reading released memory.
                Marshal.FreeHGlobal(ptContent);
                *((long*)io_unmanaged) = 0;
            }
            catch (CIwMarshalException exception)
            {
                // A CIwMarshalException passes through unchanged. Any other exception, such as a
                // NullReferenceException from a null block pointer, is wrapped in a new
                // CIwMarshalException below.
                marshalException = exception;
                throw marshalException;
            }
            catch (Exception exception)
            {
                logException = exception;
                throw new CIwMarshalException(logException);
            }
        }
    }
}
