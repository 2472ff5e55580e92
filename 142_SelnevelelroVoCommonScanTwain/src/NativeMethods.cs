using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// Win32 APIの宣言(DLLの動的ロード、スキャンウィンドウのスタイル変更)とTWAINメッセージ定数
    /// </summary>
    internal static class NativeMethods
    {
        #region 定数
        /// <summary>GetWindowLong/SetWindowLongのウィンドウスタイル指定</summary>
        internal const int GWL_STYLE = -16;
        /// <summary>ポップアップウィンドウスタイル</summary>
        internal const uint WS_POPUP = 0x80000000;
        /// <summary>子ウィンドウスタイル</summary>
        internal const uint WS_CHILD = 0x40000000;

        /// <summary>MSG_NULL: ソースから通知することがない</summary>
        internal const ushort MSG_NULL = 0x0000;
        /// <summary>MSG_XFERREADY: 画像の転送準備ができた</summary>
        internal const ushort MSG_XFERREADY = 0x0101;
        /// <summary>MSG_CLOSEDSREQ: ソースがUIを閉じるよう求めた</summary>
        internal const ushort MSG_CLOSEDSREQ = 0x0102;
        /// <summary>MSG_CLOSEDSOK: ソースのUIでOKが押された(設定のみのUI)</summary>
        internal const ushort MSG_CLOSEDSOK = 0x0103;
        #endregion

        #region kernel32
        /// <summary>
        /// DLLをロードする。失敗時は無効なハンドル(IsInvalid)を返し、GetLastWin32Errorに理由が残る。
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern SafeHandleLoadLibrary LoadLibrary(string lpFileName);

        /// <summary>
        /// ロード済みDLLのエクスポート関数のアドレスを返す。見つからない場合はIntPtr.Zero。
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern IntPtr GetProcAddress(SafeHandleLoadLibrary hModule, string lpProcName);

        /// <summary>
        /// DLLを解放する。
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool FreeLibrary(IntPtr hModule);
        #endregion

        #region user32
        /// <summary>
        /// ウィンドウ情報を取得する。
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// ウィンドウ情報を設定する。戻り値は以前の値(失敗時は0)。
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// 親ウィンドウを変更する。
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        #endregion
    }
}
