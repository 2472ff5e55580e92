/*
 * Wraps a window handle stored as a long so it can be passed wherever WinForms expects an
 * IWin32Window owner. Zero means no owner. A value that does not fit the process's pointer size is
 * logged and also reported as IntPtr.Zero.
 */
using System;
using System.Windows.Forms;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// オーナーウィンドウのハンドル情報クラス
    /// </summary>
    internal class CDtOwnerWindowInfo : IWin32Window
    {
        /// <summary> Logger </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MST");

        /// <summary>
        /// オーナーウィンドウのハンドル値
        /// </summary>
        public long OwnerWindowHandle
        {
            get;
            set;
        }

        /// <summary>
        /// オーナーウィンドウのハンドル
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                IntPtr handle = IntPtr.Zero;
                if (OwnerWindowHandle != 0L)
                {
                    try
                    {
                        // In a 32-bit process the IntPtr constructor throws OverflowException for
                        // values outside the Int32 range, which the catch below turns into a
                        // logged zero handle.
                        handle = new IntPtr(OwnerWindowHandle);
                    }
                    catch (OverflowException exception)
                    {
                        m_logger.LogErrorException(exception);
                    }
                }
                return handle;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_windowHandle">オーナーウィンドウのハンドル値</param>
        public CDtOwnerWindowInfo(long i_windowHandle)
        {
            OwnerWindowHandle = i_windowHandle;
        }
    }
}
