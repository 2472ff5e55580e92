/*
 * Base class for managed copies of native structures; it tracks how many bytes the native form
 * takes. ToUnmanaged zero-fills that many bytes and FromUnmanaged only rejects null, so derived
 * classes call the base method first and then handle their own fields. The static helpers copy
 * strings into fixed-size native buffers, cutting them to fit and always ending them with a
 * terminator. The UTF-16 helper copies one char at a time. The ANSI helper goes through a
 * temporary HGlobal copy, with safe_strlen limiting how many bytes it takes.
 */
using System;

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// CCDSDKにて利用する構造体を定義する抽象クラス。
    /// </summary>
    [Serializable]
    public abstract class CIwAbstractCCDData
    {
        #region フィールド

        /// <summary>
        /// アンマネージで利用するデータのサイズを格納するデータ領域です。
        /// </summary>
        private uint _unmanagedDataSize;

        #endregion フィールド

        #region プロパティ

        /// <summary>
        /// アンマネージで利用するデータのサイズを設定または取得します。
        /// </summary>
        /// <remarks>
        /// このプロパティは対応するアンマネージの構造体のプロパティである’UnmanagedDataSize’を意図して定義しています。
        /// </remarks>
        public virtual uint UnmanagedDataSize
        {
            get
            {
                return _unmanagedDataSize;
            }

            // The value is stored without any check. Derived classes may override the property to
            // compute the size instead.
            set
            {
                _unmanagedDataSize = value;
            }
        }
        
        #endregion プロパティ

        #region メソッド
        /// <summary>
        /// クラスのインスタンスを初期化します。
        /// </summary>
        protected CIwAbstractCCDData()
        {
        }

        /// <summary>
        /// インスタンスの情報を文字列に変換して返します。
        /// </summary>
        /// <returns>インスタンスの情報。</returns>
        public override string ToString()
        {
            // The size is read through the property, so an overridden size appears here.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "UnmanagedDataSize: {0}", UnmanagedDataSize);
        }

        /// <summary>
        /// マネージのデータをアンマネージの領域へ変換します。
        /// </summary>
        /// <remarks>
        /// 基本クラスでは領域のUnmanagedDataSizeバイトを0で埋めます。派生クラスは先にこれを呼び、
        /// 各項目を書き込みます。
        /// </remarks>
        /// <param name="o_ptrToUnmanagedData">UnmanagedDataSizeバイト以上のアンマネージの領域</param>
        /// <exception cref="ArgumentNullException">領域がnullのとき</exception>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        public virtual unsafe void ToUnmanaged(void* o_ptrToUnmanagedData)
        {
            if (o_ptrToUnmanagedData == null)
            {
                throw new ArgumentNullException("o_ptrToUnmanagedData");
            }

            // 書き込まれない残りの部分(終端や予約領域)を0にしておく
            byte* ptrByte = (byte*)o_ptrToUnmanagedData;
            // The size is read once, so an override that computes the size runs a single time. A
            // size of 0 writes nothing.
            uint size = UnmanagedDataSize;
            // The caller must supply at least size bytes. For example, 72 clears bytes 0 through
            // 71.
            for (uint index = 0; index < size; index++)
            {
                ptrByte[index] = 0;
            }
        }

        /// <summary>
        /// アンマネージの領域からマネージのデータへ変換します。
        /// </summary>
        /// <param name="i_ptrToUnmanagedData">アンマネージの領域</param>
        /// <exception cref="ArgumentNullException">領域がnullのとき</exception>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        public virtual unsafe void FromUnmanaged(void* i_ptrToUnmanagedData)
        {
            if (i_ptrToUnmanagedData == null)
            {
                // Derived classes read their fields only after this null check passes.
                throw new ArgumentNullException("i_ptrToUnmanagedData");
            }
        }

        /// <summary>
        /// 文字列をUnicode(UTF-16)でアンマネージの領域へ終端付きでコピーします。
        /// </summary>
        /// <param name="i_value">コピーする文字列(nullは空文字列として扱う)</param>
        /// <param name="i_length">領域の文字数(終端を含む)</param>
        /// <param name="o_ptrDest">コピー先の領域</param>
        protected static unsafe void CpyStringToHGlobalUni(string i_value, int i_length, char* o_ptrDest)
        {
            // With no room even for a terminator, nothing is written.
            if (i_length <= 0)
            {
                return;
            }

            // A null string becomes empty, so only the terminator is written.
            string value = i_value ?? string.Empty;

            // 領域に収まらない分は切り捨て、最後の1文字分は終端にする
            int copyLength = Math.Min(value.Length, i_length - 1);
            // For example, "ABCDE" with i_length 4 gives copyLength 3, so "ABC" is copied.
            for (int index = 0; index < copyLength; index++)
            {
                o_ptrDest[index] = value[index];
            }
            // copyLength is at most i_length - 1, so the terminator always lands inside the
            // buffer.
            o_ptrDest[copyLength] = '\0';
        }

        /// <summary>
        /// 文字列をAnsi(システムの既定のコードページ)でアンマネージの領域へ終端付きでコピーします。
        /// </summary>
        /// <param name="i_value">コピーする文字列(nullは空文字列として扱う)</param>
        /// <param name="i_size">領域のバイト数(終端を含む)</param>
        /// <param name="o_ptrDest">コピー先の領域</param>
        /// <exception cref="OutOfMemoryException">変換用のメモリが確保できないとき</exception>
        protected static unsafe void CpyStringToHGlobalAnsi(string i_value, uint i_size, sbyte* o_ptrDest)
        {
            // Returning here keeps i_size - 1 from wrapping around to uint.MaxValue.
            if (i_size == 0)
            {
                return;
            }

            // This allocates a terminated native copy in the system default ANSI code page.
            IntPtr ptrAnsi = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(i_value ?? string.Empty);
            // The finally block frees the temporary buffer even if the copy throws.
            try
            {
                sbyte* ptrSource = (sbyte*)ptrAnsi.ToPointer();

                // 領域に収まらない分は切り捨て、最後の1バイトは終端にする
                ulong copySize = safe_strlen(ptrSource, i_size - 1);
                // For example, "ABCDE" with i_size 4 gives copySize 3, so the destination gets
                // "ABC" and then 0.
                for (ulong index = 0; index < copySize; index++)
                {
                    o_ptrDest[index] = ptrSource[index];
                }
                // copySize is at most i_size - 1, so the terminator fits in the buffer.
                o_ptrDest[copySize] = 0;
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrAnsi);
            }
        }

        /// <summary>
        /// 終端までのバイト数を、指定の最大バイト数を上限として数えます。
        /// </summary>
        /// <param name="i_ptrString">終端付きのAnsi文字列</param>
        /// <param name="i_maxSize">数える最大バイト数</param>
        /// <returns>終端までのバイト数。最大バイト数までに終端がなければ最大バイト数</returns>
        protected static unsafe ulong safe_strlen(sbyte* i_ptrString, ulong i_maxSize)
        {
            // Counts bytes until the first zero or until i_maxSize is reached. For example, "AB"
            // with max 10 gives 2, and "ABCDE" with max 3 gives 3.
            ulong length = 0;
            // The bound is tested first, so no byte at or beyond i_maxSize is ever read. A max of
            // 0 returns 0 without reading.
            while (length < i_maxSize && i_ptrString[length] != 0)
            {
                length++;
            }
            return length;
        }
        #endregion メソッド

}
}
