using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// Windowsのキーボード入力を監視するクラス（低レベルキーボードフック）
    /// </summary>
    /// <remarks>
    /// A key pressed while the left mouse button is held (a drag in progress) raises KeyPushedWithDragging
    /// with that key; releasing that key raises ReleaseDragging. The gadgets use it to come near the cursor
    /// or to the front while a file is dragged. Events are raised on the dispatcher given to the
    /// constructor; the hook itself is called on the thread that installed it, which must pump messages.
    /// </remarks>
    internal sealed class CDtWindowsEventMonitor : IDisposable
    {
        #region 定数

        /// <summary>低レベルキーボードフック</summary>
        private const int WH_KEYBOARD_LL = 13;

        /// <summary>キー押下</summary>
        private const int WM_KEYDOWN = 0x0100;

        /// <summary>キー解放</summary>
        private const int WM_KEYUP = 0x0101;

        /// <summary>キー押下（Alt等）</summary>
        private const int WM_SYSKEYDOWN = 0x0104;

        /// <summary>キー解放（Alt等）</summary>
        private const int WM_SYSKEYUP = 0x0105;

        /// <summary>マウス左ボタン</summary>
        private const int VK_LBUTTON = 0x01;

        /// <summary>モジュールID</summary>
        private const string s_moduleId = "TPM";

        #endregion

        #region メンバ変数

        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>イベントを通知するディスパッチャ</summary>
        private readonly Dispatcher m_dispatcher;

        /// <summary>フックプロシージャ（GCに回収されないよう保持する）</summary>
        private readonly NativeMethods.LowLevelKeyboardProc m_hookProc;

        /// <summary>フックハンドル</summary>
        private IntPtr m_hookHandle = IntPtr.Zero;

        /// <summary>ドラッグ中に押されたキー（なしは Key.None）</summary>
        private Key m_pushedKey = Key.None;

        #endregion

        /// <summary>
        /// フックのイベント
        /// </summary>
        public event EventHandler<CDtHookEventArgs> OnWindowsHookEvent;

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ（フックを設定する）
        /// </summary>
        /// <param name="i_dispatcher">イベントを通知するディスパッチャ</param>
        public CDtWindowsEventMonitor(Dispatcher i_dispatcher)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_dispatcher = i_dispatcher;
                m_hookProc = new NativeMethods.LowLevelKeyboardProc(hookCallback);

                using (Process process = Process.GetCurrentProcess())
                using (ProcessModule module = process.MainModule)
                {
                    m_hookHandle = NativeMethods.SetWindowsHookEx(WH_KEYBOARD_LL, m_hookProc, NativeMethods.GetModuleHandle(module.ModuleName), 0);
                }

                // Without the hook the gadgets simply do not follow the cursor; the tray keeps running.
                if (m_hookHandle == IntPtr.Zero)
                {
                    s_logger.LogError("SetWindowsHookEx failed. LastWin32Error=[{0}]", Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// フックプロシージャ
        /// </summary>
        private IntPtr hookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                int message = wParam.ToInt32();
                int virtualKey = Marshal.ReadInt32(lParam);
                Key key = KeyInterop.KeyFromVirtualKey(virtualKey);

                if (message == WM_KEYDOWN || message == WM_SYSKEYDOWN)
                {
                    // Only a key pressed during a drag counts; auto-repeat of the same key is passed on too,
                    // and the gadget manager ignores a repeat of the key it is already showing for.
                    if ((NativeMethods.GetAsyncKeyState(VK_LBUTTON) & 0x8000) != 0)
                    {
                        m_pushedKey = key;
                        raise(DtHookEventType.KeyPushedWithDragging, key);
                    }
                }
                else if (message == WM_KEYUP || message == WM_SYSKEYUP)
                {
                    if (m_pushedKey != Key.None && m_pushedKey == key)
                    {
                        m_pushedKey = Key.None;
                        raise(DtHookEventType.ReleaseDragging, key);
                    }
                }
            }

            return NativeMethods.CallNextHookEx(m_hookHandle, nCode, wParam, lParam);
        }

        /// <summary>
        /// イベントをディスパッチャ上で発行する（フックを待たせない）
        /// </summary>
        private void raise(DtHookEventType i_eventType, Key i_key)
        {
            EventHandler<CDtHookEventArgs> handler = OnWindowsHookEvent;
            if (handler == null)
            {
                return;
            }

            CDtHookEventArgs args = new CDtHookEventArgs(i_eventType, i_key);
            if (m_dispatcher != null)
            {
                m_dispatcher.BeginInvoke(new Action(() => handler(this, args)));
            }
            else
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// フックを解除する
        /// </summary>
        public void Dispose()
        {
            if (m_hookHandle != IntPtr.Zero)
            {
                NativeMethods.UnhookWindowsHookEx(m_hookHandle);
                m_hookHandle = IntPtr.Zero;
            }
            OnWindowsHookEvent = null;
        }

        #endregion

        /// <summary>
        /// ネイティブメソッドの宣言
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>低レベルキーボードフックのプロシージャ</summary>
            public delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);

            [DllImport("user32.dll", SetLastError = true)]
            public static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

            [DllImport("user32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool UnhookWindowsHookEx(IntPtr hhk);

            [DllImport("user32.dll")]
            public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

            [DllImport("user32.dll")]
            public static extern short GetAsyncKeyState(int vKey);

            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr GetModuleHandle(string lpModuleName);
        }
    }
}
