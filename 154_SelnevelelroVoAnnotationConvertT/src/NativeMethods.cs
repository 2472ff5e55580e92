using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    /// <summary>
    /// AnnotationConvertToolで使用するWin32 APIの呼出し部
    /// </summary>
    internal static class NativeMethods
    {
        #region user32

        /// <summary>
        /// 指定したプロセスがフォアグラウンドウィンドウを設定できるようにする (-1: ASFW_ANY, すべてのプロセス)。
        /// A second start calls it before it asks the running tool to activate its window.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool AllowSetForegroundWindow(int dwProcessId);

        #endregion
    }
}
