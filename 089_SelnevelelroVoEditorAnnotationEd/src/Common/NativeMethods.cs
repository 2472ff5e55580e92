/*
 * Wraps a few Win32 calls for the editor. It allocates unmanaged memory with GlobalAlloc, fills it
 * from a pointer or a byte array, and releases it through GlobalFree. It also finds the last
 * active popup owned by a WPF window and toggles a window's minimize and maximize box style bits.
 * The allocation helpers return a fixed block that the caller owns and must later pass to
 * FreeMemory; when an exception occurs they free what they allocated, log, and rethrow. The window
 * helpers get the native handle through WindowInteropHelper.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// ネイティブ メソッドクラスを提供します。
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// CIO_Loggerインスタンス　
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /// <summary>
        /// フラグ定数
        /// </summary>
        private const uint GMEM_FIXED = 0x00;

        /// <summary>
        /// メッセージ定数
        /// </summary>
        public const int MB_ICONHAND = 16;

        /// <summary>
        /// 最大化、最小化ボタンの取得に使用する定数
        /// </summary>
        private const int GWL_STYLE = -16;
        /// <summary>
        /// These are single style bits within the GWL_STYLE value: 131072 is 0x20000 and 262144 is
        /// 0x40000. Each can therefore be set with | and cleared with &amp; ~ without disturbing
        /// the other.
        /// </summary>
        private const int WS_MINIMIZEBOX = 131072;
        private const int WS_MAXIMIZEBOX = 262144;

        /// <summary>
        /// GlobalAlloc
        /// </summary>
        /// <param name="i_uFlags">フラグ</param>
        /// <param name="i_dwBytes">サイズ</param>
        [DllImport("kernel32.dll", EntryPoint = "GlobalAlloc", SetLastError = true)]
        private static extern IntPtr GlobalAlloc(uint i_uFlags, UIntPtr i_dwBytes);

        /// <summary>
        /// GlobalFree
        /// </summary>
        /// <param name="i_hMem">cleanup対象</param>
        [DllImport("kernel32.dll", EntryPoint = "GlobalFree", SetLastError = true)]
        private static extern IntPtr GlobalFree(IntPtr i_hMem);

        /// <summary>
        /// CopyMemory
        /// </summary>
        /// <param name="i_hDistnation">コピー先</param>
        /// <param name="i_hSource">コピー元</param>
        /// <param name="i_dwBytes">サイズ</param>
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory", SetLastError = true)]
        private static extern void CopyMemory(IntPtr i_hDistnation, IntPtr i_hSource, UIntPtr i_dwBytes);

        /// <summary>
        /// 最前面のウィンドウを取得
        /// </summary>
        /// <param name="i_windowHandle">ウィンドウハンドル</param>
        /// <returns>最前面ウィンドウハンドル</returns>
        [DllImport("user32.dll", EntryPoint = "GetLastActivePopup", SetLastError = true)]
        public static extern IntPtr GetLastActivePopup(IntPtr i_windowHandle);

        /// <summary>
        /// MessageBox
        /// </summary>
        /// <param name="i_windowHandle">ウィンドウハンドル</param>
        /// <param name="i_text">表示テキスト</param>
        /// <param name="i_caption">キャプションテキスト</param>
        /// <param name="i_type">メッセージボックスの種類</param>
        /// <returns>結果</returns>
        [DllImport("user32", EntryPoint = "MessageBox", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int MessageBox(IntPtr i_windowHandle, string i_text, string i_caption, int i_type);

        /// <summary>
        /// ウィンドウのスタイルを取得
        /// </summary>
        /// <param name="i_windowHandle">ウィンドウハンドル</param>
        /// <param name="i_index">取得取得対象</param>
        /// <returns>判定結果</returns>
        [DllImport("user32", EntryPoint = "GetWindowLong", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetWindowLong(IntPtr i_windowHandle, int i_index);

        /// <summary>
        /// ウィンドウのスタイルを指定
        /// </summary>
        /// <param name="i_windowHandle">ウィンドウハンドル</param>
        /// <param name="i_index">指定対象</param>
        /// <param name="i_value">値</param>
        /// <returns>判定結果</returns>
        [DllImport("user32", EntryPoint = "SetWindowLong", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int SetWindowLong(IntPtr i_windowHandle, int i_index, int i_value);

        /// <summary>
        /// メモリ繰り出し処理。
        /// </summary>
        /// <param name="i_pSource">コピー元</param>
        /// <param name="iLength">サイズ</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr AllocMemoryAndCopyMemoryInIntPtr(IntPtr i_pSource, int iLength)
        {
            // The handle starts as Zero so the catch blocks can call FreeMemory even when
            // GlobalAlloc itself threw, because FreeMemory skips Zero.
            System.IntPtr handle = System.IntPtr.Zero;

            try
            {
                //メモリ繰出し
                handle = GlobalAlloc(GMEM_FIXED, (System.UIntPtr)iLength);
                //メモリコピー
                CopyMemory(handle, i_pSource, (System.UIntPtr)iLength);
            }
            catch (System.OutOfMemoryException e)
            {
                //例外ログ出力
                s_logger.LogErrorException(e);
                // The block is released before rethrowing so no unmanaged memory is left behind
                // when the copy fails. The bare throw keeps the original exception and its stack
                // trace.
                FreeMemory(handle);
                throw;
            }
            catch (System.Exception e)
            {
                //例外ログ出力
                s_logger.LogErrorException(e);
                FreeMemory(handle);
                throw;
            }

            // With GMEM_FIXED the returned value is a direct pointer to iLength bytes holding a
            // copy of the source. The caller owns it and releases it with FreeMemory.
            return handle;
        }

        /// <summary>
        /// メモリ繰り出し処理。
        /// </summary>
        /// <param name="byMemory">コピー元</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr AllocMemoryAndCopyMemoryInByte(byte[] byMemory)
        {
            System.IntPtr handle = System.IntPtr.Zero;

            try
            {
                //メモリ繰出し
                handle = GlobalAlloc(GMEM_FIXED, (System.UIntPtr)(byMemory.Length));

                // Marshal.Copy writes the whole array into the new block. A null array already
                // fails when its Length is read for the allocation; the general catch then logs,
                // calls FreeMemory on Zero (which does nothing), and rethrows.
                System.Runtime.InteropServices.Marshal.Copy(byMemory, 0, handle, byMemory.Length);
            }
            catch (System.OutOfMemoryException e)
            {
                //例外ログ出力
                s_logger.LogErrorException(e);
                FreeMemory(handle);
                throw;
            }
            catch (System.Exception e)
            {
                //例外ログ出力
                s_logger.LogErrorException(e);
                FreeMemory(handle);
                throw;
            }

            return handle;
        }

        /// <summary>
        /// メモリ解放処理。
        /// </summary>
        /// <param name="i_pSource">解放ターゲット</param>
        internal static void FreeMemory(IntPtr i_pSource)
        {
            try
            {
                // Zero is treated as nothing to free. This lets the allocation helpers call this
                // method from their catch blocks before anything was allocated.
                if (i_pSource == System.IntPtr.Zero)
                {
                    return;
                }

                //メモリ解放
                GlobalFree(i_pSource);
            }
            catch (Exception exception)
            {
                //メモリ解放できない場合
                s_logger.LogErrorException(exception);
                // Any exception from the release is logged and then rethrown to the caller.
                throw;
            }
        }

        /// <summary>
        /// TopウィンドウのハンドルをWindowからするメソッドです。
        /// </summary>
        /// <param name="i_window">WindowのHandl</param>
        /// <returns>TopウィンドウのHandle</returns>
        public static IntPtr GetTopWindowHandle(Window i_window)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, null, null);
                IntPtr handle = System.IntPtr.Zero;
                // A null window yields Zero instead of an exception.
                if (i_window != null)
                {
                    //WPFコントロールからハンドルを取得
                    WindowInteropHelper helper = new WindowInteropHelper(i_window);
                    // GetLastActivePopup returns the most recently active popup owned by the
                    // window, or the window's own handle when it owns none.
                    handle = NativeMethods.GetLastActivePopup(helper.Handle);
                }

                return handle;
            }
            catch (Exception exception)
            {
                //ログ出力
                s_logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ウィンドウの表示コントロール設定をするメソッドです。
        /// </summary>
        /// <param name="i_window">ウィンドウ</param>
        /// <param name="i_isMaximizable">最大化ボタン表示フラグ</param>
        /// <param name="i_isMinimizable">最小化ボタン表示フラグ</param>
        /// <returns>結果</returns>
        internal static bool SetWindowControl(Window i_window, bool i_isMaximizable, bool i_isMinimizable)
        {
            // The result is true only when SetWindowLong returns a nonzero value. A null window or
            // a missing entry point leaves it false.
            bool result = false;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", i_window, i_isMaximizable, i_isMinimizable);
                if (i_window != null)
                {
                    // Example: with both boxes currently set and arguments (false, true), 0x40000
                    // is cleared and 0x20000 stays set. Only the maximize box is removed, and all
                    // other style bits pass through unchanged.
                    int windowLong = 0;
                    WindowInteropHelper helper = new WindowInteropHelper(i_window);

                    // 現在のスタイルを取得する
                    windowLong = GetWindowLong(helper.Handle, GWL_STYLE);

                    // 最大化ボタン
                    if (i_isMaximizable)
                    {
                        // 現在のスタイルに最大化を有効にするフラグを立てる 
                        windowLong = windowLong | WS_MAXIMIZEBOX;
                    }
                    else
                    {
                        // 現在のスタイルから最大化のフラグを落とす 
                        windowLong = windowLong & (~WS_MAXIMIZEBOX);
                    }

                    // 最小化ボタン
                    if (i_isMinimizable)
                    {
                        // 現在のスタイルに最小化を有効にするフラグを立てる 
                        windowLong = windowLong | WS_MINIMIZEBOX;
                    }
                    else
                    {
                        // 現在のスタイルから最小化のフラグを落とす 
                        windowLong = windowLong & (~WS_MINIMIZEBOX);
                    }

                    // スタイルを設定する
                    if (!SetWindowLong(helper.Handle, GWL_STYLE, windowLong).Equals(0))
                    {
                        // SetWindowLong returns the previous style value, so nonzero is treated as
                        // success here.
                        result = true;
                    }
                }
            }
            catch (System.EntryPointNotFoundException e)
            {
                // A missing entry point is logged and swallowed, and the method returns false
                // instead of throwing. Any other exception propagates, because this is the only
                // catch.
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
    }
}
