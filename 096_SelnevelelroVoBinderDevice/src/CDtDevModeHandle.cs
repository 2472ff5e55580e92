/*
 * Wraps a movable global memory block that holds a device mode structure as a SafeHandle. The
 * caller stores the block in HDevMode. GetDevMode locks it with GlobalLock, keeps the pointer in
 * the inherited handle field and returns that cached pointer on later calls. IsInvalid looks only
 * at the stored block, so the SafeHandle machinery calls ReleaseHandle on dispose or finalization
 * whenever HDevMode is set, even if the block was never locked. ReleaseHandle reads the block's
 * flags and, unless the block is discarded, unlocks it as many times as its lock count, frees it
 * with GlobalFree and clears both fields.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Globalization;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>デバイスモード構造体のハンドルクラス</summary>
    public class CDtDevModeHandle : SafeHandle
    {

        /// <summary>デバイスモード構造体のハンドルクラスを初期化する。</summary>
        /// <exception cref="CIwException">対象となるクラスの初期化に失敗した。</exception>
        /// <exception cref="System.Security.SecurityException">呼び出し元に必要なアクセス許可がありません。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public CDtDevModeHandle()
            : base(IntPtr.Zero, true)
        {
            // The try only guards two plain assignments. Its handlers rethrow OutOfMemoryException
            // unchanged and wrap any other exception in CIwException with the UnknownError code.
            try
            {
                handle = IntPtr.Zero;
                _hDevMode = IntPtr.Zero;
            }
            //OutOfMemoryExceptionはリカバリ不能な例外なので、そのままRe-Throwする。
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch(Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw new CIwException(MethodBase.GetCurrentMethod().Name,
                                       e,
                                       "BDV",
                                       Convert.ToInt32(CDtDefines.DtErrorCode.UnknownError,CultureInfo.InvariantCulture));
            }
        }

        /// <summary>デバイスモード構造体のハンドルクラスを解放する。</summary>
        /// <returns>true:成功、false:失敗</returns>
        /// <exception cref="System.OutOfMemoryException">メモリ不足が発生した。</exception>
        /// <exception cref="System.ArgumentException">不正なハンドルである。</exception>
        /// <exception cref="System.Security.SecurityException">呼び出し元には UnmanagedCode に対するアクセス許可がありません。
        /// Security.Permissions.SecurityPermission.Flag プロパティは SecurityPermissionFlag.UnmanagedCode に設定されていません。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        protected override bool ReleaseHandle()
        {
            // p_ret is never changed afterwards, so the method returns true whenever it finishes
            // without throwing, including after GlobalUnlock or GlobalFree failures that are only
            // logged.
            bool p_ret = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // When no block is stored there is nothing to free, and the method returns true
                // straight away.
                if (IntPtr.Zero != _hDevMode)
                {
                    //現在のフラグの値を取得する
                    uint p_flags = NativeMethods.GlobalFlags(_hDevMode);
                    // GlobalFlags returns GMEM_INVALID_HANDLE when the value is not a valid global
                    // memory object. The last error then decides the exception: out-of-memory
                    // throws OutOfMemoryException, and any other cause throws ArgumentException.
                    if (p_flags == GMEM_INVALID_HANDLE)
                    {
                        //GlobalFlagsにて、最後にシステムエラーとしてセットされたエラーコードを取得する
                        int p_errCode = Marshal.GetLastWin32Error();
                        string p_strError;
                        //メモリ不足エラー
                        if (CDtWin32ApiUtility.IsOutOfMemoryError(p_errCode))
                        {
                             p_strError = string.Format(CultureInfo.InvariantCulture, "GlobalFlags()でメモリ不足発生 : LastError={0}", p_errCode);
                             CDtDefines.LOGGER.LogError(p_strError);
                             throw new OutOfMemoryException(p_strError);
                        }
                        //それ以外
                        else
                        {
                            p_strError = string.Format(CultureInfo.InvariantCulture,"不正なハンドルです({0})。",_hDevMode);
                            CDtDefines.LOGGER.LogError(p_strError);
                            throw new ArgumentException(p_strError);
                        }
                    }
                    // 破棄されていない場合のみ
                    if ((p_flags & GMEM_DISCARDED) != GMEM_DISCARDED)
                    {
                        //ロックカウントを取得
                        uint p_flagCount = p_flags & GMEM_LOCKCOUNT;
                        //ロックカウントが0になるまでループする。
                        while (p_flagCount > 0)
                        {
                            //ロックを解除し、ロック カウントをデクリメントする。
                            bool p_success = NativeMethods.GlobalUnlock(_hDevMode);
                            // 失敗した場合
                            if (p_success == false)
                            {
                                // エラーコード取得
                                int p_errCode = Marshal.GetLastWin32Error();
                                // ロックが解除されていないとき以外
                                if (p_errCode != 0)
                                {
                                    // A false return with last error 0 means the block is already
                                    // unlocked, so only a nonzero error reaches this point.
                                    // Out-of-memory throws; any other error is logged and the loop
                                    // carries on.
                                    string p_strError;
                                    //メモリ不足エラー
                                    if (CDtWin32ApiUtility.IsOutOfMemoryError(p_errCode))
                                    {
                                        p_strError = string.Format(CultureInfo.InvariantCulture, "GlobalUnlock()でメモリ不足発生 : LastError={0}", p_errCode);
                                        CDtDefines.LOGGER.LogError(p_strError);
                                        throw new OutOfMemoryException(p_strError);
                                    }
                                    //それ以外
                                    else
                                    {
                                        p_strError = string.Format(CultureInfo.InvariantCulture,"グローバルメモリオブジェクトのロックカウント減に失敗 : LastError={0}",p_errCode);
                                        CDtDefines.LOGGER.LogError(p_strError);

                                        // エラーを無視してスキップし、次の処理へ進む
                                    }
                                }
                            }
                            // The count drops whether or not GlobalUnlock succeeded, so the loop
                            // runs exactly as many times as the lock count read from the flags, at
                            // most 255 because of the mask. Example: flags 0x0003 give a count of
                            // 3, so GlobalUnlock is called three times before GlobalFree; flags
                            // with 0x4000 set skip both the unlocking and the freeing.
                            --p_flagCount;
                        }
                        //指定されたグローバル メモリ オブジェクトを解放し、そのハンドルを無効にする。
                        IntPtr p_result = NativeMethods.GlobalFree(_hDevMode);
                        //指定したメモリオブジェクトの解放に失敗した
                        if (p_result != IntPtr.Zero)
                        {
                            //GlobalFreeにて、最後にシステムエラーとしてセットされたエラーコードを取得する
                            int p_errCode = Marshal.GetLastWin32Error();
                            // GlobalFree returns NULL on success and the same handle on failure.
                            // An out-of-memory error stops the release with an exception, while
                            // other failures are only logged.
                            string p_strError;

                            //メモリ不足エラー
                            if (CDtWin32ApiUtility.IsOutOfMemoryError(p_errCode))
                            {
                                p_strError = string.Format(CultureInfo.InvariantCulture, "GlobalFree()でメモリ不足発生 : LastError={0}", p_errCode);
                                CDtDefines.LOGGER.LogError(p_strError);
                                throw new OutOfMemoryException(p_strError);
                            }
                            //それ以外
                            else
                            {
                                p_strError = "グローバルメモリオブジェクトの解放に失敗";
                                CDtDefines.LOGGER.LogError(p_strError);
                                // エラーを無視してスキップし、次の処理へ進む
                            }
                        }
                        // Both fields are cleared after GlobalFree, even after a logged non-memory
                        // failure. IsInvalid then reports true, and a later ReleaseHandle call
                        // skips this block.
                        _hDevMode = IntPtr.Zero;
                        handle = IntPtr.Zero;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                 "Return = {0}", new object[] { p_ret });
            }
            return p_ret;
        }

        /// <summary>デバイスモード構造体のポインタを取得する。</summary>
        /// <returns>デバイスモード構造体のポインタ</returns>
        /// <exception cref="CDtDevModeException">GlobalLockに失敗した。</exception>
        /// <exception cref="System.OutOfMemoryException">メモリ不足が発生した。</exception>
        /// <exception cref="System.Security.SecurityException">呼び出し元に必要なアクセス許可がありません。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public IntPtr GetDevMode()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // A nonzero handle is returned as it is. GlobalLock is called only when a block is
                // stored and not yet locked, so repeated calls add at most one lock, which
                // ReleaseHandle undoes through the lock count.
                if (handle == IntPtr.Zero)
                {
                    if (_hDevMode != IntPtr.Zero)
                    {
                        //取得したメモリブロックの先頭バイトへのポインタを取得する
                        handle = NativeMethods.GlobalLock(_hDevMode);
                        // GlobalLock returns NULL on failure. Out-of-memory becomes
                        // OutOfMemoryException; any other error becomes a CDtDevModeException
                        // carrying the DevModeError code, and handle stays zero, so a later call
                        // tries the lock again.
                        if (handle == IntPtr.Zero)
                        {
                            //GlobalLockにて、最後にシステムエラーとしてセットされたエラーコードを取得する
                            int p_errCode = Marshal.GetLastWin32Error();
                            //メモリ不足エラー
                            if (CDtWin32ApiUtility.IsOutOfMemoryError(p_errCode))
                            {
                                string p_strError = string.Format(CultureInfo.InvariantCulture, "GlobalLock()でメモリ不足発生 : LastError={0}", p_errCode);
                                CDtDefines.LOGGER.LogError(p_strError);
                                throw new OutOfMemoryException(p_strError);
                            }
                            else
                            {
                                //それ以外
                                throw new CDtDevModeException("GlobalLock");
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                 "Return = {0}", new object[] { handle });
            }
            // With no block stored, this returns IntPtr.Zero without throwing.
            return handle;
        }

        /// <summary>ハンドルクラスの状態を評価し、このハンドルが無効であるかどうかを示す値を返す。<br/>
        /// ハンドルが閉じられているか、デバイスモード構造体を指すハンドルが未設定の場合に無効となる。</summary>
        public override bool IsInvalid
        {
            [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                // Validity depends on the stored block and not on the locked pointer, so a block
                // that is stored but never locked is still released.
                return IsClosed || _hDevMode == IntPtr.Zero;
            }
        }

        /// <summary>「文字列」を作成して返します。</summary>
        /// <returns>作成した「文字列」</returns>
        public override string ToString()
        {
            string p_str = null;
            // Both values are shown, so a zero handle next to a nonzero _hDevMode reads as a block
            // that is stored but not locked.
            p_str = string.Format(CultureInfo.CurrentCulture, "Base: {0} handle: {1} _hDevMode: {2}", base.ToString(), handle,_hDevMode);
            return p_str;
        }
        /// <summary>デバイスモード構造体を指すハンドル</summary>
        public IntPtr HDevMode
        {
            get { return _hDevMode; }
            // The setter only replaces the field. It does not free the previous block or reset the
            // pointer already held in handle, which GetDevMode keeps returning while it is
            // nonzero.
            set { _hDevMode = value; }
        }

        /// <summary>GlobalFlagsが不正なハンドルに対して返す値</summary>
        private const uint GMEM_INVALID_HANDLE = 0x8000u;

        /// <summary>メモリオブジェクトが破棄されていることを示すフラグ</summary>
        private const uint GMEM_DISCARDED = 0x4000u;

        /// <summary>ロックカウントを取り出すマスク</summary>
        private const uint GMEM_LOCKCOUNT = 0x00FFu;

        /// <summary>デバイスモード構造体を指すハンドル</summary>
        private IntPtr _hDevMode = IntPtr.Zero;
    }
}
