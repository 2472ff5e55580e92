/*
 * Owns a Win32 global memory handle that holds a DEVMODE structure, locking it on demand to hand
 * out a pointer and unlocking and freeing it when the SafeHandle is released. The raw memory
 * handle is stored in _hDevMode through the write-only HDevMode property, while the base class's
 * handle field holds the pointer returned by GlobalLock. HDevMode must be set before GetDevMode is
 * called. IsInvalid stays true until then, so the runtime does not call ReleaseHandle for an empty
 * instance. Failures are logged, and out-of-memory error codes are raised as OutOfMemoryException.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// DEVMODE構造体用SafeHandleクラス
    /// </summary>
    internal class CDtDevModeHandle : SafeHandle
    {
        /// <summary>OUT OF MEMORYエラーコード</summary>
        private static readonly int[] OUT_OF_MEMORY_ERROR_CODES = new int[] { NativeMethods.ERROR_NOT_ENOUGH_MEMORY, NativeMethods.ERROR_OUTOFMEMORY };

        #region Private変数

        /// <summary>DEVMODE構造体ポインタハンドル</summary>
        private IntPtr _hDevMode = IntPtr.Zero;

        #endregion Private変数
        #region プロパティ

        /// <summary>
        /// DEVMODE構造体ポインタハンドル
        /// </summary>
        public IntPtr HDevMode { set { _hDevMode = value; } }

        #endregion プロパティ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public CDtDevModeHandle()
            : base(IntPtr.Zero, true)
        {
            // The base constructor is told it owns the handle, so ReleaseHandle runs on dispose or
            // finalization once IsInvalid turns false. The catches only log and rethrow, so the
            // caller still gets the original exception.
            try
            {
                this.handle = IntPtr.Zero;
                _hDevMode = IntPtr.Zero;
            }
            // Rethrow のみだから FxCopの標準設定では検出対象から除外されている。
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// DEVMODE構造体ポインタを返します。
        /// </summary>
        /// <returns>DEVMODE構造体ポインタ</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public IntPtr GetDevMode()
        {
            // The pointer is locked at most once. When handle is already set, the cached pointer
            // is returned without another GlobalLock, so repeated calls add no further locks.
            if (handle == IntPtr.Zero)
            {
                // With no memory handle assigned, the method returns IntPtr.Zero instead of
                // throwing.
                if (_hDevMode != IntPtr.Zero)
                {
                    // ハンドルからポインタを取得する
                    this.handle = NativeMethods.GlobalLock(_hDevMode);
                    // 取得できなかった場合は情けなく落ちる
                    if (handle == IntPtr.Zero)
                    {
                        // The last Win32 error decides the exception type: out-of-memory codes
                        // become OutOfMemoryException, anything else becomes
                        // InvalidOperationException.
                        int lastError = Marshal.GetLastWin32Error();
                        // out of memory error
                        if (Array.IndexOf(OUT_OF_MEMORY_ERROR_CODES, lastError) > -1)
                        {
                            string errorMsg = string.Format(CultureInfo.InvariantCulture,
                                "OutOfMemory at GlobalLock() : LastError={0}",
                                lastError);
                            CDtDefines.Logger.LogError(errorMsg, null);
                            throw new OutOfMemoryException(errorMsg);
                        }
                        throw new InvalidOperationException("GlobalLock");
                    }
                }
            }
            return this.handle;
        }

        /// <summary>
        /// ハンドルを解放します。
        /// </summary>
        /// <returns>true=解放ok, false=解放ng</returns>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        protected override bool ReleaseHandle()
        {
            // result is never set to false, so the method returns true unless one of the throws
            // below is reached.
            bool result = true;

            // DEVMODE構造体ポインタハンドルが存在する場合
            if (IntPtr.Zero != _hDevMode)
            {
                // もしmemoryがlockされていたら unlocks し続ける。
                uint flags = NativeMethods.GlobalFlags(_hDevMode);
                // GlobalFlags signals a handle it does not recognise with GMEM_INVALID_HANDLE;
                // that case throws instead of returning false.
                if (flags == NativeMethods.GMEM_INVALID_HANDLE)
                {
                    int lastError = Marshal.GetLastWin32Error();
                    // out of memory error
                    if (Array.IndexOf(OUT_OF_MEMORY_ERROR_CODES, lastError) > -1)
                    {
                        string errorMsg = string.Format(CultureInfo.InvariantCulture,
                            "OutOfMemory at GlobalFlags() : LastError={0}",
                            lastError);
                        CDtDefines.Logger.LogError(errorMsg, null);
                        throw new OutOfMemoryException(errorMsg);
                    }
                    string invalidHandleErrorMessage = string.Format(CultureInfo.InvariantCulture,
                        "Invalid Handle({0})",
                        _hDevMode);
                    CDtDefines.Logger.LogError(invalidHandleErrorMessage);
                    throw new ArgumentException(invalidHandleErrorMessage);
                }
                else if ((flags & NativeMethods.GMEM_DISCARDED) != NativeMethods.GMEM_DISCARDED)     // If GMEM_DISCARDED memory doesn't have to release.
                {
                    // 解放できるまでぐるぐる回す
                    for (uint lockCount = (flags & 0xff); lockCount > 0; lockCount--)
                    {
                        // The low byte of the flags is the lock count, so flags of 0x0002 run this
                        // loop twice. A false return with last error 0 means the block has just
                        // become unlocked, so only a non-zero error counts as failure. Such
                        // failures are logged and the loop carries on, except for out-of-memory
                        // codes, which throw.
                        if (!NativeMethods.GlobalUnlock(_hDevMode))
                        {
                            int unlockError = Marshal.GetLastWin32Error();
                            if (0 != unlockError)
                            {
                                // out of memory error
                                if (Array.IndexOf(OUT_OF_MEMORY_ERROR_CODES, unlockError) > -1)
                                {
                                    string errorMsg = string.Format(CultureInfo.InvariantCulture,
                                        "OutOfMemory at GlobalUnlock() : LastError={0}",
                                        unlockError);
                                    CDtDefines.Logger.LogError(errorMsg, null);
                                    throw new OutOfMemoryException(errorMsg);
                                }
                                string errorMsg2 = string.Format(CultureInfo.InvariantCulture,
                                    "Failed to GlobalUnlock : LastError={0}",
                                    unlockError);
                                CDtDefines.Logger.LogError(errorMsg2, null);
                            }
                        }
                    }

                    // 領域を解放する
                    if (NativeMethods.GlobalFree(_hDevMode) != IntPtr.Zero)
                    {
                        // GlobalFree returns null on success, so a non-null result marks failure.
                        // Failures other than out-of-memory are only logged, and the fields below
                        // are still cleared.
                        int freeError = Marshal.GetLastWin32Error();
                        // out of memory error
                        if (Array.IndexOf(OUT_OF_MEMORY_ERROR_CODES, freeError) > -1)
                        {
                            string errorMsg = string.Format(CultureInfo.InvariantCulture,
                                "OutOfMemory at GlobalFree() : LastError={0}",
                                freeError);
                            CDtDefines.Logger.LogError(errorMsg, null);
                            throw new OutOfMemoryException(errorMsg);
                        }
                        string errorMsg2 = string.Format(CultureInfo.InvariantCulture,
                            "Failed to GlobalFree : LastError={0}",
                            freeError);
                        CDtDefines.Logger.LogError(errorMsg2, null);
                    }

                    // Clearing both fields makes IsInvalid true and makes GetDevMode return zero.
                    // This runs only in the not-discarded branch; for discarded memory, both
                    // fields keep their values.
                    _hDevMode = IntPtr.Zero;
                    this.handle = IntPtr.Zero;
                }
            }
            return result;
        }

        /// <summary>
        /// 変数の内容を文字列で返します。
        /// </summary>
        /// <returns>String変換したインスタンス</returns>
        public override string ToString()
        {
            // Shows both the locked pointer and the memory handle, so log output tells whether a
            // lock has been taken.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} handle: {1} _hDevMode: {2}", base.ToString(), this.handle, _hDevMode);
        }

        /// <summary>
        /// ハンドル取得可否を取得します
        /// </summary>
        public override bool IsInvalid
        {
            // Invalid once the SafeHandle is closed or while no memory handle has been assigned;
            // the locked pointer in handle plays no part in this test.
            [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get { return IsClosed || _hDevMode == IntPtr.Zero; }
        }
    }
}
