using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility
{
    /// <summary>
    /// NATIVE APIの定義
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// <para>２つのバッファの比較</para>
        /// <para>msvcrt.dllを参照する。</para>
        /// </summary>
        /// <param name="i_b1">比較するバッファ1</param>
        /// <param name="i_b2">比較するバッファ2</param>
        /// <param name="i_count">比較するサイズ</param>
        [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern System.IntPtr memcmp(byte[] i_b1, byte[] i_b2, System.IntPtr i_count);

        /// <summary>
        /// <para>メモリブロックのサイズを算出</para>
        /// </summary>
        /// <param name="i_hMem">グローバルメモリオブジェクトのハンドル</param>
        /// <returns>メモリブロックのバイト単位のサイズ</returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern System.UIntPtr GlobalSize(System.IntPtr i_hMem);
    }
}
