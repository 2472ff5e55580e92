/*
 * Binds native functions at run time rather than through static imports: it loads twain_32.dll,
 * kernel32.dll, user32.dll and gdi32.dll, looks up their exports, and wraps each address in a
 * typed delegate held in a field. The ten TWAIN delegates all wrap the single DSM_Entry export and
 * differ only in the types of pDest and pData. The constructor only clears the delegates, so
 * LoadLibraryMethods must succeed before any wrapper is called. FreeLibraryHandle, which the
 * finalizer also runs, disposes the library handles and clears the delegates again.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// The demand covers the whole class. Callers must hold permission to run unmanaged code,
    /// because every member either loads a native library or calls through a native function
    /// pointer.
    /// </summary>
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]

    /// <summary>
    /// DLL呼び出し用クラス
    /// </summary>
    public class CDtLibraryMethods
    {
        /// <summary>
        /// 呼び出し向けデリゲートクラス
        /// </summary>
        #region デリゲート宣言
        // DSMのデリゲート宣言
        private delegate TWRC DataSourceManagerAccessHandler(ref DT_TW_IDENTITY pOrigin, IntPtr pDest, DG dg, DAT dat, MSG msg, ref IntPtr pData);
        /// <summary>
        /// Like DataSourceManagerAccessHandler above, this delegate and the next pass pDest as a
        /// raw IntPtr, so a call can be addressed to the source manager itself without a
        /// destination identity. Here pData is a DT_TW_IDENTITY passed by reference, so the native
        /// side can write an identity back into the caller's structure.
        /// </summary>
        private delegate TWRC DataSourceManagerIdentityHandler(ref DT_TW_IDENTITY pOrigin, IntPtr pDest, DG dg, DAT dat, MSG msg, ref DT_TW_IDENTITY pData);
        /// <summary>
        /// Same manager-level shape, but pData is a DT_TW_STATUS passed by reference, so the status
        /// the manager writes lands directly in the caller's structure.
        /// </summary>
        private delegate TWRC DataSourceManagerstatusHandler(ref DT_TW_IDENTITY pOrigin, IntPtr pDest, DG dg, DAT dat, MSG msg, ref DT_TW_STATUS pData);
        /// <summary>
        /// From here on every delegate takes the destination as a DT_TW_IDENTITY by reference, for
        /// calls routed to an opened data source. Each one fixes the type of pData, so the
        /// marshaller lays out the structure that matches that kind of operation.
        /// </summary>
        private delegate TWRC DataSourceUserIngerfaceHandler(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_USERINTERFACE pData);
        private delegate TWRC DataSourceCapabilityHandler(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_CAPABILITY pData);
        private delegate TWRC DataSourceEventHandler(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_EVENT pData);
        private delegate TWRC DataSourceImageInfoHandler(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_IMAGEINFO pData);
        /// <summary>
        /// Here pData is a pointer-sized value passed by reference. The native side can therefore
        /// write a handle or address back into the caller's variable instead of filling a
        /// structure.
        /// </summary>
        private delegate TWRC DataSourceImageNativeXferHandler(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref IntPtr pData);
        private delegate TWRC DataSourceXferHandler(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_PENDINGXFERS pData);
        /// <summary>
        /// Same signature as DataSourceManagerstatusHandler except that the destination is a source
        /// identity, so the status request goes to the data source rather than to the manager.
        /// </summary>
        private delegate TWRC DataSourceStatusHandler(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_STATUS pData);

        // kernel32のデリゲート宣言
        private delegate IntPtr GlobalAllocHandler(uint Flag, int Size);
        /// <summary>
        /// Under the Win32 contract, GlobalFree returns zero on success and the original handle on
        /// failure, so callers compare the result with IntPtr.Zero.
        /// </summary>
        private delegate IntPtr GlobalFreeHandler(IntPtr handle);
        /// <summary>
        /// GlobalLock turns a global memory handle into a usable pointer. Each successful lock is
        /// meant to be matched by a GlobalUnlock once the memory is no longer read.
        /// </summary>
        private delegate IntPtr GlobalLockHandler(IntPtr handle);
        private delegate bool GlobalUnlockHandler(IntPtr handle);
        /// <summary>
        /// RtlMoveMemory copies Length bytes from Source to Destination and returns nothing. Both
        /// pointers must cover at least Length bytes, because the copy checks no bounds.
        /// </summary>
        private delegate void RtlMoveMemoryHandler(IntPtr Destination, IntPtr Source, int Length);

        // user32呼び出しのデリゲート宣言
        private delegate uint GetMessagePosHandler();
        /// <summary>
        /// GetMessagePos packs the cursor position of the thread's last retrieved message into one
        /// uint, with x in the low 16 bits and y in the high 16 bits. GetMessageTime returns that
        /// message's time in milliseconds as an int.
        /// </summary>
        private delegate int GetMessageTimeHandler();

        // gdi32呼び出しのデリゲート宣言
        private delegate IntPtr CreateDIBSectionHandler(IntPtr hdc, ref DT_BITMAPINFO pbmi, uint iUsage, out IntPtr ppvBits, IntPtr hSection, uint dwOffset);
        /// <summary>
        /// DeleteObject releases a GDI object, such as the bitmap returned by CreateDIBSection. It
        /// returns false when the handle cannot be deleted.
        /// </summary>
        private delegate bool DeleteObjectHandler(IntPtr hObject);
        #endregion

        /// <summary>
        /// ロガー
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MST");

        /// <summary>
        /// ライブラリのオブジェクトハンドル
        /// </summary>
        private SafeHandleLoadLibrary m_handleLibrary = null;

        /// <summary>
        /// kernel32ライブラリのオブジェクトハンドル
        /// </summary>
        private SafeHandleLoadLibrary m_handleLibraryKernel = null;

        /// <summary>
        /// user32ライブラリのオブジェクトハンドル
        /// </summary>
        private SafeHandleLoadLibrary m_handleLibraryUser = null;

        /// <summary>
        /// gdi32ライブラリのオブジェクトハンドル
        /// </summary>
        private SafeHandleLoadLibrary m_handleLibraryGdi = null;

        #region デリゲートインスタンス宣言
        /// <summary>
        /// All nineteen delegate fields stay null until the matching LoadLibrary step binds them,
        /// and initializeLibrary sets them back to null. A wrapper called while its field is null
        /// throws NullReferenceException, since no wrapper checks first. The first ten fields all
        /// wrap the same DSM_Entry address.
        /// </summary>
        private DataSourceManagerAccessHandler m_dataSourceManagerAccess = null;
        private DataSourceManagerIdentityHandler m_dataSourceManagerIdentity = null;
        private DataSourceManagerstatusHandler m_dataSourceManagerstatus = null;
        private DataSourceUserIngerfaceHandler m_dataSourceUserIngerface = null;
        private DataSourceCapabilityHandler m_dataSourceCapability = null;
        private DataSourceEventHandler m_dataSourceEvent = null;
        private DataSourceImageInfoHandler m_dataSourceImageInfo = null;
        private DataSourceImageNativeXferHandler m_dataSourceImageNativeXfer = null;
        private DataSourceXferHandler m_dataSourceXfer = null;
        private DataSourceStatusHandler m_dataSourceStatus = null;
        private GlobalAllocHandler m_globalAlloc = null;
        private GlobalFreeHandler m_globalFree = null;
        private GlobalLockHandler m_globalLock = null;
        private GlobalUnlockHandler m_globalUnlock = null;
        private RtlMoveMemoryHandler m_rtlMoveMemory = null;
        private GetMessagePosHandler m_getMessagePos = null;
        private GetMessageTimeHandler m_getMessageTime = null;
        private CreateDIBSectionHandler m_createDIBSection = null;
        private DeleteObjectHandler m_deleteObject = null;
        #endregion

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtLibraryMethods()
        {
            try
            {
                // The logged name is built by reflection from the running method. In this
                // constructor it comes out as "CDtLibraryMethods..ctor", because an instance
                // constructor's runtime name is ".ctor". In LoadLibrarytwain the same expression
                // gives "CDtLibraryMethods.LoadLibrarytwain".
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Only clears the delegate fields and loads no library, so the object cannot make
                // native calls until LoadLibraryMethods succeeds.
                initializeLibrary();
            }
            finally
            {
                // The finally block writes the end record even when the body throws, so start and
                // end log lines stay paired.
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デストラクター
        /// </summary>
        ~CDtLibraryMethods()
        {
            // Runs the same release as an explicit call. Because FreeLibraryHandle skips null
            // handles, after an earlier explicit call it disposes nothing more; it only clears the
            // delegates again and logs.
            FreeLibraryHandle();
        }

        /// <summary>
        /// ライブラリのメソッドをロードします
        /// </summary>
        public void LoadLibraryMethods()
        {
            try
            {
                // The try/finally exists so the end record is logged even when one of the loaders
                // below throws out of this method.
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The four libraries load in this fixed order, and each loader throws
                // CDtTwainControllerException on failure, which stops the sequence. For example,
                // if kernel32 fails, the TWAIN delegates are already bound, the user32 and gdi32
                // delegates stay null, and the twain_32 handle stays loaded until
                // FreeLibraryHandle runs.
                LoadLibrarytwain();						// twain_32DLLをロード
                LoadLibrarykernel();					// kernel32DLLをロード
                LoadLibraryuser();						// user32DLLをロード
                LoadLibrarygdi();						// gdi32DLLをロード
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ライブラリを解放します
        /// </summary>
        public void FreeLibraryHandle()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // ハンドルのInvalid判定を行い、処理対象を決定し開放を行う
                if (this.m_handleLibrary != null && this.m_handleLibrary.IsInvalid != true)
                {
                    this.m_handleLibrary.Dispose();
                    // Clearing the field makes any later call, including the one from the
                    // finalizer, skip this handle instead of disposing it a second time.
                    this.m_handleLibrary = null;
                }
                // The kernel32, user32 and gdi32 handles are released in the same load order, each
                // under the same non-null and valid test, and each cleared after disposal.
                if (this.m_handleLibraryKernel != null && this.m_handleLibraryKernel.IsInvalid != true)
                {
                    this.m_handleLibraryKernel.Dispose();
                    this.m_handleLibraryKernel = null;
                }
                if (this.m_handleLibraryUser != null && this.m_handleLibraryUser.IsInvalid != true)
                {
                    this.m_handleLibraryUser.Dispose();
                    this.m_handleLibraryUser = null;
                }
                if (this.m_handleLibraryGdi != null && this.m_handleLibraryGdi.IsInvalid != true)
                {
                    this.m_handleLibraryGdi.Dispose();
                    this.m_handleLibraryGdi = null;
                }
                // The delegates are cleared after the handles are released. A wrapper called
                // afterwards then throws NullReferenceException instead of calling through a stale
                // function pointer.
                initializeLibrary();
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// DataSourceManagerのDG_CONTROL/DAT_PARENT/MSG_PROCESSEVENTの代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceManagerAccess(ref DT_TW_IDENTITY pOrigin, IntPtr pDest, DG dg, DAT dat, MSG msg, ref IntPtr pData)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Passes every argument straight to DSM_Entry and returns its TWRC code unchanged.
                // pData is passed by reference, so any value the manager writes into it reaches
                // the caller. The finally block logs the end only after the native call has
                // returned.
                return this.m_dataSourceManagerAccess(ref pOrigin, pDest, dg, dat, msg, ref pData);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DataSourceManagerのDG_CONTROL/DAT_IDENTITY/MSG_USERSELECTの代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceManagerIdentity(ref DT_TW_IDENTITY pOrigin, IntPtr pDest, DG dg, DAT dat, MSG msg, ref DT_TW_IDENTITY pData)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // pData is passed by reference in both directions, so an identity the manager
                // fills in, such as the one chosen in a user selection, replaces the caller's
                // structure on return.
                return this.m_dataSourceManagerIdentity(ref pOrigin, pDest, dg, dat, msg, ref pData);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DataSourceManagerのDG_CONTROL/DAT_STATUS/MSG_GETの代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceManagerstatus(ref DT_TW_IDENTITY pOrigin, IntPtr pDest, DG dg, DAT dat, MSG msg, ref DT_TW_STATUS pData)
        {
            // ステータス取得複数回呼び出されるのでログは吐かないようにする
            return this.m_dataSourceManagerstatus(ref pOrigin, pDest, dg, dat, msg, ref pData);
        }

        /// <summary>
        /// DataSourceManagerのDG_CONTROL/DAT_USERINTERFACE/MSG_xxx系の代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceUserInterface(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_USERINTERFACE pData)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // pDest identifies the data source that receives the user interface request, and
                // the DT_TW_USERINTERFACE structure is sent to it by reference. The TWRC result is
                // returned unchanged for the caller to check.
                return this.m_dataSourceUserIngerface(ref pOrigin, ref pDest, dg, dat, msg, ref pData);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DataSourceManagerのDG_CONTROL/DAT_CAPABILITY系の代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceCapability(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_CAPABILITY pData)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Capability requests with different messages share this one wrapper. The msg
                // argument selects the operation, and pData carries the capability structure in
                // both directions.
                return this.m_dataSourceCapability(ref pOrigin, ref pDest, dg, dat, msg, ref pData);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DataSourceManagerのDG_CONTROL/DAT_EVENT系の代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceEvent(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_EVENT pData)
        {
            // 何回も呼ばれるのでログは吐かない
            return this.m_dataSourceEvent(ref pOrigin, ref pDest, dg, dat, msg, ref pData);
        }

        /// <summary>
        /// DataSourceManagerのDG_CONTROL/DAT_IMAGEINFO/MSG_GET系の代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceImageInfo(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_IMAGEINFO pData)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The source fills the DT_TW_IMAGEINFO structure passed by reference, so the
                // caller reads the image description from pData after a success code.
                return this.m_dataSourceImageInfo(ref pOrigin, ref pDest, dg, dat, msg, ref pData);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DataSourceManagerのDG_IMAGE/DAT_IMAGENATIVEXFER/MSG_GET系の代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceImageNativeXfer(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref IntPtr pData)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // On return, pData holds the value the source wrote. Under TWAIN native transfer
                // this is a global memory handle to the image, which the caller can read through
                // GlobalLock and release with GlobalFree from this class.
                return this.m_dataSourceImageNativeXfer(ref pOrigin, ref pDest, dg, dat, msg, ref pData);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DataSourceManagerのDG_CONTROL/DAT_PENDINGXFERS/MSG_xxx系の代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceXfer(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_PENDINGXFERS pData)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The DT_TW_PENDINGXFERS structure is passed by reference, so the transfer count
                // the source writes back is visible to the caller after the call.
                return this.m_dataSourceXfer(ref pOrigin, ref pDest, dg, dat, msg, ref pData);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DataSourceManagerのDG_CONTROL/DAT_STATUS/MSG_GET系の代理実行処理
        /// </summary>
        /// <param name="pOrigin">デバイス情報</param>
        /// <param name="pDest">Dest情報</param>
        /// <param name="dg">DataGroup情報</param>
        /// <param name="dat">DataArgumentType情報</param>
        /// <param name="msg">Message情報</param>
        /// <param name="pData">Data情報</param>
        /// <returns>処理結果</returns>
        internal TWRC DataSourceStatus(ref DT_TW_IDENTITY pOrigin, ref DT_TW_IDENTITY pDest, DG dg, DAT dat, MSG msg, ref DT_TW_STATUS pData)
        {
            // データソースステータス問合せ複数回呼ばれるのでログ吐かない
            return this.m_dataSourceStatus(ref pOrigin, ref pDest, dg, dat, msg, ref pData);
        }

        /// <summary>
        /// kernel32.GlobalAllocの代理実行処理
        /// </summary>
        /// <param name="Flag">確保フラグ</param>
        /// <param name="Size">サイズ</param>
        /// <returns>実行結果</returns>
        internal IntPtr GlobalAlloc(uint Flag, int Size)
        {
            // GlobalAlloc呼び出し複数回ログ出力されないようにログは吐かない
            return this.m_globalAlloc(Flag, Size);
        }

        /// <summary>
        /// kernel32.GlobalFreeの代理実行処理
        /// </summary>
        /// <param name="handle">ハンドル</param>
        /// <returns>実行結果</returns>
        internal IntPtr GlobalFree(IntPtr handle)
        {
            // GlobalFree呼び出し複数回ログ出力されないようにログは吐かない
            return this.m_globalFree(handle);
        }

        /// <summary>
        /// kernel32.GlobalLockの代理実行処理
        /// </summary>
        /// <param name="handle">ハンドル</param>
        /// <returns>実行結果</returns>
        internal IntPtr GlobalLock(IntPtr handle)
        {
            // GlobalLock呼び出し複数回ログ出力されないようにログは吐かない
            return this.m_globalLock(handle);
        }

        /// <summary>
        /// kernel32.GlobalUnlockの代理実行処理
        /// </summary>
        /// <param name="handle">ハンドル</param>
        /// <returns>実行結果</returns>
        internal bool GlobalUnlock(IntPtr handle)
        {
            // GlobalUnlock呼び出し複数回ログ出力されないようにログは吐かない
            return this.m_globalUnlock(handle);
        }

        /// <summary>
        /// user32.GetMessagePosの代理実行処理
        /// </summary>
        /// <returns></returns>
        internal uint GetMessagePos()
        {
            // GetMessagePos呼び出し複数回ログ出力されないようにログは吐かない
            return this.m_getMessagePos();
        }

        /// <summary>
        /// user32.GetMessageTimeの代理実行処理
        /// </summary>
        /// <returns></returns>
        internal int GetMessageTime()
        {
            // GetMessageTime呼び出し複数回ログ出力されないようにログは吐かない
            return this.m_getMessageTime();
        }

        /// <summary>
        /// gdi32.CreateDIBSectionの代理実行処理
        /// </summary>
        /// <param name="hdc">hdc</param>
        /// <param name="pbmi">数値情報</param>
        /// <param name="iUsage">iUsage</param>
        /// <param name="ppvBits">ppvBits</param>
        /// <param name="hSection">hSection</param>
        /// <param name="dwOffset">dwOffset</param>
        /// <returns>実行結果</returns>
        internal IntPtr CreateDIBSection(IntPtr hdc, ref DT_BITMAPINFO pbmi, uint iUsage, out IntPtr ppvBits, IntPtr hSection, uint dwOffset)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // ppvBits is an out parameter, so it receives the address of the bitmap's pixel
                // memory from GDI. A non-zero bitmap handle returned here is later released
                // through DeleteObject, which frees that pixel memory with it.
                return this.m_createDIBSection(hdc, ref pbmi, iUsage, out ppvBits, hSection, dwOffset);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// kernel32.RtlMoveMemoryの代理実行処理
        /// </summary>
        /// <param name="Destination">目標</param>
        /// <param name="Source">情報元</param>
        /// <param name="Length">長さ</param>
        internal void RtlMoveMemory(IntPtr Destination, IntPtr Source, int Length)
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Unlike the GlobalAlloc and GlobalLock wrappers, this copy is logged on entry and
                // exit. Length must not exceed either buffer, since nothing here checks sizes.
                this.m_rtlMoveMemory(Destination, Source, Length);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// gdi32.DeleteObjectの代理実行処理
        /// </summary>
        /// <param name="hObject">オブジェクト</param>
        /// <returns>実行結果</returns>
        internal bool DeleteObject(IntPtr hObject)
        {
            // DeleteObject呼び出し複数回ログ出力されないようにログは吐かない
            return this.m_deleteObject(hObject);
        }

        /// <summary>
        /// デリゲートの初期化処理
        /// </summary>
        private void initializeLibrary()
        {
            // Resets every one of the nineteen delegate fields and touches no library handle. That
            // lets it serve both the constructor, where nothing is loaded yet, and
            // FreeLibraryHandle, after the handles are disposed.
            this.m_dataSourceManagerAccess = null;
            this.m_dataSourceManagerIdentity = null;
            this.m_dataSourceManagerstatus = null;
            this.m_dataSourceUserIngerface = null;
            this.m_dataSourceCapability = null;
            this.m_dataSourceEvent = null;
            this.m_dataSourceImageInfo = null;
            this.m_dataSourceImageNativeXfer = null;
            this.m_dataSourceXfer = null;
            this.m_dataSourceStatus = null;
            this.m_globalAlloc = null;
            this.m_globalFree = null;
            this.m_globalLock = null;
            this.m_globalUnlock = null;
            this.m_rtlMoveMemory = null;
            this.m_getMessagePos = null;
            this.m_getMessageTime = null;
            this.m_createDIBSection = null;
            this.m_deleteObject = null;
        }

        /// <summary>
        /// ライブラリのメソッドをロードします(twain_32)
        /// </summary>
        private void LoadLibrarytwain()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Loads the TWAIN source manager by file name alone. The returned handle is kept
                // in m_handleLibrary both for the export lookup below and for release in
                // FreeLibraryHandle.
                this.m_handleLibrary = NativeMethods.LoadLibrary("twain_32.dll");

                // A null handle counts as a load failure. The Win32 error code is read first,
                // before the logger runs, because later native calls on the thread could replace
                // it.
                if (this.m_handleLibrary == null)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("twain_32 Load NG : {0}", ilastError);
                    // Each failure point passes its own code as the argument of the shared message
                    // "MG_IMP_0001", so the resulting message shows which step failed.
                    string[] loadOp = { "MST01010" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }

                // Only one export is looked up from twain_32.dll, DSM_Entry. That one address
                // backs all ten TWAIN delegates bound below.
                IntPtr pproc = NativeMethods.GetProcAddress(this.m_handleLibrary, "DSM_Entry");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("DSM_Entry Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01011" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }

                // GetDelegateForFunctionPointer wraps the same address ten times with different
                // delegate types. The argument layout comes only from each delegate declaration,
                // so a declaration that does not fit the native function is not detected here.
                this.m_dataSourceManagerAccess = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceManagerAccessHandler)) as DataSourceManagerAccessHandler;
                this.m_dataSourceManagerIdentity = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceManagerIdentityHandler)) as DataSourceManagerIdentityHandler;
                this.m_dataSourceManagerstatus = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceManagerstatusHandler)) as DataSourceManagerstatusHandler;
                this.m_dataSourceUserIngerface = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceUserIngerfaceHandler)) as DataSourceUserIngerfaceHandler;
                this.m_dataSourceCapability = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceCapabilityHandler)) as DataSourceCapabilityHandler;
                this.m_dataSourceEvent = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceEventHandler)) as DataSourceEventHandler;
                this.m_dataSourceImageInfo = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceImageInfoHandler)) as DataSourceImageInfoHandler;
                this.m_dataSourceImageNativeXfer = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceImageNativeXferHandler)) as DataSourceImageNativeXferHandler;
                this.m_dataSourceXfer = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceXferHandler)) as DataSourceXferHandler;
                this.m_dataSourceStatus = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DataSourceStatusHandler)) as DataSourceStatusHandler;
            }
            catch (ArgumentNullException e)
            {
                // ArgumentNullException is caught before ArgumentException because it derives from
                // it; in the reverse order this catch would be unreachable, and the compiler
                // rejects that. Both are rethrown as CDtTwainControllerException with the original
                // exception as the inner one.
                this.m_logger.LogErrorException(e);
                string[] loadOp = { "MST01012" };
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp), e);
            }
            catch (ArgumentException e)
            {
                this.m_logger.LogErrorException(e);
                string[] loadOp = { "MST01013" };
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp), e);
            }
            finally
            {
                // The end record is logged whether the method finishes normally, rethrows a
                // wrapped argument error, or lets any other exception pass through.
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ライブラリのメソッドをロードします(kernel32)
        /// </summary>
        private void LoadLibrarykernel()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // kernel32.dll is loaded explicitly so that this class holds a module handle of
                // its own for looking up exports, released again in FreeLibraryHandle.
                this.m_handleLibraryKernel = NativeMethods.LoadLibrary("kernel32.dll");

                // Same null test and error capture as for twain_32, reported with the kernel32
                // load code.
                if (this.m_handleLibraryKernel == null)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("kernel32 Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01020" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }

                // Each export is looked up and bound before the next one. A missing export throws
                // with its own code, leaving the kernel32 delegates bound so far set and the later
                // ones null.
                IntPtr pproc = NativeMethods.GetProcAddress(this.m_handleLibraryKernel, "GlobalAlloc");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("GlobalAlloc Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01021" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }
                this.m_globalAlloc = Marshal.GetDelegateForFunctionPointer(pproc, typeof(GlobalAllocHandler)) as GlobalAllocHandler;

                // pproc is reused for every lookup. Its value is checked and turned into a
                // delegate before the next assignment overwrites it.
                pproc = NativeMethods.GetProcAddress(this.m_handleLibraryKernel, "GlobalFree");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("GlobalFree Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01022" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }
                this.m_globalFree = Marshal.GetDelegateForFunctionPointer(pproc, typeof(GlobalFreeHandler)) as GlobalFreeHandler;

                pproc = NativeMethods.GetProcAddress(this.m_handleLibraryKernel, "GlobalLock");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("GlobalLock Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01023" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }
                this.m_globalLock = Marshal.GetDelegateForFunctionPointer(pproc, typeof(GlobalLockHandler)) as GlobalLockHandler;

                pproc = NativeMethods.GetProcAddress(this.m_handleLibraryKernel, "GlobalUnlock");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("GlobalUnlock Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01024" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }
                this.m_globalUnlock = Marshal.GetDelegateForFunctionPointer(pproc, typeof(GlobalUnlockHandler)) as GlobalUnlockHandler;

                // RtlMoveMemory is looked up by its exported name. A zero address means the export
                // was not found and is reported with its own code.
                pproc = NativeMethods.GetProcAddress(this.m_handleLibraryKernel, "RtlMoveMemory");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("RtlMoveMemory Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01025" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }
                this.m_rtlMoveMemory = Marshal.GetDelegateForFunctionPointer(pproc, typeof(RtlMoveMemoryHandler)) as RtlMoveMemoryHandler;
            }
            catch (ArgumentNullException e)
            {
                // The catch codes here tell a null argument apart from other argument errors
                // raised while binding the kernel32 delegates.
                this.m_logger.LogErrorException(e);
                string[] loadOp = { "MST01026" };
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp), e);
            }
            catch (ArgumentException e)
            {
                this.m_logger.LogErrorException(e);
                string[] loadOp = { "MST01027" };
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp), e);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ライブラリのメソッドをロードします(user32)
        /// </summary>
        private void LoadLibraryuser()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // user32.dll is loaded and held in m_handleLibraryUser for the two message-related
                // lookups below.
                this.m_handleLibraryUser = NativeMethods.LoadLibrary("user32.dll");

                // Same null test as for the other libraries; the error code is captured before
                // logging and reported with the user32 load code.
                if (this.m_handleLibraryUser == null)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("user32 Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01030" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }

                // GetMessagePos and GetMessageTime report on the last message the calling thread
                // retrieved. Their values are therefore meaningful only on the thread that runs
                // the message loop.
                IntPtr pproc = NativeMethods.GetProcAddress(this.m_handleLibraryUser, "GetMessagePos");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("GetMessagePos Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01031" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }
                this.m_getMessagePos = Marshal.GetDelegateForFunctionPointer(pproc, typeof(GetMessagePosHandler)) as GetMessagePosHandler;

                // Bound only after GetMessagePos succeeded. If this lookup fails, m_getMessagePos
                // stays set while m_getMessageTime stays null.
                pproc = NativeMethods.GetProcAddress(this.m_handleLibraryUser, "GetMessageTime");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("GetMessageTime Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01032" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }
                this.m_getMessageTime = Marshal.GetDelegateForFunctionPointer(pproc, typeof(GetMessageTimeHandler)) as GetMessageTimeHandler;
            }
            catch (ArgumentNullException e)
            {
                // Argument errors from binding the user32 delegates get codes distinct from those
                // of the other libraries.
                this.m_logger.LogErrorException(e);
                string[] loadOp = { "MST01033" };
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp), e);
            }
            catch (ArgumentException e)
            {
                this.m_logger.LogErrorException(e);
                string[] loadOp = { "MST01034" };
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp), e);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ライブラリのメソッドをロードします(gdi32)
        /// </summary>
        private void LoadLibrarygdi()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // gdi32.dll supplies the two bitmap functions used by this class: CreateDIBSection
                // to build a bitmap and DeleteObject to release it.
                this.m_handleLibraryGdi = NativeMethods.LoadLibrary("gdi32.dll");

                if (this.m_handleLibraryGdi == null)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("gdi32 Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01040" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }

                // A zero address from the lookup is treated as a missing export, with the Win32
                // error read before logging.
                IntPtr pproc = NativeMethods.GetProcAddress(this.m_handleLibraryGdi, "CreateDIBSection");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("CreateDIBSection Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01041" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }
                // Because CreateDIBSection is bound before DeleteObject, a failure at DeleteObject
                // leaves m_createDIBSection set. A caller that needs both must treat the whole
                // LoadLibraryMethods call as failed.
                this.m_createDIBSection = Marshal.GetDelegateForFunctionPointer(pproc, typeof(CreateDIBSectionHandler)) as CreateDIBSectionHandler;

                // DeleteObject is looked up last, so its failure is the final possible error of
                // LoadLibraryMethods.
                pproc = NativeMethods.GetProcAddress(this.m_handleLibraryGdi, "DeleteObject");
                if (pproc == IntPtr.Zero)
                {
                    int ilastError = Marshal.GetLastWin32Error();
                    this.m_logger.LogError("DeleteObject Load NG : {0}", ilastError);
                    string[] loadOp = { "MST01042" };
                    throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp));
                }
                this.m_deleteObject = Marshal.GetDelegateForFunctionPointer(pproc, typeof(DeleteObjectHandler)) as DeleteObjectHandler;
            }
            catch (ArgumentNullException e)
            {
                // These codes mark argument errors raised while binding the gdi32 delegates, each
                // rethrown with the original exception kept as the inner one.
                this.m_logger.LogErrorException(e);
                string[] loadOp = { "MST01043" };
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp), e);
            }
            catch (ArgumentException e)
            {
                this.m_logger.LogErrorException(e);
                string[] loadOp = { "MST01044" };
                throw new CDtTwainControllerException(CDtMessageStrings.Instance.GetPropertyData("MG_IMP_0001", loadOp), e);
            }
            finally
            {
                // Ends the last loader of the sequence; the end record is written even when a
                // lookup above has thrown.
                this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
