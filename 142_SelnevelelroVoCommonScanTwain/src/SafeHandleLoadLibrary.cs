/*
 * SafeHandle wrapper for a loaded module handle that is released with FreeLibrary, so the library
 * is freed by the runtime's handle release. It derives from SafeHandleZeroOrMinusOneIsInvalid and
 * passes true as ownsHandle. As a result, release runs only for a handle other than 0 or -1, and
 * at most once.
 */
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;
using Microsoft.Win32.SafeHandles;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    #region Interface

    /// <summary>
    /// RAII(Resource Acquisition Is Initialization:資源獲得ﾊﾟﾀｰﾝ)  
    /// Windowsカーネルオブジェクト(SafeFileHandleやSafeProcessHandle等）で使用されている
    /// 信頼できるハンドルクラスです。
    /// unmanagedリソースを利用するメソッドは、Thread.Abort等の非同期例外が突然発
    /// 生する可能性があるため利用しないでください。
    /// SafeHandle:
    /// －特定のハンドルが不要になったとき、ReleaseHandle()を呼ぶのは保証される
    /// －複数スレッド上で動作している時、ReleaseHandle()が２回呼ばれるのは回避される
    /// ことが保証される。
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, UnmanagedCode = true)]
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
    public class SafeHandleLoadLibrary : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private SafeHandleLoadLibrary()
            : base(true)
        {
        }

        /// <summary>
        /// ハンドルの解放を行う。
        /// </summary>
        /// <returns>false--> handle cleanup failed</returns>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            // The boolean from FreeLibrary is returned as is; false tells the runtime the release
            // failed, and the handle is not released again.
            return NativeMethods.FreeLibrary(handle);
        }
    }

    #endregion
}
