/*
 * Wraps the native CCDSDK device-mode library in one disposable object that owns a single native
 * context handle. The constructor creates the context, and every public call reads it through the
 * Context property, which refuses use after disposal. Dispose or the finalizer destroys the
 * context at most once. Each API method turns its managed arguments into a pointer or an unmanaged
 * buffer, calls the matching NativeMethods import, and passes the return code to checkReturnCode,
 * which logs and throws on anything but Success. Every AllocHGlobal buffer is released in a
 * finally block, so an exception from the native call or the marshaler never leaks it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Selnevel.iW.Wrapper.CCDSDK.Common;

namespace Selnevel.iW.Wrapper.CCDSDK.Managed
{
    using CDtDefines = Selnevel.iW.Wrapper.CCDSDK.Common.CDtDefines;

    /// <summary>
    /// CCDSDK(CCDSDK.dll)のAPIを呼び出すクラス。
    /// </summary>
    /// <remarks>
    /// 生成 → SelnevelDeviceModeInit(プリンタ名, DEVMODE) → SelnevelDeviceModeEx* → SelnevelDeviceModeTerm → Dispose の順に使う。<br/>
    /// CCDSDKのAPIがエラーを返したときは、その戻り値をErrorCodeに持つCIwAPIExceptionをスローする。
    /// </remarks>
    public class CIwCCDAPI : IDisposable
    {
        #region 定数

        /// <summary>
        /// 文字列の列挙値1件の領域のバイト数(Unicode、終端を含む32文字)
        /// </summary>
        private const uint ENUM_STRING_SIZE = 64;

        #endregion

        #region フィールド

        /// <summary>
        /// CCDSDKのコンテキスト
        /// </summary>
        private IntPtr m_context = IntPtr.Zero;

        /// <summary>
        /// 破棄済みかどうか
        /// </summary>
        private bool m_disposed = false;

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// CCDSDKのコンテキストを作成します。
        /// </summary>
        /// <exception cref="CIwInitializationException">CCDSDKのDLLがロードできない、またはコンテキストが作成できないとき</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public CIwCCDAPI()
        {
            // Declared outside the try so that the check after the try block can read the code the
            // native call returned.
            uint returnCode;
            try
            {
                // The out argument writes straight into m_context. This is the first call into the
                // library for the instance, so a DLL or export that cannot be found is reported
                // here rather than in a later method.
                returnCode = NativeMethods.SelnevelDeviceModeCreate(out this.m_context);
            }
            catch (DllNotFoundException ex)
            {
                // A library that cannot be loaded is logged, then rethrown as an initialization
                // exception that wraps the caught one.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwInitializationException(ex);
            }
            catch (EntryPointNotFoundException ex)
            {
                // Same handling when the library loads but the export cannot be found.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwInitializationException(ex);
            }

            if (returnCode != (uint)IwReturnCode.Success)
            {
                CDtDefines.LOGGER.LogError("{0}に失敗しました。エラーコード：{1}", "SelnevelDeviceModeCreate", returnCode);
                // The handle is reset because the finalizer still runs on an object whose
                // constructor threw. Dispose(false) then sees IntPtr.Zero and skips
                // SelnevelDeviceModeDestroy, instead of destroying a context that was never
                // created.
                this.m_context = IntPtr.Zero;
                // Unlike the two catch paths above, which wrap the caught exception, this path
                // passes the native return code to the exception.
                throw new CIwInitializationException(returnCode);
            }
        }

        /// <summary>
        /// Disposeされずに回収されたときに、CCDSDKのコンテキストを破棄します。
        /// </summary>
        ~CIwCCDAPI()
        {
            // Passes false so that a failed destroy is logged nowhere and never becomes an
            // exception on the finalizer thread.
            this.Dispose(false);
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// CCDSDKのコンテキストを取得します。
        /// </summary>
        /// <exception cref="ObjectDisposedException">破棄済みのとき</exception>
        private IntPtr Context
        {
            get
            {
                // Every API wrapper reads the handle here, so any call after Dispose throws
                // instead of handing a destroyed or zeroed context to native code. Dispose itself
                // reads m_context directly, because this check would throw once m_disposed is set.
                if (this.m_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                return this.m_context;
            }
        }

        #endregion

        #region CCDSDKのAPI

        /// <summary>
        /// プリンタとDEVMODEを指定してCCDSDKを初期化します。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void SelnevelDeviceModeInit(string i_printerName, IntPtr i_devMode)
        {
            // The import declares CharSet.Unicode, so the printer name is marshalled as UTF-16.
            // The DEVMODE pointer is passed through unchanged and stays owned by the caller.
            checkReturnCode("SelnevelDeviceModeInit", NativeMethods.SelnevelDeviceModeInit(this.Context, i_printerName, i_devMode));
        }

        /// <summary>
        /// CCDSDKの終了処理を行います。
        /// </summary>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void SelnevelDeviceModeTerm()
        {
            // Term does not change m_context. The handle stays valid for this object until
            // Dispose.
            checkReturnCode("SelnevelDeviceModeTerm", NativeMethods.SelnevelDeviceModeTerm(this.Context));
        }

        /// <summary>
        /// DEVMODE構造体から設定値を取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="o_data">設定値。エラーのときは変更しない</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public unsafe void SelnevelDeviceModeExGetItem(IwItemID i_itemID, IntPtr i_devMode, ref uint o_data)
        {
            // A stack local is used because the garbage collector does not move it, so &data needs
            // no fixed block. The native side is given sizeof(uint), which is 4 bytes.
            uint data = 0;
            checkReturnCode("SelnevelDeviceModeExGetItem", NativeMethods.SelnevelDeviceModeExGetItem(this.Context, (uint)i_itemID, i_devMode, new IntPtr(&data), sizeof(uint)));
            // This line is reached only when checkReturnCode did not throw, which is how the
            // caller's value stays untouched on error.
            o_data = data;
        }

        /// <summary>
        /// DEVMODE構造体から設定値を取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="o_ccdStruct">設定値を受け取るCCDSDK汎用構造体</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        /// <exception cref="CIwMarshalException">変換に失敗しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public unsafe void SelnevelDeviceModeExGetItem(IwItemID i_itemID, IntPtr i_devMode, CIwAbstractCCDData o_ccdStruct)
        {
            if (o_ccdStruct == null)
            {
                throw new ArgumentNullException("o_ccdStruct");
            }

            // The buffer size comes from the object itself, so each data type decides how many
            // bytes the native side may write.
            uint size = o_ccdStruct.UnmanagedDataSize;
            // AllocHGlobal returns uninitialised memory, which is why the block goes through Clear
            // before the native function fills it.
            IntPtr data = Marshal.AllocHGlobal((int)size);
            try
            {
                CIwCCDDataMarshaler.Clear((byte*)data, size);
                checkReturnCode("SelnevelDeviceModeExGetItem", NativeMethods.SelnevelDeviceModeExGetItem(this.Context, (uint)i_itemID, i_devMode, data, size));
                // Decoding runs only after a successful return code. On failure the exception
                // skips it, and this method does not modify o_ccdStruct.
                CIwCCDDataMarshaler.FromUnmanaged(o_ccdStruct, (byte*)data);
            }
            finally
            {
                // The buffer is freed on every path, including when checkReturnCode or the
                // marshaler throws.
                Marshal.FreeHGlobal(data);
            }
        }

        /// <summary>
        /// DEVMODE構造体に設定値を格納します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="i_data">設定値</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public unsafe void SelnevelDeviceModeExSetItem(IwItemID i_itemID, IntPtr io_devMode, uint i_data)
        {
            // The value is copied into a local so that its address can be taken. The native
            // function reads 4 bytes from it.
            uint data = i_data;
            checkReturnCode("SelnevelDeviceModeExSetItem", NativeMethods.SelnevelDeviceModeExSetItem(this.Context, (uint)i_itemID, io_devMode, new IntPtr(&data), sizeof(uint)));
        }

        /// <summary>
        /// DEVMODE構造体に設定値の配列を格納します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="i_aryData">設定値の配列</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public unsafe void SelnevelDeviceModeExSetItem(IwItemID i_itemID, IntPtr io_devMode, uint[] i_aryData)
        {
            if (i_aryData == null)
            {
                throw new ArgumentNullException("i_aryData");
            }

            // fixed pins the array so the garbage collector cannot move it while native code reads
            // it. An empty array yields a null pointer with a size of 0.
            fixed (uint* ptrData = i_aryData)
            {
                // The byte count is the element count times 4, so three values send 12 bytes.
                checkReturnCode("SelnevelDeviceModeExSetItem", NativeMethods.SelnevelDeviceModeExSetItem(this.Context, (uint)i_itemID, io_devMode, new IntPtr(ptrData), (uint)(i_aryData.Length * sizeof(uint))));
            }
        }

        /// <summary>
        /// DEVMODE構造体に設定値を格納します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="i_ccdStruct">設定値のCCDSDK汎用構造体</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        /// <exception cref="CIwMarshalException">変換に失敗しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public unsafe void SelnevelDeviceModeExSetItem(IwItemID i_itemID, IntPtr io_devMode, CIwAbstractCCDData i_ccdStruct)
        {
            if (i_ccdStruct == null)
            {
                throw new ArgumentNullException("i_ccdStruct");
            }

            uint size = i_ccdStruct.UnmanagedDataSize;
            IntPtr data = Marshal.AllocHGlobal((int)size);
            try
            {
                // The object is written into the buffer before the call, because in this direction
                // the native side only reads the buffer.
                CIwCCDDataMarshaler.ToUnmanaged(i_ccdStruct, (byte*)data);
                checkReturnCode("SelnevelDeviceModeExSetItem", NativeMethods.SelnevelDeviceModeExSetItem(this.Context, (uint)i_itemID, io_devMode, data, size));
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        /// <summary>
        /// DEVMODE構造体に設定値の配列を格納します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="i_aryData">設定値のCCDSDK汎用構造体の配列(同じ型の要素)</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        /// <exception cref="CIwMarshalException">変換に失敗しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public unsafe void SelnevelDeviceModeExSetItem(IwItemID i_itemID, IntPtr io_devMode, CIwAbstractCCDData[] i_aryData)
        {
            // A null array or any null element is rejected before anything is allocated. The
            // per-element size is taken from the first element only, so every element is laid out
            // with that size.
            uint elementSize = getElementSize(i_aryData, "i_aryData");
            // Elements are packed back to back. With an element size of 24 and three elements, the
            // block is 72 bytes and the elements start at offsets 0, 24 and 48.
            uint size = elementSize * (uint)i_aryData.Length;
            IntPtr data = Marshal.AllocHGlobal((int)size);
            try
            {
                for (int index = 0; index < i_aryData.Length; index++)
                {
                    // The offset is in bytes because the pointer is cast to byte* before
                    // elementSize * index is added.
                    CIwCCDDataMarshaler.ToUnmanaged(i_aryData[index], (byte*)data + elementSize * index);
                }
                // This call receives the total size, whereas the enumeration imports take the
                // element size and count separately.
                checkReturnCode("SelnevelDeviceModeExSetItem", NativeMethods.SelnevelDeviceModeExSetItem(this.Context, (uint)i_itemID, io_devMode, data, size));
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        /// <summary>
        /// DEVMODE構造体の設定値(選択肢)の個数を取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="o_count">個数。エラーのときは変更しない</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void SelnevelDeviceModeExGetCount(IwItemID i_itemID, IntPtr i_devMode, ref uint o_count)
        {
            uint count;
            // The out local is copied to o_count only after checkReturnCode returns, which keeps
            // the caller's value when the call fails.
            checkReturnCode("SelnevelDeviceModeExGetCount", NativeMethods.SelnevelDeviceModeExGetCount(this.Context, (uint)i_itemID, i_devMode, out count));
            o_count = count;
        }

        /// <summary>
        /// DEVMODE構造体の設定値のデータサイズ(バイト数)を取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="o_size">データサイズ。エラーのときは変更しない</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void SelnevelDeviceModeExGetSize(IwItemID i_itemID, IntPtr i_devMode, ref uint o_size)
        {
            uint size;
            // Same pattern as GetCount: the result lands in a local and reaches o_size only on
            // success.
            checkReturnCode("SelnevelDeviceModeExGetSize", NativeMethods.SelnevelDeviceModeExGetSize(this.Context, (uint)i_itemID, i_devMode, out size));
            o_size = size;
        }

        /// <summary>
        /// DEVMODE構造体の設定値(選択肢)を列挙します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="o_aryccdStruct">選択肢を受け取るCCDSDK汎用構造体の配列(SelnevelDeviceModeExGetCountの個数、同じ型の要素)</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        /// <exception cref="CIwMarshalException">変換に失敗しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void SelnevelDeviceModeExEnumItems(IwItemID i_itemID, IntPtr i_devMode, CIwAbstractCCDData[] o_aryccdStruct)
        {
            // Delegates to getItems, which holds the buffer layout shared with
            // SelnevelDeviceModeExItemInfo. The method group converts to GetItemsFunction because
            // the two signatures match.
            getItems("SelnevelDeviceModeExEnumItems", NativeMethods.SelnevelDeviceModeExEnumItems, i_itemID, i_devMode, o_aryccdStruct);
        }

        /// <summary>
        /// DEVMODE構造体の設定値(選択肢)を文字列で列挙します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="o_aryData">選択肢を受け取る配列(SelnevelDeviceModeExGetCountの個数)</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public unsafe void SelnevelDeviceModeExEnumItems(IwItemID i_itemID, IntPtr i_devMode, string[] o_aryData)
        {
            if (o_aryData == null)
            {
                throw new ArgumentNullException("o_aryData");
            }

            // Each string gets a fixed 64-byte slot. Four requested entries allocate 256 bytes,
            // and entry i starts at byte 64 * i.
            uint size = ENUM_STRING_SIZE * (uint)o_aryData.Length;
            IntPtr data = Marshal.AllocHGlobal((int)size);
            try
            {
                CIwCCDDataMarshaler.Clear((byte*)data, size);
                // The native function receives both the slot size and the slot count, which gives
                // it the stride and the number of entries it may write.
                checkReturnCode("SelnevelDeviceModeExEnumItems", NativeMethods.SelnevelDeviceModeExEnumItems(this.Context, (uint)i_itemID, i_devMode, data, ENUM_STRING_SIZE, (uint)o_aryData.Length));
                for (int index = 0; index < o_aryData.Length; index++)
                {
                    // 終端がなくても領域の中で止める
                    char* ptrString = (char*)((byte*)data + ENUM_STRING_SIZE * index);
                    int length = 0;
                    // A slot holds 64 / 2 = 32 UTF-16 characters, and the scan stops after at most
                    // 31 of them. A slot whose 31st character is not '\0' therefore yields a
                    // 31-character string.
                    while (length < ENUM_STRING_SIZE / sizeof(char) - 1 && ptrString[length] != '\0')
                    {
                        length++;
                    }
                    // new string copies the characters, so the result stays valid after the buffer
                    // is freed below.
                    o_aryData[index] = new string(ptrString, 0, length);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        /// <summary>
        /// DEVMODE構造体のアイテムの情報(利用できるアイテムの一覧など)を取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="o_aryccdStruct">情報を受け取るCCDSDK汎用構造体の配列(SelnevelDeviceModeExGetCountの個数、同じ型の要素)</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        /// <exception cref="CIwMarshalException">変換に失敗しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void SelnevelDeviceModeExItemInfo(IwItemID i_itemID, IntPtr i_devMode, CIwAbstractCCDData[] o_aryccdStruct)
        {
            // Uses the same buffer handling as the structure overload of
            // SelnevelDeviceModeExEnumItems; only the imported function differs.
            getItems("SelnevelDeviceModeExItemInfo", NativeMethods.SelnevelDeviceModeExItemInfo, i_itemID, i_devMode, o_aryccdStruct);
        }

        /// <summary>
        /// DEVMODE構造体に対して処理(ダイアログの表示、認証など)を実行し、結果をCCDSDK汎用構造体に受け取ります。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="io_ccdStruct">指定と結果のCCDSDK汎用構造体</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        /// <exception cref="CIwMarshalException">変換に失敗しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public unsafe void SelnevelDeviceModeExExecute(IwItemID i_itemID, IntPtr io_devMode, CIwAbstractCCDData io_ccdStruct)
        {
            if (io_ccdStruct == null)
            {
                throw new ArgumentNullException("io_ccdStruct");
            }

            // The object travels both ways. It is serialised into the buffer, the native call may
            // rewrite the buffer, and the same buffer is decoded back into io_ccdStruct.
            uint size = io_ccdStruct.UnmanagedDataSize;
            IntPtr data = Marshal.AllocHGlobal((int)size);
            try
            {
                CIwCCDDataMarshaler.ToUnmanaged(io_ccdStruct, (byte*)data);
                checkReturnCode("SelnevelDeviceModeExExecute", NativeMethods.SelnevelDeviceModeExExecute(this.Context, (uint)i_itemID, io_devMode, data, size));
                // This runs only after success, so a failed call leaves io_ccdStruct as the caller
                // passed it.
                CIwCCDDataMarshaler.FromUnmanaged(io_ccdStruct, (byte*)data);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        /// <summary>
        /// DEVMODE構造体の設定値を工場出荷時の初期値に戻します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DEVMODE構造体へのポインタ</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public void SelnevelDeviceModeExFactoryReset(IwItemID i_itemID, IntPtr io_devMode)
        {
            // No buffer is involved; the native function works directly on the caller's DEVMODE.
            checkReturnCode("SelnevelDeviceModeExFactoryReset", NativeMethods.SelnevelDeviceModeExFactoryReset(this.Context, (uint)i_itemID, io_devMode));
        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// CCDSDKのコンテキストを破棄します。2回目以降の呼び出しは何もしません。
        /// </summary>
        /// <exception cref="CIwTerminationException">コンテキストの破棄に失敗したとき</exception>
        public void Dispose()
        {
            this.Dispose(true);
            // This line is reached only if Dispose(true) did not throw. If it did throw, the later
            // finalizer run returns at the m_disposed check.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// CCDSDKのコンテキストを破棄します。
        /// </summary>
        /// <param name="i_disposing">Disposeからの呼び出しかどうか(ファイナライザからはfalse)</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Returns early when Dispose is called again, or when the finalizer runs after an
            // explicit Dispose.
            if (this.m_disposed)
            {
                return;
            }
            // The flag is set before the native destroy, so even when destruction fails and
            // throws, neither a second Dispose nor the finalizer calls destroy again.
            this.m_disposed = true;

            // Zero means the constructor never obtained a context, so there is nothing to destroy.
            if (this.m_context != IntPtr.Zero)
            {
                uint returnCode = NativeMethods.SelnevelDeviceModeDestroy(this.m_context);
                // The handle is cleared whatever the return code is, so it is never used again
                // after a destroy attempt.
                this.m_context = IntPtr.Zero;

                // ファイナライザからは例外をスローしない
                if (returnCode != (uint)IwReturnCode.Success && i_disposing)
                {
                    // Only an explicit Dispose reports the failure. A finalizer run stays silent,
                    // because an unhandled exception on the finalizer thread ends the process.
                    CDtDefines.LOGGER.LogError("{0}に失敗しました。エラーコード：{1}", "SelnevelDeviceModeDestroy", returnCode);
                    throw new CIwTerminationException(returnCode);
                }
            }
        }

        #endregion

        #region CCDSDK.dll

        /// <summary>
        /// CCDSDK(CCDSDK.dll)の関数の宣言。
        /// </summary>
        /// <remarks>
        /// どの関数もIwReturnCodeの値を返す。コンテキストはSelnevelDeviceModeCreateで作成し、
        /// SelnevelDeviceModeDestroyで破棄する。データの領域のサイズはバイト数。
        /// </remarks>
        private static class NativeMethods
        {
            #region 定数

            /// <summary>
            /// CCDSDKのDLL名
            /// </summary>
            private const string CCDSDK_DLL = "CCDSDK.dll";

            #endregion

            #region CCDSDK.dll

            /// <summary>
            /// Every import returns a raw uint. Callers compare it with IwReturnCode.Success cast
            /// to uint, and checkReturnCode casts it back for the exception.
            /// </summary>
            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeCreate(out IntPtr o_context);

            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeDestroy(IntPtr i_context);

            /// <summary>
            /// This is the only import that takes a string, so it alone sets CharSet.Unicode; the
            /// default would marshal the printer name as ANSI.
            /// </summary>
            [DllImport(CCDSDK_DLL, CharSet = CharSet.Unicode)]
            internal static extern uint SelnevelDeviceModeInit(IntPtr i_context, string i_printerName, IntPtr i_devMode);

            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeTerm(IntPtr i_context);

            /// <summary>
            /// This is the generic getter. The caller supplies a buffer and its byte size, which
            /// lets one entry point serve both the uint overload and the structure overload.
            /// </summary>
            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeExGetItem(IntPtr i_context, uint i_itemID, IntPtr i_devMode, IntPtr o_data, uint i_size);

            /// <summary>
            /// This is the generic setter, shared by the uint, uint array and structure overloads;
            /// i_size is the total byte count.
            /// </summary>
            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeExSetItem(IntPtr i_context, uint i_itemID, IntPtr io_devMode, IntPtr i_data, uint i_size);

            /// <summary>
            /// The count arrives through an out parameter, so no buffer has to be sized.
            /// </summary>
            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeExGetCount(IntPtr i_context, uint i_itemID, IntPtr i_devMode, out uint o_count);

            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeExGetSize(IntPtr i_context, uint i_itemID, IntPtr i_devMode, out uint o_size);

            /// <summary>
            /// The element size and count are separate parameters. The signature matches
            /// GetItemsFunction, so getItems can call either this import or
            /// SelnevelDeviceModeExItemInfo.
            /// </summary>
            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeExEnumItems(IntPtr i_context, uint i_itemID, IntPtr i_devMode, IntPtr o_data, uint i_elementSize, uint i_count);

            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeExItemInfo(IntPtr i_context, uint i_itemID, IntPtr i_devMode, IntPtr o_data, uint i_elementSize, uint i_count);

            /// <summary>
            /// The wrapper both writes this buffer before the call and reads it back afterwards.
            /// </summary>
            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeExExecute(IntPtr i_context, uint i_itemID, IntPtr io_devMode, IntPtr io_data, uint i_size);

            [DllImport(CCDSDK_DLL)]
            internal static extern uint SelnevelDeviceModeExFactoryReset(IntPtr i_context, uint i_itemID, IntPtr io_devMode);

            #endregion
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 配列で受け取るAPIの関数の型
        /// </summary>
        private delegate uint GetItemsFunction(IntPtr i_context, uint i_itemID, IntPtr i_devMode, IntPtr o_data, uint i_elementSize, uint i_count);

        /// <summary>
        /// 配列で受け取るAPIを呼び出し、各要素へ変換します。
        /// </summary>
        /// <param name="i_apiName">APIの名前(ログ用)</param>
        /// <param name="i_function">APIの関数</param>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <param name="o_aryccdStruct">受け取るCCDSDK汎用構造体の配列</param>
        private unsafe void getItems(string i_apiName, GetItemsFunction i_function, IwItemID i_itemID, IntPtr i_devMode, CIwAbstractCCDData[] o_aryccdStruct)
        {
            // Validation and sizing happen before allocation, so a null array or element throws
            // without touching native memory.
            uint elementSize = getElementSize(o_aryccdStruct, "o_aryccdStruct");
            uint size = elementSize * (uint)o_aryccdStruct.Length;
            IntPtr data = Marshal.AllocHGlobal((int)size);
            try
            {
                CIwCCDDataMarshaler.Clear((byte*)data, size);
                // The library receives the element size and the element count, and the block is
                // read in steps of one element size. For example, five 16-byte elements give an
                // 80-byte block read at offsets 0 through 64.
                checkReturnCode(i_apiName, i_function(this.Context, (uint)i_itemID, i_devMode, data, elementSize, (uint)o_aryccdStruct.Length));
                for (int index = 0; index < o_aryccdStruct.Length; index++)
                {
                    // Each element is decoded from its own slot, in array order.
                    CIwCCDDataMarshaler.FromUnmanaged(o_aryccdStruct[index], (byte*)data + elementSize * index);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        /// <summary>
        /// 配列の要素1件の領域のバイト数(先頭の要素のUnmanagedDataSize)を取得します。
        /// </summary>
        /// <param name="i_aryData">CCDSDK汎用構造体の配列</param>
        /// <param name="i_paramName">引数の名前</param>
        /// <returns>要素1件のバイト数。要素がなければ0</returns>
        /// <exception cref="ArgumentNullException">配列または要素がnullのとき</exception>
        private static uint getElementSize(CIwAbstractCCDData[] i_aryData, string i_paramName)
        {
            // Array.IndexOf with null finds any null entry, so one test covers the array and all
            // of its elements. The exception carries the caller's parameter name.
            if (i_aryData == null || Array.IndexOf(i_aryData, null) >= 0)
            {
                throw new ArgumentNullException(i_paramName);
            }
            // An empty array yields 0, which makes the total buffer size 0 for the callers.
            return i_aryData.Length == 0 ? 0u : i_aryData[0].UnmanagedDataSize;
        }

        /// <summary>
        /// CCDSDKのAPIの戻り値を確認し、エラーならCIwAPIExceptionをスローします。
        /// </summary>
        /// <param name="i_apiName">APIの名前(ログ用)</param>
        /// <param name="i_returnCode">APIの戻り値</param>
        /// <exception cref="CIwAPIException">戻り値がSuccess以外のとき</exception>
        private static void checkReturnCode(string i_apiName, uint i_returnCode)
        {
            // Success is the only accepted value. Any other code, including one that IwReturnCode
            // does not define, is logged and thrown.
            if (i_returnCode != (uint)IwReturnCode.Success)
            {
                // Each caller passes the API name only so that it can appear in this log line.
                CDtDefines.LOGGER.LogError("{0}に失敗しました。エラーコード：{1}", i_apiName, i_returnCode);
                throw new CIwAPIException((IwReturnCode)i_returnCode);
            }
        }

        #endregion
    }
}
