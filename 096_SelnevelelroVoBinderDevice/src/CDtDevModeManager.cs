/*
 * Reads and edits a printer DEVMODE buffer that the caller owns, either through the marshalled
 * DT_DEVMODE structure or through the CCD SDK wrapper's per-item get, set, size and factory-reset
 * calls. Direct edits all follow one sequence: copy the buffer into a DT_DEVMODE, change fields
 * and set their DmFields bits, write the struct into a temporary unmanaged block, copy that block
 * back over the caller's buffer, then open the printer and pass the buffer to DocumentProperties
 * as both input and output so the driver merges it. Where an instance method checks, it takes the
 * SDK path when the wrapper is present and the item is in the available-item list given to the
 * constructor; otherwise it falls back to DEVMODE fields, does nothing, or throws, depending on
 * the method. Static helpers also allocate a new DEVMODE filled from the printer's defaults and
 * reset one according to custom settings and a cached list of baseline items.
 */
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Reflection;
using System.Security;
using Selnevel.elroVo.Common.PrinterCacheManager;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    /// <summary>
    /// DEVMODE管理クラス
    /// </summary>
    /// <remarks>DEVMODE構造体へのアクセスを管理する。</remarks>
    class CDtDevModeManager
    {
        #region 定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string STRING_CLASSNAME = "CDtDevModeManager";

        /// <summary>
        /// DocumentPropertiesのモード(DM_IN_BUFFER | DM_OUT_BUFFER)
        /// </summary>
        private const uint DM_IN_OUT_BUFFER = 10;

        #endregion

        #region メンバー変数

        /// <summary>
        /// CCDSDKラッパーオブジェクト
        /// </summary>
        private CDtCcdSdkWrapper m_ccdSdkWrapper = null;

        /// <summary>
        /// プリンタが保持するアイテムのリスト
        /// </summary>
        private SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> m_availableItemList = null;

        #endregion


        /******************************************************************
         * CDtDevModeManager()
         *
         * @brief   コンストラクタ （引数：なし）
         *
         * @param	なし
         *
         * @return	なし
         *
         * ****************************************************************/
        #region CDtDevModeManager
        #region Public Methods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>使用するブリッジライブラリの種類を考慮する。</remarks>
        public CDtDevModeManager()
        {
            try
            {
                // ログ出力処理
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // クラス変数をインスタンス化する
                this.m_ccdSdkWrapper = null;
                // Both references stay null here, so any instance method that calls ContainsKey on
                // the item list fails with a NullReferenceException; objects built with this
                // constructor only suit members that touch neither field, such as ToString.
                this.m_availableItemList = null;
            }
            catch (System.Exception a_e)
            {
                // ログ出力処理
                CDtDefines.LOGGER.LogErrorException(a_e);
                // A bare throw rethrows the same exception with its original stack trace after it
                // has been logged; the finally block still writes the end log.
                throw;
            }
            finally
            {
                //ログ出力処理
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion
        /******************************************************************
         * CDtDevModeManager()
         *
         * @brief   コンストラクタ （引数：あり）
         *
         * @param   i_ccdSdkWrapper
         * @param   i_availableItemList
         *
         * @return	なし
         *
         * ****************************************************************/
        #region CDtDevModeManager
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>コンストラクタ</remarks>
        /// <param name="i_ccdSdkWrapper">[in]CCDSDK Wrapperオブジェクト。</param>
        /// <param name="i_availableItemList">[in]プリンタのアイテム一覧。</param>
        public CDtDevModeManager(
            CDtCcdSdkWrapper i_ccdSdkWrapper,
            SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> i_availableItemList)
        {
            try
            {
                //ログ出力処理
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_ccdSdkWrapper,
                    i_availableItemList);

                //クラス変数をインスタンス化する
                this.m_ccdSdkWrapper = i_ccdSdkWrapper;
                // The caller's wrapper and list objects are stored by reference, so later changes
                // to that list change which items this manager treats as available. Either may be
                // null; each method's own guard decides whether that means a fallback, a silent
                // return or an exception.
                this.m_availableItemList = i_availableItemList;
            }
            finally
            {
                //ログ出力処理
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /******************************************************************
         * GetPaperSize()
         *
         * @brief   用紙サイズを取得する
         *
         * @param	i_devMode  : [in]DEVMODE構造体へのポインタ
         *
         * @return	char       : 用紙サイズID
         *
         * ****************************************************************/
        #region GetPaperSize
        /// <summary>
        /// 用紙サイズを取得する
        /// </summary>
        /// <param name="i_devMode">[in]DEVMODE構造体へのポインタ</param>
        /// <returns>用紙サイズID</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static short GetPaperSize(IntPtr i_devMode)
        {
            // The default struct gives the finally block a value to log even when marshalling
            // throws; in that case the end log shows the field of the freshly constructed
            // DT_DEVMODE, and the exception continues to the caller.
            DT_DEVMODE dt_devMode = new DT_DEVMODE();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);
                // Only reads the buffer: the public DEVMODE fields are copied into a managed
                // DT_DEVMODE. i_devMode must point to a valid DEVMODE, because there is no check
                // before the copy.
                dt_devMode = (DT_DEVMODE)Marshal.PtrToStructure(i_devMode, typeof(DT_DEVMODE));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", dt_devMode.DmPaperSize);
            }
            // Returns DmPaperSize as stored, without looking at the PaperSize bit of DmFields, so
            // a buffer set up by SetCustomPaperSize returns the user-defined ID rather than a
            // standard one.
            return dt_devMode.DmPaperSize;
        }
        #endregion

        /******************************************************************
         * SetPaperSize()
         *
         * @brief   用紙サイズを設定する
         *
         * @param	i_paperSize : [in]用紙サイズID
         * @param	io_devMode  : [in/out]DEVMODE構造体へのポインタ
         *
         * @return	Nothing     : なし
         *
         * ****************************************************************/
        #region SetPaperSize
        /// <summary>
        /// 用紙サイズを設定する
        /// </summary>
        /// <param name="i_paperSize">[in]用紙サイズID</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetPaperSize(int i_paperSize, IntPtr io_devMode, string i_printerName)
        {
            // Convert.ToInt16 in the delegated call throws OverflowException for a size outside
            // the short range, for example 40000, before the buffer is touched. The static
            // overload does the whole DEVMODE edit and driver round trip; this wrapper only adds
            // the SDK tray item afterwards.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_paperSize,
                    io_devMode);

                // 用紙サイズ設定
                CDtDevModeManager.SetPaperSize(Convert.ToInt16(i_paperSize), io_devMode, i_printerName);

                // 用紙サイズトレイ自動選択定義を変更する
                bool result = this.m_availableItemList.ContainsKey(IwItemID.DtPaperSizeTrayAutoID);
                // The SDK write is skipped silently when the wrapper is null or the printer does
                // not list DtPaperSizeTrayAutoID; the paper size itself is already applied and
                // merged by the driver at this point.
                if (this.m_ccdSdkWrapper != null && result)
                {
                    // Convert.ToUInt32((ushort)0) is simply 0, the same value the init list uses
                    // for this item to turn automatic tray selection off.
                    uint value = Convert.ToUInt32((ushort)0);
                    // Written straight into io_devMode through the SDK after DocumentProperties
                    // has run, so this change is not passed through the driver again by this
                    // method.
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtPaperSizeTrayAutoID, io_devMode, value);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion
        #region SetPaperSize
        /// <summary>
        /// 用紙サイズを設定する
        /// </summary>
        /// <param name="i_paperSize">[in]用紙サイズID</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static void SetPaperSize(short i_paperSize, IntPtr io_devMode, string i_printerName)
        {
            // Both start at zero so the finally block can tell which of the two resources were
            // actually acquired and release only those.
            IntPtr devModeAfterSet = IntPtr.Zero;   // 変更後DEVMODE構造体へのポインタ
            IntPtr hPrinter = IntPtr.Zero;          // プリンタデバイスのハンドル

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_paperSize, io_devMode);

                //DEVMODE構造体をDT_DEVMODE構造体へ変換
                DT_DEVMODE dtDevMode = (DT_DEVMODE)Marshal.PtrToStructure(io_devMode, typeof(DT_DEVMODE));
                //用紙サイズを設定
                dtDevMode.DmPaperSize = i_paperSize;
                //用紙サイズを設定したので、用紙長、用紙幅フィールドは使用しないことを設定する
                dtDevMode.DmFields |= Convert.ToUInt32(DtDmFields.PaperSize, CultureInfo.InvariantCulture);
                // Clearing PaperLength and PaperWidth leaves DmPaperSize as the only size source
                // the driver is told to use, so dimensions left by an earlier SetCustomPaperSize
                // are no longer marked valid.
                dtDevMode.DmFields &= ~Convert.ToUInt32(DtDmFields.PaperLength, CultureInfo.InvariantCulture);
                // Example: DmFields with PaperSize, PaperLength and PaperWidth all set ends with
                // only the PaperSize bit of the three; other bits, such as Orientation, are kept
                // by the OR and AND masks.
                dtDevMode.DmFields &= ~Convert.ToUInt32(DtDmFields.PaperWidth, CultureInfo.InvariantCulture);

                //第二引数のDEVMODEに設定するために、DT_DEVMODE構造体をDEVMODE構造体へ変換したポインタを作成(第二引数、第三引数は同じポインタで良い)
                devModeAfterSet = Marshal.AllocHGlobal(dtDevMode.DmSize);
                // The struct is written into a separate block of DmSize bytes and then copied, so
                // exactly DmSize bytes of the caller's buffer are overwritten; any bytes after the
                // public part, such as driver-private data, keep their contents.
                Marshal.StructureToPtr(dtDevMode, devModeAfterSet, true);
                //DEVMODEを更新
                NativeMethods.CopyMemory(io_devMode, devModeAfterSet, Convert.ToUInt32(dtDevMode.DmSize));

                //プリンタデバイスハンドルを取得する
                if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || (hPrinter == IntPtr.Zero))
                {
                    // GetLastWin32Error must be read right after the failing call, before other
                    // calls can replace the thread's last-error value.
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "OpenPrinter", true);
                    // The helper is asked with its third argument true and returns the exception
                    // to raise; when one is returned it is logged and thrown, and the finally
                    // block still frees the temporary block.
                    if (win32Exception != null)
                    {
                        // ログ出力処理
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }

                //プリンタドライバのプロパティダイアログを操作しないように指定し、DEVMODEを設定する
                int LResult = NativeMethods.DocumentProperties(
                    IntPtr.Zero, hPrinter, i_printerName, io_devMode, io_devMode, DM_IN_OUT_BUFFER);
                // DocumentProperties with mode 10, that is DM_IN_BUFFER (8) plus DM_OUT_BUFFER
                // (2), and the same pointer as input and output lets the driver merge the edited
                // fields and write the result back into io_devMode; a zero window handle means no
                // dialog, and IDOK means success.
                if (LResult != NativeMethods.IDOK)
                {
                    // Same error path as OpenPrinter: the last error is read first, then the
                    // helper's exception, if any, is logged and thrown.
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "DocumentProperties", true);
                    if (win32Exception != null)
                    {
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }
            }
            finally
            {
                //変更後DEVMODE構造体へのポインタを解放
                if (devModeAfterSet != IntPtr.Zero)
                {
                    // Freed whenever it was allocated, including when OpenPrinter or
                    // DocumentProperties throws; by then the caller's buffer already holds the
                    // copied struct.
                    Marshal.FreeHGlobal(devModeAfterSet);
                }

                //プリンタデバイスハンドルを開放
                if (hPrinter != IntPtr.Zero)
                {
                    // ClosePrinter failure is only logged, and the helper is called with false, so
                    // cleanup never throws and cannot replace an exception already leaving the try
                    // block.
                    bool result = NativeMethods.ClosePrinter(hPrinter);
                    if (!result)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "ClosePrinter", false);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                        }
                        else
                        {
                            // Fallback message for when the helper returns no exception object, so
                            // the error code still reaches the log.
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lastError);
                        }
                    }
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /******************************************************************
         * getCustomPaperSize()
         *
         * @brief   用紙サイズを取得する
         *
         * @param	i_devMode          : [in]DEVMODE構造体へのポインタ
         *
         * @return	CDtPaperSizeClass  : 用紙サイズクラス
         *
         * ****************************************************************/
        #region getCustomPaperSize
        /// <summary>
        /// 用紙サイズを取得する
        /// </summary>
        /// <param name="i_devMode">[in]DEVMODE構造体へのポインタ</param>
        /// <returns>CDtPaperSizeClass : 用紙サイズクラス</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static DT_PAPERSIZE GetCustomPaperSize(IntPtr i_devMode)
        {
            // The result starts from the values given to the DT_PAPERSIZE constructor; only Width
            // and Height are overwritten below, so the other constructor values are returned as
            // given.
            DT_DEVMODE dt_devMode = new DT_DEVMODE();
            DT_PAPERSIZE paperSizeClass = new DT_PAPERSIZE(-1, 0, 0, "");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);
                //DEVMODE構造体をDT_DEVMODE構造体へ変換
                dt_devMode = (DT_DEVMODE)Marshal.PtrToStructure(i_devMode, typeof(DT_DEVMODE));
                // Width and Height come straight from DmPaperWidth and DmPaperLength whatever
                // DmPaperSize or DmFields say. Example: a buffer holding DmPaperWidth 2100 and
                // DmPaperLength 2970 yields Width 2100 and Height 2970.
                paperSizeClass.Width = (int)dt_devMode.DmPaperWidth;
                paperSizeClass.Height = (int)dt_devMode.DmPaperLength;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                     "Return = {0}", paperSizeClass);
            }
            return paperSizeClass;
        }
        #endregion

        /******************************************************************
         * setCustomPaperSize()
         *
         * @brief   任意サイズを設定する
         *
         * @param	i_paperWidth  : [in]用紙幅
         * @param	i_paperHeight : [in]用紙長
         * @param	io_devMode    : [in]DT_DEVMODE構造体へのポインタ
         *
         * @return	Nothing       : なし
         *
         * ****************************************************************/
        #region setCustomPaperSize
        /// <summary>
        /// 任意サイズを設定する
        /// </summary>
        /// <param name="i_paperWidth">[in]用紙幅</param>
        /// <param name="i_paperHeight">[in]用紙長</param>
        /// <param name="io_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static void SetCustomPaperSize(
            short i_paperWidth, short i_paperHeight, IntPtr io_devMode, string i_printerName)
        {
            IntPtr devModeAfterSet = IntPtr.Zero;   // 変更後DEVMODE構造体へのポインタ
            IntPtr hPrinter = IntPtr.Zero;          // プリンタデバイスのハンドル

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_paperWidth, i_paperHeight, io_devMode);

                //DEVMODE構造体をDT_DEVMODE構造体へ変換
                DT_DEVMODE dtDevMode = (DT_DEVMODE)Marshal.PtrToStructure(io_devMode, typeof(DT_DEVMODE));

                //用紙サイズを任意用紙サイズに設定
                dtDevMode.DmPaperSize = (short)(int)DtPaperSize.UserDefined;
                //用紙幅、用紙長を設定
                dtDevMode.DmPaperWidth = i_paperWidth;
                // DmPaperSize becomes the user-defined ID while width and length carry the size,
                // and all three bits are then set together, the opposite of SetPaperSize, which
                // clears the two dimension bits.
                dtDevMode.DmPaperLength = i_paperHeight;
                //用紙サイズ、用紙幅、用紙長フィールドは使用することを設定する
                dtDevMode.DmFields |= Convert.ToUInt32(DtDmFields.PaperSize | DtDmFields.PaperWidth | DtDmFields.PaperLength, CultureInfo.InvariantCulture);

                //第二引数のDEVMODEに設定するために、DT_DEVMODE構造体をDEVMODE構造体へ変換したポインタを作成(第二引数、第三引数は同じポインタで良い)
                devModeAfterSet = Marshal.AllocHGlobal(dtDevMode.DmSize);
                // Same write-back as SetPaperSize: DmSize bytes of the edited struct are copied
                // over the caller's buffer before the driver sees it.
                Marshal.StructureToPtr(dtDevMode, devModeAfterSet, true);
                //DEVMODEを更新
                NativeMethods.CopyMemory(io_devMode, devModeAfterSet, Convert.ToUInt32(dtDevMode.DmSize));

                //プリンタデバイスハンドルを取得する
                if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || (hPrinter == IntPtr.Zero))
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "OpenPrinter", true);
                    if (win32Exception != null)
                    {
                        // ログ出力処理
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }

                //プリンタドライバのプロパティダイアログを操作しないように指定し、DEVMODEを設定する
                int LResult = NativeMethods.DocumentProperties(
                    IntPtr.Zero, hPrinter, i_printerName, io_devMode, io_devMode, DM_IN_OUT_BUFFER);
                // Whatever the driver writes back during the merge replaces the caller's buffer
                // contents; a result other than IDOK goes through the same exception helper.
                if (LResult != NativeMethods.IDOK)
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "DocumentProperties", true);
                    if (win32Exception != null)
                    {
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }
            }
            finally
            {
                //変更後DEVMODE構造体へのポインタを解放
                if (devModeAfterSet != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(devModeAfterSet);
                }

                //プリンタデバイスハンドルを開放
                if (hPrinter != IntPtr.Zero)
                {
                    bool result = NativeMethods.ClosePrinter(hPrinter);
                    if (!result)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "ClosePrinter", false);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lastError);
                        }
                    }
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /******************************************************************
         * GetOrientation()
         *
         * @brief   用紙方向ID取得関数
         *
         * @param	i_devMode : [in]DT_DEVMODE構造体へのポインタ
         *
         * @return	short     : 用紙方向ID
         *
         * ****************************************************************/
        #region GetOrientation
        /// <summary>
        /// 用紙方向ID取得関数
        /// </summary>
        /// <param name="i_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <returns>用紙方向ID</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static short GetOrientation(IntPtr i_devMode)
        {
            // As in GetPaperSize, the end log shows the field of the freshly constructed struct if
            // marshalling throws.
            DT_DEVMODE dt_devMode = new DT_DEVMODE();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);
                dt_devMode = (DT_DEVMODE)Marshal.PtrToStructure(i_devMode, typeof(DT_DEVMODE));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", dt_devMode.DmOrientation);
            }
            // Returns DmOrientation raw; whether the Orientation bit of DmFields is set is not
            // checked.
            return dt_devMode.DmOrientation;
        }
        #endregion

        /******************************************************************
         * SetOrientation()
         *
         * @brief   用紙方向ID設定関数
         *
         * @param	i_orientation : [in]用紙方向ID
         * @param	io_devMode    : [in]DT_DEVMODE構造体へのポインタ
         * @param	i_printerName : [in]プリンタ名
         *
         * @return	nothing       : なし
         *
         * ****************************************************************/
        #region SetOrientation
        /// <summary>
        /// 用紙方向ID設定関数
        /// </summary>
        /// <param name="i_orientation">[in]用紙方向ID</param>
        /// <param name="io_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static void SetOrientation(short i_orientation, IntPtr io_devMode, string i_printerName)
        {
            IntPtr devModeAfterSet = IntPtr.Zero;   // 変更後DEVMODE構造体へのポインタ
            IntPtr hPrinter = IntPtr.Zero;          // プリンタデバイスのハンドル

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_orientation, io_devMode);
                //DEVMODE構造体をDT_DEVMODE構造体へ変換
                DT_DEVMODE dtDevMode = (DT_DEVMODE)Marshal.PtrToStructure(io_devMode, typeof(DT_DEVMODE));
                //用紙方向を設定
                dtDevMode.DmOrientation = i_orientation;
                //用紙方向フィールドを使用する
                dtDevMode.DmFields |= Convert.ToUInt32(DtDmFields.Orientation, CultureInfo.InvariantCulture);

                //第二引数のDEVMODEに設定するために、DT_DEVMODE構造体をDEVMODE構造体へ変換したポインタを作成(第二引数、第三引数は同じポインタで良い)
                devModeAfterSet = Marshal.AllocHGlobal(Convert.ToInt32(dtDevMode.DmSize));
                // By this point DmOrientation holds i_orientation unchecked and the Orientation
                // bit is set, so the driver is told to apply it during the merge below.
                Marshal.StructureToPtr(dtDevMode, devModeAfterSet, true);
                //DEVMODEを更新
                NativeMethods.CopyMemory(io_devMode, devModeAfterSet, Convert.ToUInt32(dtDevMode.DmSize));

                //プリンタデバイスハンドルを取得する
                if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || (hPrinter == IntPtr.Zero))
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "OpenPrinter", true);
                    if (win32Exception != null)
                    {
                        // ログ出力処理
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }

                //プリンタドライバのプロパティダイアログを操作しないように指定し、DEVMODEを設定する
                int LResult = NativeMethods.DocumentProperties(
                    IntPtr.Zero, hPrinter, i_printerName, io_devMode, io_devMode, DM_IN_OUT_BUFFER);
                // The driver validates the orientation during the merge; a failure is raised
                // through the helper, and the finally block releases the block and the handle.
                if (LResult != NativeMethods.IDOK)
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "DocumentProperties", true);
                    if (win32Exception != null)
                    {
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }
            }
            finally
            {
                //変更後DEVMODE構造体へのポインタを解放
                if (devModeAfterSet != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(devModeAfterSet);
                }

                //プリンタデバイスハンドルを開放
                if (hPrinter != IntPtr.Zero)
                {
                    bool result = NativeMethods.ClosePrinter(hPrinter);
                    if (!result)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "ClosePrinter", false);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lastError);
                        }
                    }
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /******************************************************************
         * Get2SidedPrint()
         *
         * @brief   両面印刷ID(印刷面)取得関数
         *
         * @param	i_devMode   : [in]DT_DEVMODE構造体へのポインタ
         *
         * @return	uint        : 両面印刷ID(印刷面)
         *
         * ****************************************************************/
        #region Get2SidedPrint
        /// <summary>
        /// 両面印刷ID(印刷面)取得関数
        /// </summary>
        /// <param name="i_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <returns>両面印刷ID</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public uint Get2SidedPrint(IntPtr i_devMode)
        {
            // Filled by reference on the SDK path and assigned from DmDuplex on the fallback path;
            // the end log prints it even when an exception leaves the method.
            uint value = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);

                // 両面印刷定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(IwItemID.DtDuplexPrintID);
                // The SDK path needs only the wrapper and a listed DtDuplexPrintID; this getter
                // has no useCcdSdk switch, unlike GetBindDirect and Set2SidedPrint.
                if (this.m_ccdSdkWrapper != null && result)
                {
                    // CCDAPIを使用して、両面印刷定義を取得する
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.DtDuplexPrintID, i_devMode, ref value);
                }
                else
                {
                    // The fallback reads a copy of the buffer and never writes to it.
                    DT_DEVMODE dtDevMode = (DT_DEVMODE)Marshal.PtrToStructure(i_devMode, typeof(DT_DEVMODE));
                    short dmDuplexOn1Side = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn1Side, CultureInfo.InvariantCulture);
                    short dmDuplexOn2Side = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn2Side, CultureInfo.InvariantCulture);
                    short dmDuplexOn3Side = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn3Side, CultureInfo.InvariantCulture);

                    // On1Side maps to OneSidedPrint, and On2Side and On3Side both map to
                    // TwoSidedPrint, so the side carried by DmDuplex is dropped here;
                    // GetBindDirect reads that side instead.
                    if (dtDevMode.DmDuplex == dmDuplexOn1Side)
                    {
                        value = Convert.ToUInt32(DtAttributeValueOfDuplexPrint.DtAttributeValueOfDuplexPrintOneSidedPrint, CultureInfo.InvariantCulture);
                    }
                    else if (dtDevMode.DmDuplex == dmDuplexOn2Side
                        || dtDevMode.DmDuplex == dmDuplexOn3Side)
                    {
                        // 両面印刷のため、Obverse=0, Reverse=1で固定
                        value = Convert.ToUInt32(DtAttributeValueOfDuplexPrint.DtAttributeValueOfDuplexPrintTwoSidedPrint, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Any other DmDuplex value is logged and raised as ArgumentException
                        // instead of being mapped to a default.
                        string strMessge = string.Format(CultureInfo.InvariantCulture, "存在しない両面印刷ID({0})が指定されました。", Convert.ToInt32(IwItemID.DtDuplexPrintID, CultureInfo.InvariantCulture));
                        CDtDefines.LOGGER.LogError(strMessge);
                        throw new ArgumentException(strMessge);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", value);
            }
            return value;
        }
        #endregion

        /******************************************************************
         * Set2SidedPrint()
         *
         * @brief   両面印刷ID(印刷面)設定関数
         *
         * @param	i_printStyle  : [in]両面印刷ID
         * @param	io_devMode    : [in]DT_DEVMODE構造体へのポインタ
         * @param	i_useCcdSdk   : [in]CCDSDK使用可否
         *
         * @return	nothing       : なし
         *
         * ****************************************************************/
        #region Set2SidedPrint
        /// <summary>
        /// 両面印刷ID(印刷面)設定関数
        /// </summary>
        /// <param name="i_paperOrient">[in]用紙方向</param>
        /// <param name="i_printStyle">[in]印刷スタイル</param>
        /// <param name="i_bindDirect">[in]とじ方向</param>
        /// <param name="io_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        /// <param name="i_useCcdSdk">[in]CCDSDK使用可否</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void Set2SidedPrint(
            int i_paperOrient, int i_printStyle, int i_bindDirect, IntPtr io_devMode, string i_printerName, bool i_useCcdSdk)
        {
            IntPtr devModeAfterSet = IntPtr.Zero;   // 変更後DEVMODE構造体へのポインタ
            IntPtr hPrinter = IntPtr.Zero;          // プリンタデバイスのハンドル

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_printStyle, io_devMode);

                // 両面印刷定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(IwItemID.DtDuplexPrintID);
                // Three conditions pick the SDK path: the caller allows it, the wrapper exists and
                // DtDuplexPrintID is listed; the check is on DtDuplexPrintID even though the item
                // written may be another ID chosen from the print style.
                if ((i_useCcdSdk && this.m_ccdSdkWrapper != null) && result)
                {
                    // CCDAPIによる設定
                    IwItemID attrType = CDtCcdSdkIDConverter.ConvertAttributeValueToItemIDOfPrintStyle(i_printStyle);
                    // The converters derive both the item ID to write and its value from
                    // i_printStyle; binding direction and orientation are not used on this path,
                    // no printer handle is opened, and the finally block therefore skips
                    // ClosePrinter.
                    uint attrValue = CDtCcdSdkIDConverter.ConvertAttributeValueToItemValue(DtAttribute.PrintStyle, i_printStyle);
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(attrType, io_devMode, attrValue);
                }
                else
                {
                    //DEVMODE構造体をDT_DEVMODE構造体へ変換
                    DT_DEVMODE dtDevMode = (DT_DEVMODE)Marshal.PtrToStructure(io_devMode, typeof(DT_DEVMODE));
                    //両面印刷を設定
                    if (Convert.ToUInt32(DtPrintStyle.BothSides, CultureInfo.InvariantCulture) == i_printStyle)
                    {
                        // 両面印刷のとじ方による印刷面を設定
                        switch ((DtBindingLocation)i_bindDirect)
                        {
                            //印刷面 = とじ方向の設定による
                            case DtBindingLocation.LongEdgeLeft:
                            case DtBindingLocation.ShortEdgeLeft:
                                // Left bindings share one mapping: portrait gives On2Side and
                                // every other orientation gives On3Side. Example: ShortEdgeLeft
                                // with Landscape sets DmDuplex to On3Side.
                                switch ((DtPaperOrient)i_paperOrient)
                                {
                                    //排紙方向=縦　→　印刷面=Obverse
                                    case DtPaperOrient.Portrait:
                                        dtDevMode.DmDuplex = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn2Side, CultureInfo.InvariantCulture);
                                        break;
                                    default:
                                        dtDevMode.DmDuplex = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn3Side, CultureInfo.InvariantCulture);
                                        break;
                                }
                                break;
                            case DtBindingLocation.LongEdgeRight:
                            case DtBindingLocation.ShortEdgeRight:
                                // Right bindings invert the left mapping: portrait gives On3Side
                                // and other orientations On2Side, so LongEdgeRight with Portrait
                                // yields On3Side.
                                switch ((DtPaperOrient)i_paperOrient)
                                {
                                    //排紙方向=縦　→　印刷面=Reverse
                                    case DtPaperOrient.Portrait:
                                        dtDevMode.DmDuplex = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn3Side, CultureInfo.InvariantCulture);
                                        break;
                                    default:
                                        dtDevMode.DmDuplex = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn2Side, CultureInfo.InvariantCulture);
                                        break;
                                }
                                break;
                            // Other binding values leave DmDuplex as it was, but the Duplex bit is
                            // still set below and the buffer still goes through
                            // DocumentProperties.
                            default:
                                // 上記以外は、何もしない
                                break;
                        }
                    }
                    else
                    {
                        //両面印刷なし。
                        dtDevMode.DmDuplex = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn1Side, CultureInfo.InvariantCulture);
                    }

                    // The Duplex bit is set for every fallback outcome, including the one-sided
                    // case and the unchanged-value case, so DmDuplex is always marked valid for
                    // the driver.
                    dtDevMode.DmFields |= Convert.ToUInt32(DtDmFields.Duplex, CultureInfo.InvariantCulture);

                    //第二引数のDEVMODEに設定するために、DT_DEVMODE構造体をDEVMODE構造体へ変換したポインタを作成(第二引数、第三引数は同じポインタで良い)
                    devModeAfterSet = Marshal.AllocHGlobal(Convert.ToInt32(dtDevMode.DmSize));
                    // From here the fallback repeats the common write-back and driver merge; only
                    // this branch allocates memory or opens the printer.
                    Marshal.StructureToPtr(dtDevMode, devModeAfterSet, true);
                    //DEVMODEを更新
                    NativeMethods.CopyMemory(io_devMode, devModeAfterSet, Convert.ToUInt32(dtDevMode.DmSize));

                    //プリンタデバイスハンドルを取得する
                    if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || (hPrinter == IntPtr.Zero))
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "OpenPrinter", true);
                        if (win32Exception != null)
                        {
                            // ログ出力処理
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                            throw win32Exception;
                        }
                    }

                    //プリンタドライバのプロパティダイアログを操作しないように指定し、DEVMODEを設定する
                    int LResult = NativeMethods.DocumentProperties(
                        IntPtr.Zero, hPrinter, i_printerName, io_devMode, io_devMode, DM_IN_OUT_BUFFER);
                    if (LResult != NativeMethods.IDOK)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "DocumentProperties", true);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                            throw win32Exception;
                        }
                    }
                }
            }
            finally
            {
                //変更後DEVMODE構造体へのポインタを解放
                if (devModeAfterSet != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(devModeAfterSet);
                }

                //プリンタデバイスハンドルを開放
                if (hPrinter != IntPtr.Zero)
                {
                    bool result = NativeMethods.ClosePrinter(hPrinter);
                    if (!result)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "ClosePrinter", false);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lastError);
                        }
                    }
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /******************************************************************
         * GetBindDirect()
         *
         * @brief   とじ方向ID(とじしろ)取得関数
         *
         * @param	i_devMode   : [in]DT_DEVMODE構造体へのポインタ
         * @param	i_useCcdSdk : [in]CCDSDK使用可否
         *
         * @return	uint        : とじ方向ID(とじしろ)
         *
         * ****************************************************************/
        #region GetBindDirect
        /// <summary>
        /// とじ方向ID(とじしろ)取得関数
        /// </summary>
        /// <param name="i_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <param name="i_useCcdSdk">[in]CCDSDK使用可否</param>
        /// <returns>とじ方向ID</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public uint GetBindDirect(IntPtr i_devMode, bool i_useCcdSdk)
        {
            uint value = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);

                // とじ方向定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(IwItemID.DtHoleMarginAttrID);
                // Gated on DtHoleMarginAttrID, the binding item, together with the caller's switch
                // and the wrapper.
                if ((i_useCcdSdk && this.m_ccdSdkWrapper != null) && result)
                {
                    // The SDK returns the binding value itself, so the left-or-right-only mapping
                    // of the fallback does not apply on this path.
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.DtHoleMarginAttrID, i_devMode, ref value);
                }
                else
                {
                    DT_DEVMODE dtDevMode = (DT_DEVMODE)Marshal.PtrToStructure(i_devMode, typeof(DT_DEVMODE));
                    short dmDuplexOn1Side = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn1Side, CultureInfo.InvariantCulture);
                    short dmDuplexOn2Side = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn2Side, CultureInfo.InvariantCulture);
                    short dmDuplexOn3Side = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn3Side, CultureInfo.InvariantCulture);

                    // Fallback: On2Side reads as ShortEdgeLeft and On3Side as ShortEdgeRight.
                    // DmDuplex keeps only the side, so LongEdgeLeft written by SetBindDirect on
                    // the fallback path becomes On2Side and reads back here as ShortEdgeLeft.
                    if (dtDevMode.DmDuplex == dmDuplexOn1Side)
                    {
                        // 両面印刷でない場合は、0：短辺左開きで固定
                        value = Convert.ToUInt32(DtAttributeValueOfBindingLocation.DtAttributeValueOfBindingLocationShortEdgeLeft, CultureInfo.InvariantCulture);
                    }
                    else if (dtDevMode.DmDuplex == dmDuplexOn2Side)
                    {
                        value = Convert.ToUInt32(DtAttributeValueOfBindingLocation.DtAttributeValueOfBindingLocationShortEdgeLeft, CultureInfo.InvariantCulture);
                    }
                    else if (dtDevMode.DmDuplex == dmDuplexOn3Side)
                    {
                        value = Convert.ToUInt32(DtAttributeValueOfBindingLocation.DtAttributeValueOfBindingLocationShortEdgeRight, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // Unknown DmDuplex values are logged and raised as ArgumentException
                        // rather than mapped to a default.
                        string strMessge = string.Format(CultureInfo.InvariantCulture, "存在しないとじ方向ID({0})が指定されました。", Convert.ToInt32(IwItemID.DtHoleMarginAttrID, CultureInfo.InvariantCulture));
                        CDtDefines.LOGGER.LogError(strMessge);
                        throw new ArgumentException(strMessge);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", value);
            }
            return value;
        }
        #endregion

        /******************************************************************
         * SetBindDirect()
         *
         * @brief   とじ方向ID(とじしろ)設定関数
         *
         * @param	i_bindDirect : [in]とじ方向ID(とじしろ)
         * @param	io_devMode   : [in]DT_DEVMODE構造体へのポインタ
         * @param	i_printerName: [in]プリンタ名
         * @param	i_useCcdSdk  : [in]CCDSDK使用可否
         *
         * @return	nothing      : なし
         *
         *
         * ****************************************************************/
        #region SetBindDirect
        /// <summary>
        /// とじ方向ID(とじしろ)設定関数
        /// </summary>
        /// <param name="i_bindDirect">[in]とじ方向ID</param>
        /// <param name="io_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetBindDirect(uint i_bindDirect, IntPtr io_devMode, string i_printerName)
        {
            // Forwards with useCcdSdk true, so this overload takes the SDK path whenever the
            // wrapper exists and DtHoleMarginAttrID is listed.
            SetBindDirect(i_bindDirect, io_devMode, i_printerName, true);
        }

        /// <summary>
        /// とじ方向ID(とじしろ)設定関数
        /// </summary>
        /// <param name="i_bindDirect">[in]とじ方向ID</param>
        /// <param name="io_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        /// <param name="i_useCcdSdk">[in]CCDSDK使用可否</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetBindDirect(uint i_bindDirect, IntPtr io_devMode, string i_printerName, bool i_useCcdSdk)
        {
            IntPtr devModeAfterSet = IntPtr.Zero;   // 変更後DEVMODE構造体へのポインタ
            IntPtr hPrinter = IntPtr.Zero;          // プリンタデバイスのハンドル

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_bindDirect, io_devMode);

                // とじ方向定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(IwItemID.DtHoleMarginAttrID);
                if ((i_useCcdSdk && this.m_ccdSdkWrapper != null) && result)
                {
                    // On the SDK path the binding value is written unchanged; the DEVMODE duplex
                    // field and the printer handle are not touched.
                    uint value = i_bindDirect;
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtHoleMarginAttrID, io_devMode, value);
                }
                else
                {
                    //DEVMODE構造体をDT_DEVMODE構造体へ変換
                    DT_DEVMODE dtDevMode =
                        (DT_DEVMODE)Marshal.PtrToStructure(io_devMode, typeof(DT_DEVMODE));

                    short dmDuplexOn1Side = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn1Side, CultureInfo.InvariantCulture);
                    short dmDuplexOn2Side = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn2Side, CultureInfo.InvariantCulture);
                    short dmDuplexOn3Side = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn3Side, CultureInfo.InvariantCulture);

                    // Mapping by the current DmDuplex: one-sided stays one-sided and the binding
                    // is ignored; On2Side or On3Side is rewritten from the binding; any other
                    // value is forced to On1Side below.
                    if (dtDevMode.DmDuplex == dmDuplexOn1Side) //両面印刷しない場合、何もしない。
                    {
                        // 何もしない
                    }
                    else if (dtDevMode.DmDuplex == dmDuplexOn2Side || dtDevMode.DmDuplex == dmDuplexOn3Side)
                    {
                        // Left bindings select On2Side and right bindings On3Side regardless of
                        // orientation, unlike Set2SidedPrint, which also looks at portrait versus
                        // other orientations. Example: ShortEdgeRight on an On2Side buffer
                        // switches it to On3Side.
                        switch (i_bindDirect)
                        {
                            case (uint)DtAttributeValueOfBindingLocation.DtAttributeValueOfBindingLocationLongEdgeLeft:
                            case (uint)DtAttributeValueOfBindingLocation.DtAttributeValueOfBindingLocationShortEdgeLeft:
                                dtDevMode.DmDuplex = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn2Side, CultureInfo.InvariantCulture);
                                break;
                            case (uint)DtAttributeValueOfBindingLocation.DtAttributeValueOfBindingLocationLongEdgeRight:
                            case (uint)DtAttributeValueOfBindingLocation.DtAttributeValueOfBindingLocationShortEdgeRight:
                                dtDevMode.DmDuplex = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn3Side, CultureInfo.InvariantCulture);
                                break;
                            default:
                                // An unknown binding value throws before any memory is allocated
                                // or copied, so the caller's buffer is unchanged; the message
                                // reports the value passed.
                                string strMessge = string.Format(CultureInfo.InvariantCulture, "存在しないとじ方向ID({0})が指定されました。", Convert.ToInt32(i_bindDirect, CultureInfo.InvariantCulture));
                                CDtDefines.LOGGER.LogError(strMessge);
                                throw new ArgumentException(strMessge);
                        }
                    }
                    else
                    {
                        // A DmDuplex outside the three known values is normalised to one-sided
                        // here, whereas the getters throw on such values.
                        dtDevMode.DmDuplex = Convert.ToInt16(DtDmDuplex.DtDmDuplexOn1Side, CultureInfo.InvariantCulture);
                    }

                    //両面印刷フィールドを使用する
                    dtDevMode.DmFields |= Convert.ToUInt32(DtDmFields.Duplex, CultureInfo.InvariantCulture);

                    //第二引数のDEVMODEに設定するために、DT_DEVMODE構造体をDEVMODE構造体へ変換したポインタを作成(第二引数、第三引数は同じポインタで良い)
                    devModeAfterSet = Marshal.AllocHGlobal(Convert.ToInt32(dtDevMode.DmSize));
                    // Same write-back and driver merge as the other setters; reached for every
                    // fallback outcome that did not throw.
                    Marshal.StructureToPtr(dtDevMode, devModeAfterSet, true);
                    //DEVMODEを更新
                    NativeMethods.CopyMemory(io_devMode, devModeAfterSet, Convert.ToUInt32(dtDevMode.DmSize));

                    //プリンタデバイスハンドルを取得する
                    if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || (hPrinter == IntPtr.Zero))
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "OpenPrinter", true);
                        if (win32Exception != null)
                        {
                            // ログ出力処理
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                            throw win32Exception;
                        }
                    }

                    //プリンタドライバのプロパティダイアログを操作しないように指定し、DEVMODEを設定する
                    int LResult = NativeMethods.DocumentProperties(
                        IntPtr.Zero, hPrinter, i_printerName, io_devMode, io_devMode, DM_IN_OUT_BUFFER);
                    if (LResult != NativeMethods.IDOK)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "DocumentProperties", true);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                            throw win32Exception;
                        }
                    }
                }
            }
            finally
            {
                //変更後DEVMODE構造体へのポインタを解放
                if (devModeAfterSet != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(devModeAfterSet);
                }

                //プリンタデバイスハンドルを開放
                if (hPrinter != IntPtr.Zero)
                {
                    bool result = NativeMethods.ClosePrinter(hPrinter);
                    if (!result)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "ClosePrinter", false);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lastError);
                        }
                    }
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /******************************************************************
         * GetColorMode()
         *
         * @brief   カラーモードID取得関数
         *
         * @param	i_devMode : [in]DT_DEVMODE構造体へのポインタ
         *
         * @return	uint      : カラーモード
         *
         * ****************************************************************/
        #region GetColorMode
        /// <summary>
        /// カラーモードID取得関数
        /// </summary>
        /// <param name="i_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <returns>カラーモードID</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public uint GetColorMode(IntPtr i_devMode)
        {
            uint colorMode = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);

                // カラーモード定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(IwItemID.DtColorSurfaceAttrID);
                // No useCcdSdk switch here: the wrapper plus a listed DtColorSurfaceAttrID is
                // enough for the SDK path.
                if (this.m_ccdSdkWrapper != null && result)
                {
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.DtColorSurfaceAttrID,
                        i_devMode, ref colorMode);
                }
                else
                {
                    DT_DEVMODE dtDevMode =
                        (DT_DEVMODE)Marshal.PtrToStructure(i_devMode, typeof(DT_DEVMODE));
                    short dmColorOn = Convert.ToInt16(DtDmColorMode.DtDmColorModeOn, CultureInfo.InvariantCulture);
                    short dmColorOff = Convert.ToInt16(DtDmColorMode.DtDmColorModeOff, CultureInfo.InvariantCulture);

                    // Fallback maps DmColor on to Color and off to Mono; any other stored value is
                    // logged and raised as ArgumentException.
                    if (dtDevMode.DmColor == dmColorOn)
                    {
                        colorMode = Convert.ToUInt32(DtAttributeValueOfColorSurface.DtAttributeValueOfColorSurfaceColor, CultureInfo.InvariantCulture);
                    }
                    else if (dtDevMode.DmColor == dmColorOff)
                    {
                        colorMode = Convert.ToUInt32(DtAttributeValueOfColorSurface.DtAttributeValueOfColorSurfaceMono, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        string strMessge = string.Format(CultureInfo.InvariantCulture, "存在しないカラーモードID({0})が指定されました。", Convert.ToInt32(IwItemID.DtColorSurfaceAttrID, CultureInfo.InvariantCulture));
                        CDtDefines.LOGGER.LogError(strMessge);
                        throw new ArgumentException(strMessge);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", colorMode);
            }
            return colorMode;
        }
        #endregion

        /******************************************************************
         * SetColorMode()
         *
         * @brief   カラーモードID設定関数
         *
         * @param	i_colorMode  : [in]カラーモードID
         * @param	io_devMode   : [in]DT_DEVMODE構造体へのポインタ
         * @param	i_printerName: [in]プリンタ名
         *
         * @return	nothing      : なし
         *
         * ****************************************************************/
        #region SetColorMode
        /// <summary>
        /// カラーモードID設定関数
        /// </summary>
        /// <param name="i_colorMode">[in]カラーモードID</param>
        /// <param name="io_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetColorMode(uint i_colorMode, IntPtr io_devMode, string i_printerName)
        {
            IntPtr devModeAfterSet = IntPtr.Zero;   // 変更後DEVMODE構造体へのポインタ
            IntPtr hPrinter = IntPtr.Zero;          // プリンタデバイスのハンドル

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_colorMode, io_devMode);

                // カラーモード定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(IwItemID.DtColorSurfaceAttrID);
                // Same gating as GetColorMode; the SDK receives i_colorMode as given, without the
                // mono-or-color mapping of the fallback.
                if (this.m_ccdSdkWrapper != null && result)
                {
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtColorSurfaceAttrID, io_devMode, i_colorMode);
                }
                else
                {
                    //DEVMODE構造体をDT_DEVMODE構造体へ変換
                    DT_DEVMODE dtDevMode = (DT_DEVMODE)Marshal.PtrToStructure(io_devMode, typeof(DT_DEVMODE));
                    // Only the Mono value turns color off; every other input, including unknown
                    // numbers, selects color. Example: passing the Color value or 99 both set
                    // DmColor to on.
                    switch (i_colorMode)
                    {
                        case (uint)DtAttributeValueOfColorSurface.DtAttributeValueOfColorSurfaceMono:
                            dtDevMode.DmColor = Convert.ToInt16(DtDmColorMode.DtDmColorModeOff, CultureInfo.InvariantCulture);
                            break;
                        default:
                            dtDevMode.DmColor = Convert.ToInt16(DtDmColorMode.DtDmColorModeOn, CultureInfo.InvariantCulture);
                            break;
                    }
                    // Marks DmColor as valid so the driver applies it during the merge below.
                    dtDevMode.DmFields |= Convert.ToUInt32(DtDmFields.Color, CultureInfo.InvariantCulture);

                    //第二引数のDEVMODEに設定するために、DT_DEVMODE構造体をDEVMODE構造体へ変換したポインタを作成(第二引数、第三引数は同じポインタで良い)
                    devModeAfterSet = Marshal.AllocHGlobal(Convert.ToInt32(dtDevMode.DmSize));
                    Marshal.StructureToPtr(dtDevMode, devModeAfterSet, true);
                    //DEVMODEを更新
                    NativeMethods.CopyMemory(io_devMode, devModeAfterSet, Convert.ToUInt32(dtDevMode.DmSize));

                    //プリンタデバイスハンドルを取得する
                    if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || (hPrinter == IntPtr.Zero))
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "OpenPrinter", true);
                        if (win32Exception != null)
                        {
                            // ログ出力処理
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                            throw win32Exception;
                        }
                    }

                    //プリンタドライバのプロパティダイアログを操作しないように指定し、DEVMODEを設定する
                    int LResult = NativeMethods.DocumentProperties(
                        IntPtr.Zero, hPrinter, i_printerName, io_devMode, io_devMode, DM_IN_OUT_BUFFER);
                    if (LResult != NativeMethods.IDOK)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "DocumentProperties", true);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                            throw win32Exception;
                        }
                    }
                }
            }
            finally
            {
                //変更後DEVMODE構造体へのポインタを解放
                if (devModeAfterSet != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(devModeAfterSet);
                }

                //プリンタデバイスハンドルを開放
                if (hPrinter != IntPtr.Zero)
                {
                    bool result = NativeMethods.ClosePrinter(hPrinter);
                    if (!result)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "ClosePrinter", false);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lastError);
                        }
                    }
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /******************************************************************
         * GetCopies()
         *
         * @brief   印刷部数取得関数
         *
         * @param	i_devMode  : [in]DT_DEVMODE構造体へのポインタ
         *
         * @return	short      : 枚数
         *
         * ****************************************************************/
        #region GetCopies
        /// <summary>
        /// 印刷部数取得関数
        /// </summary>
        /// <param name="i_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static short GetCopies(IntPtr i_devMode)
        {
            DT_DEVMODE dt_devMode = new DT_DEVMODE();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);
                dt_devMode = (DT_DEVMODE)Marshal.PtrToStructure(i_devMode, typeof(DT_DEVMODE));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", dt_devMode.DmCopies);
            }
            // Returns DmCopies raw; the Copies bit of DmFields is not consulted.
            return dt_devMode.DmCopies;
        }
        #endregion

        /******************************************************************
         * SetCopies()
         *
         * @brief   印刷部数設定関数
         *
         * @param	i_copies      : [in]印刷部数
         * @param	io_devMode    : [in]DT_DEVMODE構造体へのポインタ
         * @param	i_printerName : [in]プリンタ名
         *
         * @return	nothing       : なし
         *
         * ****************************************************************/
        #region SetCopies
        /// <summary>
        /// 印刷部数設定関数
        /// </summary>
        /// <param name="i_copies">[in]印刷部数</param>
        /// <param name="io_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static void SetCopies(short i_copies, IntPtr io_devMode, string i_printerName)
        {
            IntPtr devModeAfterSet = IntPtr.Zero;   // 変更後DEVMODE構造体へのポインタ
            IntPtr hPrinter = IntPtr.Zero;          // プリンタデバイスのハンドル

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_copies, io_devMode);

                //DEVMODE構造体をDT_DEVMODE構造体へ変換
                DT_DEVMODE dtDevMode =
                        (DT_DEVMODE)Marshal.PtrToStructure(io_devMode, typeof(DT_DEVMODE));
                //印刷部数を設定
                dtDevMode.DmCopies = i_copies;
                // DmCopies is stored as given with no range check and the Copies bit is set, so
                // zero or negative counts reach the driver unchanged in the round trip below.
                dtDevMode.DmFields |= Convert.ToUInt32(DtDmFields.Copies, CultureInfo.InvariantCulture);

                //第二引数のDEVMODEに設定するために、DT_DEVMODE構造体をDEVMODE構造体へ変換したポインタを作成(第二引数、第三引数は同じポインタで良い)
                devModeAfterSet = Marshal.AllocHGlobal(Convert.ToInt32(dtDevMode.DmSize));
                Marshal.StructureToPtr(dtDevMode, devModeAfterSet, true);
                //DEVMODEを更新
                NativeMethods.CopyMemory(io_devMode, devModeAfterSet, Convert.ToUInt32(dtDevMode.DmSize));

                //プリンタデバイスハンドルを取得する
                if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || (hPrinter == IntPtr.Zero))
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "OpenPrinter", true);
                    if (win32Exception != null)
                    {
                        // ログ出力処理
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }

                //プリンタドライバのプロパティダイアログを操作しないように指定し、DEVMODEを設定する
                int LResult = NativeMethods.DocumentProperties(
                    IntPtr.Zero, hPrinter, i_printerName, io_devMode, io_devMode, DM_IN_OUT_BUFFER);
                if (LResult != NativeMethods.IDOK)
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "DocumentProperties", true);
                    if (win32Exception != null)
                    {
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }
            }
            finally
            {
                //変更後DEVMODE構造体へのポインタを解放
                if (devModeAfterSet != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(devModeAfterSet);
                }

                //プリンタデバイスハンドルを開放
                if (hPrinter != IntPtr.Zero)
                {
                    bool result = NativeMethods.ClosePrinter(hPrinter);
                    if (!result)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "ClosePrinter", false);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lastError);
                        }
                    }
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /******************************************************************
         * GetCcdSdkItem()
         *
         * @brief   アイテムの値を取得する関数
         *
         * @param	i_itemID   : [in]アイテムID
         * @param	i_devMode  : [in]DT_DEVMODE構造体へのポインタ
         *
         * @return	uint       : アイテムの取得値
         *
         * ****************************************************************/
        #region GetCcdSdkItem
        /// <summary>
        /// アイテムの値を取得する関数
        /// </summary>
        /// <param name="i_itemID">[in]アイテムID</param>
        /// <param name="i_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <returns>アイテムの取得値</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public uint GetCcdSdkItem(IwItemID i_itemID, IntPtr i_devMode)
        {
            uint value = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_itemID, i_devMode);

                // アイテム定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(i_itemID);
                // There is no DEVMODE fallback here: a missing wrapper or an unlisted item is
                // always an ArgumentException.
                if (this.m_ccdSdkWrapper != null && result)
                {
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExGetItem(i_itemID, i_devMode, ref value);
                }
                else
                {
                    // The message is thrown without being logged first, unlike the duplex and
                    // color getters.
                    string strMassage = string.Format(CultureInfo.InvariantCulture, "利用できないアイテムID({0})が指定されました。", i_itemID);
                    throw new ArgumentException(strMassage);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
            return value;
        }
        #endregion

        /******************************************************************
         * setCcdSdkItem()
         *
         * @brief   アイテムに値を設定する関数
         *
         * @param	i_itemID   : [in]アイテムID
         * @param	io_devMode : [in]DT_DEVMODE構造体へのポインタ
         * @param	i_value    : [in]アイテム値
         *
         * @return	nothing    : なし
         *
         * ****************************************************************/
        #region setCcdSdkItem
        /// <summary>
        /// アイテムに値を設定する関数
        /// </summary>
        /// <param name="i_itemID">[in]アイテムID</param>
        /// <param name="io_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        /// <param name="i_value">[in]アイテム値</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetCcdSdkItem(IwItemID i_itemID, IntPtr io_devMode, uint i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_itemID, io_devMode, i_value);

                // アイテム定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(i_itemID);
                // Generic setter that SetIndexTabPrintingPosition, SetIndexTabShiftWidth and the
                // inserter setters rely on for their availability check and exception.
                if (this.m_ccdSdkWrapper != null && result)
                {
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(i_itemID, io_devMode, i_value);
                }
                else
                {
                    string strMassage = string.Format(CultureInfo.InvariantCulture, "利用できないアイテムID({0})が指定されました。", i_itemID);
                    throw new ArgumentException(strMassage);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /******************************************************************
         * FactoryResetCcdSdkItem()
         *
         * @brief   アイテムを初期化する関数
         *
         * @param	i_itemID   : [in]アイテムID
         * @param	io_devMode : [in]DT_DEVMODE構造体へのポインタ
         *
         * @return	nothing    : なし
         *
         * ****************************************************************/
        #region FactoryResetCcdSdkItem
        /// <summary>
        /// アイテムを初期化する関数
        /// </summary>
        /// <param name="i_itemID">[in]アイテムID</param>
        /// <param name="io_devMode">[in]DT_DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void FactoryResetCcdSdkItem(IwItemID i_itemID, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_itemID, io_devMode);

                // アイテム定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(i_itemID);
                if (this.m_ccdSdkWrapper != null && result)
                {
                    // Resets one item through the SDK's factory-reset call; ResetDevMode calls the
                    // wrapper directly and so bypasses this availability check.
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExFactoryReset(i_itemID, io_devMode);
                }
                else
                {
                    string strMassage = string.Format(CultureInfo.InvariantCulture, "利用できないアイテムID({0})が指定されました。", i_itemID);
                    throw new ArgumentException(strMassage);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion
        #region SetPaperSource
        /// <summary>
        /// 給紙トレイ設定処理
        /// </summary>
        /// <param name="i_paperSourceID">[in]給紙トレイID</param>
        /// <param name="io_devMode">[in]Device Mode構造体</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static void SetPaperSource(int i_paperSourceID, IntPtr io_devMode, string i_printerName)
        {
            // Only one resource is held here; the printer handle is opened and closed inside
            // documentProperties.
            IntPtr devModeAfterSet = IntPtr.Zero;   // 変更後DEVMODE構造体へのポインタ

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager."+MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_paperSourceID, io_devMode, i_printerName);

                DT_DEVMODE dt_devMode = (DT_DEVMODE)Marshal.PtrToStructure(io_devMode, typeof(DT_DEVMODE));
                // checked makes an ID outside the short range throw OverflowException instead of
                // wrapping; for example 40000 throws, while 260 is stored as 260.
                dt_devMode.DmDefaultSource = checked((short)i_paperSourceID);
                //給紙トレイフィールドを使用する
                dt_devMode.DmFields |= Convert.ToUInt32(DtDmFields.DefaultSource, CultureInfo.InvariantCulture);

                //第二引数のDEVMODEに設定するために、DT_DEVMODE構造体をDEVMODE構造体へ変換したポインタを作成(第二引数、第三引数は同じポインタで良い)
                devModeAfterSet = Marshal.AllocHGlobal(Convert.ToInt32(dt_devMode.DmSize));
                // Same write-back as the other setters; the driver round trip is then done by
                // documentProperties, which closes its own printer handle before returning.
                Marshal.StructureToPtr(dt_devMode, devModeAfterSet, true);
                //DEVMODEを更新
                NativeMethods.CopyMemory(io_devMode, devModeAfterSet, Convert.ToUInt32(dt_devMode.DmSize));

                // プリンタのプロパティを更新
                documentProperties(io_devMode, i_printerName);
            }
            finally
            {
                //変更後DEVMODE構造体へのポインタを解放
                if (devModeAfterSet != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(devModeAfterSet);
                }
                CDtDefines.LOGGER.LogFunctionEnd("CDtDevModeManager."+MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        /// <summary>
        /// 最大表紙挿入ポジション数を取得する
        /// </summary>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        /// <returns>最大表紙挿入ポジション数</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public uint GetMaxInsertPosCount(IntPtr io_devMode)
        {
            uint value = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devMode);

                // アイテム定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(IwItemID.DtDocBoundInsPosArrayID);
                if (this.m_ccdSdkWrapper != null && result)
                {
                    uint size = 0;
                    // GetSize reports the item's size in bytes and each insert position is a uint,
                    // so the count is bytes divided by 4. Example: 40 bytes gives 10 positions,
                    // and 42 bytes is truncated to 10.
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExGetSize(IwItemID.DtDocBoundInsPosArrayID, io_devMode, ref size);
                    value = size / sizeof(uint);
                }
                else
                {
                    string strMassage = string.Format(CultureInfo.InvariantCulture, "利用できないアイテムID({0})が指定されました。", IwItemID.DtDocBoundInsPosArrayID);
                    // Throws when the item is unavailable, whereas GetMaxInserterPositionCount
                    // returns 0 in that case.
                    throw new ArgumentException(strMassage);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// 表紙挿入ポジションを設定する
        /// </summary>
        /// <param name="i_insertPotision">[in]表紙挿入ポジションのリスト</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetIndexTabInsertPosition(IList<uint> i_insertPotision, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_insertPotision, io_devMode);

                // アイテム定義があるかどうか
                bool result = this.m_availableItemList.ContainsKey(IwItemID.DtDocBoundInsPosArrayID);
                if (this.m_ccdSdkWrapper != null && result)
                {
                    // The capacity is read from the same io_devMode that is written below, so it
                    // reflects this buffer's current item size.
                    uint maxCount = GetMaxInsertPosCount(io_devMode);
                    // A list longer than the capacity is rejected before anything is written, so
                    // the buffer stays unchanged.
                    if (i_insertPotision.Count > maxCount)
                    {
                        string strMessage = string.Format(CultureInfo.InvariantCulture, "i_insertPotisionのリストの数は{0}ですが、{1}以下である必要があります。", i_insertPotision.Count, maxCount);
                        throw new ArgumentOutOfRangeException(strMessage);
                    }

                    // The array always has exactly maxCount slots, matching the size GetSize
                    // reported; unused slots are zero. Example: maxCount 5 and list [3, 7] gives
                    // [3, 7, 0, 0, 0].
                    uint[] value = new uint[maxCount];
                    for (int i = 0; i < maxCount; i++)
                    {
                        // Index i covers every slot up to maxCount; positions past the end of the
                        // list are set to 0.
                        if (i < i_insertPotision.Count)
                        {
                            value[i] = i_insertPotision[i];
                        }
                        else
                        {
                            value[i] = 0;
                        }
                    }
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtDocBoundInsPosArrayID, io_devMode, value);
                }
                else
                {
                    string strMassage = string.Format(CultureInfo.InvariantCulture, "利用できないアイテムID({0})が指定されました。", IwItemID.DtDocBoundInsPosArrayID);
                    throw new ArgumentException(strMassage);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 挿入シート挿入設定を設定する
        /// </summary>
        /// <param name="i_sheetInsertSettingsList">[in]挿入シート挿入設定のリスト</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetInsertedSheetInserterSettings(IList<CDtInserterPositionSetting> i_sheetInsertSettingsList, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sheetInsertSettingsList, io_devMode);

                // アイテム定義があるかどうか
                bool resultFrontCoverAttribute = this.m_availableItemList.ContainsKey(IwItemID.DtSheetInsertPosArrayID);
                // Two possible items: a plain position array and a booklet array of
                // position-plus-inserter structures; either one is enough to proceed, and when
                // both are listed the position array is used.
                bool resultBookletAttribute = this.m_availableItemList.ContainsKey(IwItemID.DtBookletInsertAttributeID);

                // With no wrapper, or neither item listed, the method returns without writing
                // anything or throwing.
                if (this.m_ccdSdkWrapper != null && (resultFrontCoverAttribute || resultBookletAttribute))
                {
                    CIwCCDSt_PAPERSELECTION paperSelectionData = new CIwCCDSt_PAPERSELECTION();

                    DT_DEVMODE dtDevMode = (DT_DEVMODE)Marshal.PtrToStructure(io_devMode, typeof(DT_DEVMODE));
                    // The current default source becomes the tray for the other pages;
                    // Convert.ToUInt16 throws OverflowException if DmDefaultSource is negative.
                    ushort paperSource = Convert.ToUInt16(dtDevMode.DmDefaultSource, CultureInfo.InvariantCulture);

                    // A non-empty list switches paper selection to Others and then writes one of
                    // the position arrays; an empty list sets Same and writes no array.
                    if (i_sheetInsertSettingsList.Count > 0)
                    {
                        paperSelectionData.PSType = Convert.ToUInt32(DtAttributeValueOfPaperSelection.DtAttributeValueOfPaperSelectionOthers, CultureInfo.InvariantCulture);
                        paperSelectionData.PSOthers = paperSource;
                        // The paper-selection item is written before the capacity checks below, so
                        // a too-long list throws after this write has already changed the buffer.
                        this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtPaperSelectionID, io_devMode, paperSelectionData);

                        if (resultFrontCoverAttribute)
                        {
                            // 挿入シート挿入ポジションを設定
                            uint maxCount = 0;
                            this.m_ccdSdkWrapper.SelnevelDeviceModeExGetSize(IwItemID.DtSheetInsertPosArrayID, io_devMode, ref maxCount);
                            // Bytes become slots: each position is a uint, so 24 bytes gives 6
                            // slots.
                            maxCount = maxCount / sizeof(uint);

                            if (i_sheetInsertSettingsList.Count > maxCount)
                            {
                                string strMessage = string.Format(CultureInfo.InvariantCulture, "i_sheetInsertSettingsListのリストの数は{0}ですが、{1}以下である必要があります。", i_sheetInsertSettingsList.Count, maxCount);
                                throw new ArgumentOutOfRangeException(strMessage);
                            }

                            uint[] insertPositionValue = new uint[maxCount];
                            int positionIndex = 0;
                            // Only InsertPosition is used on this path; each setting's
                            // InserterSource is not written because this item holds uint positions
                            // only.
                            foreach (CDtInserterPositionSetting setting in i_sheetInsertSettingsList)
                            {
                                insertPositionValue[positionIndex] = setting.InsertPosition;
                                positionIndex++;
                            }
                            // Remaining slots are filled with 0 up to maxCount, so the array
                            // length matches the size reported by GetSize.
                            for (;positionIndex < maxCount; positionIndex++)
                            {
                                insertPositionValue[positionIndex] = 0;
                            }

                            this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtSheetInsertPosArrayID, io_devMode, insertPositionValue);
                        }
                        else
                        {
                            // インサータ設定を設定
                            uint maxCount = 0;
                            this.m_ccdSdkWrapper.SelnevelDeviceModeExGetSize(IwItemID.DtBookletInsertAttributeID, io_devMode, ref maxCount);
                            // Booklet slots are counted in structures: bytes divided by the
                            // unmanaged size of one CIwCCDSt_SHEETINSERTSETTINGS; if that size
                            // were 8, 64 bytes would give 8 slots.
                            maxCount = maxCount / new CIwCCDSt_SHEETINSERTSETTINGS().UnmanagedDataSize;

                            if (i_sheetInsertSettingsList.Count > maxCount)
                            {
                                string strMessage = string.Format(CultureInfo.InvariantCulture, "i_sheetInsertSettingsListのリストの数は{0}ですが、{1}以下である必要があります。", i_sheetInsertSettingsList.Count, maxCount);
                                throw new ArgumentOutOfRangeException(strMessage);
                            }

                            // Each slot gets its own new structure; trailing slots carry position
                            // 0 and inserter 0, so the array passed to the SDK has no null
                            // entries.
                            CIwCCDSt_SHEETINSERTSETTINGS[] settingsArray = new CIwCCDSt_SHEETINSERTSETTINGS[maxCount];
                            if (maxCount >= i_sheetInsertSettingsList.Count)
                            {
                                int settingsIndex = 0;
                                foreach (CDtInserterPositionSetting insertSetting in i_sheetInsertSettingsList)
                                {
                                    settingsArray[settingsIndex] = new CIwCCDSt_SHEETINSERTSETTINGS();
                                    settingsArray[settingsIndex].InsertPosition = insertSetting.InsertPosition;
                                    settingsArray[settingsIndex].InserterId = insertSetting.InserterSource;
                                    settingsIndex++;
                                }
                                for (; settingsIndex < maxCount; settingsIndex++)
                                {
                                    settingsArray[settingsIndex] = new CIwCCDSt_SHEETINSERTSETTINGS();
                                    settingsArray[settingsIndex].InsertPosition = 0;
                                    settingsArray[settingsIndex].InserterId = 0;
                                }

                                this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtBookletInsertAttributeID, io_devMode, settingsArray);
                            }
                        }
                    }
                    else
                    {
                        paperSelectionData.PSType = Convert.ToUInt32(DtAttributeValueOfPaperSelection.DtAttributeValueOfPaperSelectionSame, CultureInfo.InvariantCulture);
                        paperSelectionData.PSOthers = paperSource;
                        // An empty list writes Same with the current default source and leaves any
                        // existing position arrays as they are.
                        this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtPaperSelectionID, io_devMode, paperSelectionData);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 最大挿入シート挿入ポジション数を取得する
        /// </summary>
        /// <param name="i_devMode">[in]DEVMODE構造体へのポインタ</param>
        /// <returns>最大挿入シート挿入ポジション数</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public uint GetMaxInserterPositionCount(IntPtr i_devMode)
        {
            uint value = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);

                // Same preference as SetInsertedSheetInserterSettings: the position array, counted
                // in uints, is used before the booklet array, counted in structures.
                bool resultFrontCoverAttribute = this.m_availableItemList.ContainsKey(IwItemID.DtSheetInsertPosArrayID);
                bool resultBookletAttribute = this.m_availableItemList.ContainsKey(IwItemID.DtBookletInsertAttributeID);
                // Returns 0 when the wrapper is missing or neither item is listed, instead of
                // throwing.
                if (this.m_ccdSdkWrapper != null && (resultFrontCoverAttribute || resultBookletAttribute))
                {
                    if (resultFrontCoverAttribute)
                    {
                        this.m_ccdSdkWrapper.SelnevelDeviceModeExGetSize(IwItemID.DtSheetInsertPosArrayID, i_devMode, ref value);
                        value = value / sizeof(uint);
                    }
                    else
                    {
                        this.m_ccdSdkWrapper.SelnevelDeviceModeExGetSize(IwItemID.DtBookletInsertAttributeID, i_devMode, ref value);
                        value = value / new CIwCCDSt_SHEETINSERTSETTINGS().UnmanagedDataSize;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// 給紙トレイ選択定義を設定する
        /// </summary>
        /// <param name="i_paperSelectionData">[in]給紙トレイ選択定義</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        public void SetPaperSelection(CIwCCDSt_PAPERSELECTION i_paperSelectionData, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_paperSelectionData, io_devMode);

                // There is no wrapper or availability check: a null wrapper gives a
                // NullReferenceException.
                this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtPaperSelectionID, io_devMode, i_paperSelectionData);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 表紙印刷位置を設定する
        /// </summary>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetIndexTabPrintingPosition(IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devMode);

                // Writes the fixed FrontCoverPrintPageOnMargin value through SetCcdSdkItem and
                // inherits its ArgumentException when the item or the wrapper is missing.
                this.SetCcdSdkItem(IwItemID.DtCoverPrintPageMarginAttrID, io_devMode, Convert.ToUInt32(DtAttributeValueOfCoverPrintPageMargin.DtAttributeValueOfCoverPrintPageMarginFrontCoverPrintPageOnMargin, CultureInfo.InvariantCulture));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 表紙シート印刷シフト幅を設定する
        /// </summary>
        /// <param name="i_shiftWidth">[in]シフト幅</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetIndexTabShiftWidth(uint i_shiftWidth, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_shiftWidth, io_devMode);

                // The width is passed through unchanged; its unit and range are not checked here.
                this.SetCcdSdkItem(IwItemID.DtAdjPrintValuesAttrID, io_devMode, i_shiftWidth);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 表紙挿入インサータを設定する
        /// </summary>
        /// <param name="i_inserterID">[in]インサータID</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetFrontCoverInserter(uint i_inserterID, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_inserterID, io_devMode);

                bool resultFrontCoverAttribute = this.m_availableItemList.ContainsKey(IwItemID.DtInsertInserterAttributeID);
                // With a null wrapper the method does nothing. Otherwise
                // DtInsertInserterAttributeID is preferred and receives a fixed FrontCoverInserter
                // value, so i_inserterID is not used on that path.
                if (this.m_ccdSdkWrapper != null)
                {
                    if (resultFrontCoverAttribute)
                    {
                        this.SetCcdSdkItem(IwItemID.DtInsertInserterAttributeID, io_devMode, Convert.ToUInt32(DtAttributeValueOfInsertInserterAttribute.DtAttributeValueOfInsertInserterAttributeFrontCoverInserter, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        // Fallback: when the booklet inserter item is listed, i_inserterID goes to
                        // DtFrontCoverInsertInserterAttributeID, and SetCcdSdkItem then checks
                        // that target ID itself and throws if it is not listed.
                        bool resultFrontBookletInserterAttribute = this.m_availableItemList.ContainsKey(IwItemID.DtBookletInserterAttributeID);
                        if (resultFrontBookletInserterAttribute)
                        {
                            this.SetCcdSdkItem(IwItemID.DtFrontCoverInsertInserterAttributeID, io_devMode, i_inserterID);
                        }
                        else
                        {
                            string strMassage = "利用できないインサータのアイテムIDが指定されました。";
                            throw new ArgumentException(strMassage);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null); ;
            }
        }

        /// <summary>
        /// 裏表紙挿入インサータを設定する
        /// </summary>
        /// <param name="i_inserterID">[in]インサータID</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetBackCoverInserter(uint i_inserterID, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_inserterID, io_devMode);

                // The order is the reverse of SetFrontCoverInserter: the booklet item is checked
                // first and, when listed, i_inserterID is written to
                // DtBackCoverInsertInserterAttributeID.
                bool resultFrontBookletInserterAttribute = this.m_availableItemList.ContainsKey(IwItemID.DtBookletInserterAttributeID);
                if (resultFrontBookletInserterAttribute)
                {
                    this.SetCcdSdkItem(IwItemID.DtBackCoverInsertInserterAttributeID, io_devMode, i_inserterID);
                }
                else
                {
                    // Otherwise the fixed BackCoverInserter value goes to
                    // DtInsertInserterBackAttributeID; if neither item is listed the method
                    // returns silently. There is no wrapper check here, so a null wrapper makes
                    // SetCcdSdkItem throw.
                    bool resultBackCoverInsertInserterAttribute = this.m_availableItemList.ContainsKey(IwItemID.DtInsertInserterBackAttributeID);
                    if (resultBackCoverInsertInserterAttribute)
                    {
                        this.SetCcdSdkItem(IwItemID.DtInsertInserterBackAttributeID, io_devMode, Convert.ToUInt32(DtAttributeValueOfBackCoverInsertInserterAttribute.DtAttributeValueOfBackCoverInsertInserterAttributeBackCoverInserter, CultureInfo.InvariantCulture));
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null); ;
            }
        }

        /// <summary>
        /// 小冊子作成時の表紙給紙トレイを設定する
        /// </summary>
        /// <param name="i_firstPaperSource">[in]表紙の給紙トレイ</param>
        /// <param name="i_otherPaperSource">[in]表紙以外の給紙トレイ</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetBookletFrontCoverSource(ushort i_firstPaperSource, ushort i_otherPaperSource, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_firstPaperSource, i_otherPaperSource, io_devMode);

                // A null wrapper is a no-op, and DtPaperSelectionID is written without an
                // availability check.
                if (this.m_ccdSdkWrapper != null)
                {
                    CIwCCDSt_PAPERSELECTION paperSelectionData = new CIwCCDSt_PAPERSELECTION();

                    // The booklet type uses both tray fields: PSFirstPage for the cover and
                    // PSOthers for every other page.
                    paperSelectionData.PSType = Convert.ToUInt32(DtAttributeValueOfPaperSelection.DtAttributeValueOfPaperSelectionBooklet, CultureInfo.InvariantCulture);
                    paperSelectionData.PSFirstPage = i_firstPaperSource;
                    paperSelectionData.PSOthers = i_otherPaperSource;

                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtPaperSelectionID, io_devMode, paperSelectionData);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 節紙を設定する
        /// </summary>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetPaperSave(IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devMode);

                if (this.m_ccdSdkWrapper != null)
                {
                    // A null wrapper is a no-op, but with a wrapper present an unlisted item
                    // throws ArgumentException.
                    bool result = this.m_availableItemList.ContainsKey(IwItemID.DtInsertSheetCassetteAttrID);
                    if (result)
                    {
                        this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtInsertSheetCassetteAttrID,
                            io_devMode, Convert.ToUInt32(DtAttributeValueOfInsertSheetCassette.DtAttributeValueOfInsertSheetCassettePaperSave, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        string strMassage = string.Format(CultureInfo.InvariantCulture, "利用できないアイテムID({0})が指定されました。", IwItemID.DtInsertSheetCassetteAttrID);
                        ArgumentException exc = new ArgumentException(strMassage);
                        throw exc;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 小冊子作成時の印刷情報を印刷時に付加する
        /// </summary>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetPrintingAppInfo(IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devMode);

                if (this.m_ccdSdkWrapper != null)
                {
                    // Same rules as SetPaperSave: nothing happens with a null wrapper, and an
                    // unlisted DtAppPrintInfoFlagID throws.
                    bool result = this.m_availableItemList.ContainsKey(IwItemID.DtAppPrintInfoFlagID);
                    if (result)
                    {
                        this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtAppPrintInfoFlagID,
                            io_devMode, Convert.ToUInt32(DtAttributeValueOfAppPrintInfoFlag.DtAttributeValueOfAppPrintInfoFlagOn, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        string strMassage = string.Format(CultureInfo.InvariantCulture, "利用できないアイテムID({0})が指定されました。", IwItemID.DtAppPrintInfoFlagID);
                        ArgumentException exc = new ArgumentException(strMassage);
                        throw exc;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 小冊子作成時の印刷方法設定を設定する
        /// </summary>
        /// <param name="i_printMethod">[in]印刷方法</param>
        /// <param name="i_divideNumber">[in]分割数</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetBookletPrintingMethod(uint i_printMethod, uint i_divideNumber, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printMethod, i_divideNumber, io_devMode);

                if (this.m_ccdSdkWrapper != null)
                {
                    // A null wrapper is a no-op; the method and divide count are packed into one
                    // structure and written without an availability check.
                    CIwCCDSt_BOOKLETPRINTINGMETHOD data = new CIwCCDSt_BOOKLETPRINTINGMETHOD();
                    data.Method = i_printMethod;
                    data.Num = i_divideNumber;
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtBookletPrintingMethodID,
                            io_devMode, data);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 小冊子作成時の印刷方法設定を取得する
        /// </summary>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        /// <returns>印刷方法設定</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public CIwCCDSt_BOOKLETPRINTINGMETHOD GetBookletPrintingMethod(IntPtr io_devMode)
        {
            // Returned as constructed when the wrapper is null, so a caller cannot tell from the
            // result alone whether the SDK was read.
            CIwCCDSt_BOOKLETPRINTINGMETHOD data = new CIwCCDSt_BOOKLETPRINTINGMETHOD();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devMode);

                if (this.m_ccdSdkWrapper != null)
                {
                    // The wrapper fills the structure object passed to it, and that object is
                    // returned after the end log.
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.DtBookletPrintingMethodID,
                            io_devMode, data);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", data);
            }

            return data;
        }

        /// <summary>
        /// 小冊子とじしろ設定を設定する
        /// </summary>
        /// <param name="i_bookletMargin">[in]とじしろ</param>
        /// <param name="isInch">[in]とじしろ単位がインチかどうか</param>
        /// <param name="io_devMode">[in/out]DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SetBookletMargin(uint i_bookletMargin, bool isInch, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_bookletMargin, isInch, io_devMode);

                bool attribute = false;
                // Inch input is kept only if the printer lists the unit item
                // DtInchMillimeterAttrID; otherwise it is converted below and isInch is cleared.
                if (isInch)
                {
                    // インチ単位に対応しているか
                    attribute = this.m_availableItemList.ContainsKey(IwItemID.DtInchMillimeterAttrID);
                    // 対応していなければmmに変換する
                    if (!attribute)
                    {
                        // i_bookletMargin is read as tenths of an inch here and the millimetre
                        // result is scaled by 100. With 72 pt per inch and 25.4 mm per inch, 5
                        // gives 0.5 inch, 36 pt, 12.7 mm, stored as 1270; pt is held as an int.
                        double inch = i_bookletMargin / 10.0;
                        int pt = CIwUnitConverter.InchToPt(inch);
                        i_bookletMargin = Convert.ToUInt32(CIwUnitConverter.PtToMm(pt) * 100);
                        isInch = false;
                    }
                }

                // The margin value itself is always written to DtMillimeterAttrID, even in inch
                // mode, so this item must be listed or the method throws before any SDK write.
                attribute = this.m_availableItemList.ContainsKey(IwItemID.DtMillimeterAttrID);

                if (!attribute)
                {
                    // 対応してなければ例外
                    string strMassage = string.Format(CultureInfo.InvariantCulture, "利用できないアイテムID({0})が指定されました。", IwItemID.DtMillimeterAttrID);
                    ArgumentException exc = new ArgumentException(strMassage);
                    throw exc;
                }

                // The unit item is set to Inch only when inch input was kept; on the millimetre
                // path it is set to Millimeter only if the printer lists it.
                if (isInch)
                {
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtInchMillimeterAttrID, io_devMode, Convert.ToUInt32(DtAttributeValueOfInchMillimeter.DtAttributeValueOfInchMillimeterInch, CultureInfo.InvariantCulture));
                }
                else
                {
                    bool resultAttribute = this.m_availableItemList.ContainsKey(IwItemID.DtInchMillimeterAttrID);
                    if (resultAttribute)
                    {
                        this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtInchMillimeterAttrID, io_devMode, Convert.ToUInt32(DtAttributeValueOfInchMillimeter.DtAttributeValueOfInchMillimeterMillimeter, CultureInfo.InvariantCulture));
                    }
                }

                // Written last, after the unit item, so the unit is in place when the value
                // arrives; this method never checks the wrapper for null.
                this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtMillimeterAttrID, io_devMode, i_bookletMargin);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// アカウント設定
        /// </summary>
        /// <param name="i_accountID">アカウントID</param>
        /// <param name="i_passWord">パスワード</param>
        /// <param name="io_devMode">DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void SetAccountSetting(string i_accountID, string i_passWord, IntPtr io_devMode)
        {
            try
            {
                // The account ID and password are logged as empty strings, so neither value
                // reaches the log.
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", string.Empty, string.Empty, io_devMode);
                // 部分強制課金情報
                CIwCCDSt_FORCEDACCOUNTINGW settingValue = new CIwCCDSt_FORCEDACCOUNTINGW();
                // The forced-accounting record uses the fixed type and confirmation constants
                // shown; only the account ID and password come from the caller.
                settingValue.Type = (short)TypeConstants.CW_TYPE_I;
                settingValue.Confirm = (short)ConfirmConstants.CW_CONFIRM_OFF;
                settingValue.AccountId = i_accountID;
                settingValue.PassWord = i_passWord;

                // Written without an availability check or a wrapper null check.
                this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtForcedJmaccountID, io_devMode, settingValue);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ジョブ追跡IDを設定
        /// </summary>
        /// <param name="i_jobCopies">設定するジョブ追跡ID</param>
        /// <param name="io_devMode">DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void SetJobCopies(uint i_jobCopies, IntPtr io_devMode)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_jobCopies, io_devMode);

                // An unlisted item is logged as an error and not thrown, unlike SetCcdSdkItem; the
                // wrapper is not null-checked.
                if (this.m_availableItemList.ContainsKey(IwItemID.DtJobCopiesID))
                {
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtJobCopiesID, io_devMode, i_jobCopies);
                }
                else
                {
                    CDtDefines.LOGGER.LogError("IwItemID.JobCopiesが利用できませんでした");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                                GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 印刷品質取得関数
        /// </summary>
        /// <param name="i_devMode">DEVMODE構造体へのポインタ</param>
        /// <returns>印刷品質</returns>
        public static short GetPrintQuality(IntPtr i_devMode)
        {
            short quality = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_devMode);
                DT_DEVMODE t_devmode = new DT_DEVMODE();
                t_devmode = (DT_DEVMODE)Marshal.PtrToStructure(i_devMode, typeof(DT_DEVMODE));
                // Reads DmPrintQuality raw; there is no DmFields check and, unlike the other
                // static getters, no permission demand on this method.
                quality = t_devmode.DmPrintQuality;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDevModeManager." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", quality);
            }
            return quality;
        }

        /// <summary>
        /// [DevMode]Handle取得関数
        /// </summary>
        /// <param name="i_printerName">[in]プリンタ名</param>
        /// <returns>DEVMODEハンドル</returns>
        public static CDtDevModeHandle GetDevmodeHandle(string i_printerName)
        {
            // Stays null until the whole sequence succeeds; on success the caller owns the global
            // memory handle inside the returned object.
            CDtDevModeHandle devmode_handle = null;   // 戻り値
            IntPtr hPrinter = IntPtr.Zero;          // プリンタデバイスのハンドル

            try
            {
                //プリンタデバイスハンドルを取得する
                if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || (hPrinter == IntPtr.Zero))
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        CDtWin32ApiUtility.GetWin32ApiException(lastError, "OpenPrinter", true);
                    if (win32Exception != null)
                    {
                        // ログ出力処理
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                    else
                    {
                        // When the helper returns no exception, the method still stops here with
                        // CDtDevModeException, so no later step runs without a printer handle.
                        CDtDefines.LOGGER.LogError("OpenPrinter()に失敗 : LastError={0}", lastError);
                        throw new CDtDevModeException("OpenPrinter");
                    }
                }

                //DevMode格納領域のサイズを取得
                int sizeNeeded = NativeMethods.DocumentProperties(
                    IntPtr.Zero, hPrinter, i_printerName, IntPtr.Zero, IntPtr.Zero, 0);
                // Zero buffers and mode 0 ask the driver for the full DEVMODE size it needs,
                // public fields plus driver-private data; zero or less means failure.
                if (sizeNeeded <= 0)
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        CDtWin32ApiUtility.GetWin32ApiException(lastError, "DocumentProperties", true);
                    if (win32Exception != null)
                    {
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }

                //取得したサイズ分のメモリを移動可能グローバルメモリ上に確保し、ハンドルを取得
                IntPtr hDevMode = IntPtr.Zero;
                try
                {
                    // GMEM_MOVEABLE returns a handle, not an address, so the memory has to be
                    // locked before it can be written; GMEM_ZEROINIT starts it zeroed.
                    hDevMode = NativeMethods.GlobalAlloc(NativeMethods.GMEM_MOVEABLE | NativeMethods.GMEM_ZEROINIT, (UIntPtr)(ulong)sizeNeeded);
                    if (hDevMode == IntPtr.Zero)
                    {
                        const string message = "DEVMODE取得失敗";
                        CDtDefines.LOGGER.LogError(message);
                        throw new OutOfMemoryException(message);
                    }

                    //プリンタデバイスに設定されているデフォルト設定（DEVMODE構造体）を取得
                    IntPtr ptrDevMode = IntPtr.Zero;    // DEVMODE構造体へのポインタ
                    try
                    {
                        // グローバルメモリをムーブ可能にロックして、グローバルハンドルからポインタを取得
                        ptrDevMode = NativeMethods.GlobalLock(hDevMode);

                        // A failed lock is sorted by error code: out-of-memory codes become
                        // OutOfMemoryException, anything else CDtDevModeException; the catch below
                        // frees the block either way.
                        if (ptrDevMode == IntPtr.Zero)
                        {
                            int lastError = Marshal.GetLastWin32Error();
                            if (CDtWin32ApiUtility.IsOutOfMemoryError(lastError))
                            {
                                var message = string.Format(CultureInfo.InvariantCulture, "GlobalLock()でメモリ不足発生 : LastError={0}", lastError);
                                CDtDefines.LOGGER.LogError(message);
                                throw new OutOfMemoryException(message);
                            }
                            else
                            {
                                throw new CDtDevModeException("GlobalLock");
                            }
                        }

                        //プリンタドライバのプロパティダイアログを操作しないように指定し、DEVMODEを取得する
                        const int resultDM_OUT_BUFFER = 2;
                        // Mode 2 is DM_OUT_BUFFER alone: the driver writes its settings into
                        // ptrDevMode without reading an input DEVMODE.
                        int result = NativeMethods.DocumentProperties(
                            IntPtr.Zero, hPrinter, string.Empty, ptrDevMode, IntPtr.Zero, resultDM_OUT_BUFFER);
                        // A result other than IDOK is raised through the helper; the finally
                        // unlocks the memory and the catch below frees it.
                        if (result != NativeMethods.IDOK)
                        {
                            int lastError = Marshal.GetLastWin32Error();
                            Exception win32Exception =
                                CDtWin32ApiUtility.GetWin32ApiException(lastError, "DocumentProperties", true);
                            if (win32Exception != null)
                            {
                                CDtDefines.LOGGER.LogError(win32Exception.Message);
                                throw win32Exception;
                            }
                        }
                    }
                    finally
                    {
                        // The memory is unlocked on success and on failure before the handle is
                        // stored or freed, so the returned handle is never left locked.
                        if (ptrDevMode != IntPtr.Zero)
                        {
                            //ムーブ可能にしてロックしていたグローバルメモリの、メモリオブジェクトのロックを解除
                            NativeMethods.GlobalUnlock(hDevMode);
                            ptrDevMode = IntPtr.Zero;
                        }
                    }
                    //DevMode格納変数にメモリのハンドルを格納
                    devmode_handle = new CDtDevModeHandle();
                    // Ownership of hDevMode passes to the returned CDtDevModeHandle; nothing in
                    // this method frees it on success.
                    devmode_handle.HDevMode = hDevMode;
                }
                //以降のエラー発生時は確保したメモリ領域を解放してから, 再スロー
                catch (Exception)
                {
                    // Any exception after GlobalAlloc frees the block before rethrowing, so a
                    // failure leaves no allocated global memory; the outer finally still closes
                    // the printer.
                    if (hDevMode != IntPtr.Zero)
                    {
                        NativeMethods.GlobalFree(hDevMode);
                        hDevMode = IntPtr.Zero;
                    }
                    throw;
                }
            }
            finally
            {
                //プリンタデバイスハンドルを開放
                if (hPrinter != IntPtr.Zero)
                {
                    bool result = NativeMethods.ClosePrinter(hPrinter);
                    if (!result)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            CDtWin32ApiUtility.GetWin32ApiException(lastError, "ClosePrinter", false);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lastError);
                        }
                    }
                }
            }
            return devmode_handle;
        }

        /// <summary>
        /// DEVMODE初期化関数
        /// </summary>
        /// <param name="io_devmode">[in/out]DEVMODEハンドル</param>
        /// <param name="i_printerName">[in]プリンタ名</param>
        /// <param name="i_availableItemList">[in]プリンタのアイテム一覧</param>
        /// <param name="i_ccdSdkWrapper">[in]CCDSDK Wrapperオブジェクト</param>
        public static void ResetDevMode(CDtDevModeHandle io_devmode, string i_printerName, SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> i_availableItemList, CDtCcdSdkWrapper i_ccdSdkWrapper)
        {
            try
            {
                // The whole reset is skipped when the wrapper is null; otherwise io_devmode must
                // not be null, since GetDevMode is called on it.
                if (i_ccdSdkWrapper != null)
                {
                    IntPtr hDevMode = IntPtr.Zero;
                    hDevMode = io_devmode.GetDevMode();
                    // Non-fax drivers get a factory reset of DtLocalSpoolAppTypeID; fax drivers
                    // only have the matrix layout switched off.
                    if (!IsFax(io_devmode, i_ccdSdkWrapper))
                    {
                        i_ccdSdkWrapper.SelnevelDeviceModeExFactoryReset(IwItemID.DtLocalSpoolAppTypeID, hDevMode);
                    }
                    else
                    {
                        try
                        {
                            // A CIwAPIException from the layout write is logged as a warning and
                            // the reset goes on; other exceptions leave the method.
                            i_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtMatrixLayoutID, hDevMode, Convert.ToUInt32(DtAttributeValueOfMatrixLayout.DtAttributeValueOfMatrixLayoutOff, CultureInfo.InvariantCulture));
                        }
                        catch (CIwAPIException)
                        {
                            CDtDefines.LOGGER.LogWarning("[CDM_ITEM_LAYOUT] is not supported.");
                        }
                    }

                    // A new CDtCustomSettings is created on each call, and its CdctMode and
                    // CdctObjectPrinter choose the branch below.
                    CDtCustomSettings customSettings = new CDtCustomSettings();
                    bool printerInitializeFlag = false;

                    // A true flag leads only to the DtEpssTypeID write at the end; false leads to
                    // the DtCoPottTypeID and DtOutDistribTypeID writes. applicationDevmodeInit is
                    // called only from the Basis and BasisToV301 cases. In None mode with
                    // SelnevelPrinterOnly, the flag is true exactly when CdctFriendlyNameList
                    // contains i_printerName. With AllPrinter it is always true.
                    switch (customSettings.CdctMode)
                    {
                        //-------------------------------------------------------------------------
                        // 初期化しないモードの場合
                        //-------------------------------------------------------------------------
                        case DtCdctMode.Iwpm:
                            // プリンタ名の判定により印刷設定を初期化
                            if (customSettings.CdctObjectPrinter == DtCdctObjectPrinter.SelnevelPrinterOnly)
                            {
                                // プリンタ名がリストファイル内に存在する場合は、何もしない。存在しない場合は初期化
                                printerInitializeFlag = customSettings.CdctFriendlyNameList.Contains(i_printerName);
                            }
                            // すべてのプリンタ
                            else if (customSettings.CdctObjectPrinter == DtCdctObjectPrinter.AllPrinter)
                            {
                                // 何もせず初期化しない
                                printerInitializeFlag = true;
                            }
                            // An Iwpm mode with any other object-printer value leaves the flag
                            // false.
                            break;
                        //-------------------------------------------------------------------------
                        // 基本初期化モードの場合
                        //-------------------------------------------------------------------------
                        case DtCdctMode.BasicInit:
                            // プリンタ名の判定により印刷設定を初期化
                            if (customSettings.CdctObjectPrinter == DtCdctObjectPrinter.SelnevelPrinterOnly)
                            {
                                // Both branches do the same work, so in BasicInit mode the name
                                // list does not change the result: the application init runs and
                                // the flag stays false.
                                if (customSettings.CdctFriendlyNameList.Contains(i_printerName))
                                {
                                    printerInitializeFlag = false;
                                    // applicationDevmodeInit runs before the flag-based writes
                                    // below, so those writes are applied on top of the baseline
                                    // values it has just set.
                                    applicationDevmodeInit(customSettings.CdctMode, io_devmode, i_printerName, i_availableItemList, i_ccdSdkWrapper);
                                    CDtDefines.LOGGER.LogComment(1, "Mode = BasicInit");
                                }
                                else
                                {
                                    printerInitializeFlag = false;
                                    applicationDevmodeInit(customSettings.CdctMode, io_devmode, i_printerName, i_availableItemList, i_ccdSdkWrapper);
                                    CDtDefines.LOGGER.LogComment(1, "Mode = BasicInit");
                                }
                            }
                            // すべてのプリンタ
                            else if (customSettings.CdctObjectPrinter == DtCdctObjectPrinter.AllPrinter)
                            {
                                printerInitializeFlag = false;
                                applicationDevmodeInit(customSettings.CdctMode, io_devmode, i_printerName, i_availableItemList, i_ccdSdkWrapper);
                                CDtDefines.LOGGER.LogComment(1, "Mode = BasicInit");
                            }
                            break;
                        //-------------------------------------------------------------------------
                        // 基本初期化モード(V3.01モード)の場合
                        //-------------------------------------------------------------------------
                        case DtCdctMode.BasisToV301: 
                            // 印刷モード切替
                            applicationDevmodeInit(customSettings.CdctMode, io_devmode, i_printerName, i_availableItemList, i_ccdSdkWrapper);
                            CDtDefines.LOGGER.LogComment(1, "Mode = BasicInitToV301");
                            break;
                        //-------------------------------------------------------------------------
                        // デバイスモードの初期化を行う場合（デフォルトの初期化処理）
                        //-------------------------------------------------------------------------
                        case DtCdctMode.FactoryReset:
                            // 何もせず初期化する
                            printerInitializeFlag = false;
                            // FactoryReset adds nothing beyond the item reset already done above;
                            // with the flag false it still gets the two writes below.
                            CDtDefines.LOGGER.LogComment(1, "Mode = FactoryReset");
                            break;

                    }

                    // デバイスモードの初期化
                    if (printerInitializeFlag)
                    {
                        i_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtEpssTypeID, hDevMode, Convert.ToUInt32(DtAttributeValueOfEpssType.DtAttributeValueOfEpssTypeiWPM, CultureInfo.InvariantCulture));
                        CDtDefines.LOGGER.LogComment(1, "Mode = iwpm");
                    }
                    else
                    {
                        // Each of the two writes is tried on its own and any failure is only
                        // logged as a warning, so a printer lacking either item still completes
                        // the reset.
                        try
                        {
                            i_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtCoPottTypeID, hDevMode, Convert.ToUInt32(DtAttributeValueOfCoPottType.DtAttributeValueOfCoPottTypeOff, CultureInfo.InvariantCulture));
                        }
                        catch (CIwAPIException ex)
                        {
                            CDtDefines.LOGGER.LogWarning("CancelPreviewLockのSetItemに失敗しました。Error={0}", ex.ErrorCode);
                        }
                        catch (Exception)
                        {
                            CDtDefines.LOGGER.LogWarning("予期せぬエラーが発生したため、CancelPreviewLockのSetItemに失敗しました。");
                        }
                            
                        try
                        {
                            // Writes the same Same value the init list holds for
                            // DtOutDistribTypeID, but without the availability check the init loop
                            // applies, so it is attempted even when the item is not listed.
                            i_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtOutDistribTypeID, hDevMode, Convert.ToUInt32(DtAttributeValueOfOutDistribType.DtAttributeValueOfOutDistribTypeSame, CultureInfo.InvariantCulture));
                        }
                        catch (CIwAPIException ex)
                        {
                            CDtDefines.LOGGER.LogWarning("OutPutDestinationのSetItemに失敗しました。Error={0}", ex.ErrorCode);
                        }
                        catch (Exception)
                        {
                            CDtDefines.LOGGER.LogWarning("予期せぬエラーが発生したため、OutPutDestinationのSetItemに失敗しました。");
                        }                        
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// FAXドライバかどうかを判定する
        /// </summary>
        /// <param name="io_devmode">[in]DEVMODEハンドル</param>
        /// <param name="i_ccdSdkWrapper">[in]CCDSDK Wrapperオブジェクト</param>
        /// <returns>FAXドライバの場合true</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public static bool IsFax(CDtDevModeHandle io_devmode, CDtCcdSdkWrapper i_ccdSdkWrapper)
        {
            // Defaults to false, which is also the result when the wrapper is null.
            bool isFax = false;

            try
            {
                if (i_ccdSdkWrapper != null)
                {
                    CIwCCD_UInt32 dtLocalSpoolAppTypeAttributeValue = new CIwCCD_UInt32();

                    IntPtr hDevMode = IntPtr.Zero;
                    hDevMode = io_devmode.GetDevMode();
                    try
                    {
                        // A CIwAPIException from the read is treated as the value 0 before the
                        // comparison below; other exceptions leave the method.
                        i_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.DtFax_PrinterTypeID, hDevMode, dtLocalSpoolAppTypeAttributeValue);
                    }
                    catch (CIwAPIException)
                    {
                        dtLocalSpoolAppTypeAttributeValue.Value = 0;
                    }

                    if (dtLocalSpoolAppTypeAttributeValue.Value == Convert.ToUInt32(DtAttributeValueOfDtLocalSpoolAppType.DtAttributeValueOfDtLocalSpoolAppTypeFax, CultureInfo.InvariantCulture))
                    {
                        isFax = true;
                    }
                }
            }
            finally
            {
            }

            return isFax;
        }


        /// <summary>ジョブ追跡ID（部数単位ジョブのみ)を設定
        /// 
        /// </summary>
        /// <param name="i_jobOnly">設定するジョブ追跡ID</param>
        /// <param name="io_devMode">DEVMODE構造体へのポインタ</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void SetJobCopiesJobOnly(uint i_jobOnly, IntPtr io_devMode)
        {
            // Logs through the class-name constant and CIwLogger.GetMethodName rather than
            // reflection on the current method.
            string className = STRING_CLASSNAME;
            string methodName = CIwLogger.GetMethodName("SetJobCopiesJobOnly");

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    className + "." + methodName,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_jobOnly,
                    io_devMode);

                // Same rule as SetJobCopies: an unlisted item is logged, not thrown, and the
                // wrapper is not null-checked.
                if (this.m_availableItemList.ContainsKey(IwItemID.DtJobOnlyID))
                {
                    this.m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.DtJobOnlyID, io_devMode, i_jobOnly);
                }
                else
                {
                    CDtDefines.LOGGER.LogError("IwItemID.JobCopiesJobOnlyが利用できませんでした");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                            className + "." + methodName, null);
            }
        }

        /// <summary>ジョブ追跡ID（部数単位ジョブのみ)が利用できるかどうか
        /// </summary>
        /// <returns>利用できる場合true</returns>
        public bool IsAvailableJobCopiesJobOnly()
        {
            bool value = false;

            string className = STRING_CLASSNAME;
            string methodName = CIwLogger.GetMethodName("IsAvailableJobCopiesJobOnly");

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    className + "." + methodName,
                    null);

                // Checks only the item list, not the wrapper, so true says the printer lists the
                // item, not that a wrapper is present to set it.
                if (this.m_availableItemList.ContainsKey(IwItemID.DtJobOnlyID))
                {
                    value = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    className + "." + methodName,
                    "Return = {0}",
                    value);
            }

            return value;
        }

        /// <summary>
        /// オブジェクト情報を文字列で返す。
        /// </summary>
        /// <returns>オブジェクト情報が格納された文字列。</returns>
        public override string ToString()
        {
            // Returns only the full type name, so log lines that format this object show no field
            // values.
            return this.GetType().FullName;
        }

        #endregion        

        #region Private Methods
        /// <summary>
        /// Windows API の失敗時に Win32ApiException を生成する
        /// </summary>
        /// <param name="i_lastError">Windows API の失敗時のエラーコード</param>
        /// <param name="i_apiName">Windows API 名</param>
        /// <param name="i_throw">エラー発生時に隠蔽も発生するかどうか</param>
        /// <returns>生成した Win32ApiException</returns>
        private static Exception getWin32ApiException(int i_lastError, string i_apiName, bool i_throw)
        {
            // Thin logging wrapper; whether an exception object is returned, and which one, is
            // decided by CDtWin32ApiUtility.
            Exception exception = null;
            try
            {
                // ログ出力処理
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDevModeManager."+MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_lastError, i_apiName, i_throw);
                exception = CDtWin32ApiUtility.GetWin32ApiException(i_lastError, i_apiName, i_throw);
            }
            finally
            {
                // ログ出力処理
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDevModeManager."+MethodBase.GetCurrentMethod().Name, "Return = {0}", exception);
            }
            return exception;
        }
        #region documentProperties
        /// <summary>
        /// プロパティ設定処理
        /// </summary>
        /// <param name="io_devMode">[in/out]Device Mode構造体</param>
        /// <param name="i_printerName">[in]プリンター名称</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private static void documentProperties(IntPtr io_devMode, string i_printerName)
        {
            // Opens the printer only for the DocumentProperties call and closes it in finally, so
            // callers such as SetPaperSource hold no handle of their own.
            IntPtr hPrinter = IntPtr.Zero;  // プリンタデバイスのハンドル

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDevModeManager."+MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", io_devMode, i_printerName);

                //プリンタデバイスハンドルを取得する
                if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || (hPrinter == IntPtr.Zero))
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "OpenPrinter", true);
                    if (win32Exception != null)
                    {
                        // ログ出力処理
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }

                //プリンタドライバのプロパティダイアログを操作しないように指定し、DEVMODEを設定する
                int result = NativeMethods.DocumentProperties(
                    IntPtr.Zero, hPrinter, i_printerName, io_devMode, io_devMode, DM_IN_OUT_BUFFER);
                // io_devMode is both input and output, so the driver's merged result overwrites it
                // in place; a non-IDOK result is raised through the helper.
                if (result != NativeMethods.IDOK)
                {
                    int lastError = Marshal.GetLastWin32Error();
                    Exception win32Exception =
                        getWin32ApiException(lastError, "DocumentProperties", true);
                    if (win32Exception != null)
                    {
                        CDtDefines.LOGGER.LogError(win32Exception.Message);
                        throw win32Exception;
                    }
                }
            }
            finally
            {
                //プリンタデバイスハンドルを開放
                if (hPrinter != IntPtr.Zero)
                {
                    bool result = NativeMethods.ClosePrinter(hPrinter);
                    if (!result)
                    {
                        int lastError = Marshal.GetLastWin32Error();
                        Exception win32Exception =
                            getWin32ApiException(lastError, "ClosePrinter", false);
                        if (win32Exception != null)
                        {
                            CDtDefines.LOGGER.LogError(win32Exception.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lastError);
                        }
                    }
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDevModeManager."+MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #endregion
        /// <summary>
        /// Applies the application's baseline settings to the DEVMODE: the paper source is first
        /// set to the upper cassette through a full DocumentProperties round trip, then each entry
        /// of the cached init list is written through the SDK when the printer lists its item.
        /// </summary>
        private static void applicationDevmodeInit(DtCdctMode i_mode, CDtDevModeHandle io_devmode, string i_printerName, SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> i_availableItemList, CDtCcdSdkWrapper i_ccdSdkWrapper)
        {
            string className = STRING_CLASSNAME;
            string methodName = CIwLogger.GetMethodName("applicationDevmodeInit");
            try
            {
                //ログ出力処理
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    className + "." + methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_mode,
                    io_devmode,
                    i_printerName,
                    i_availableItemList,
                    i_ccdSdkWrapper);

                IntPtr hDevMode = IntPtr.Zero;
                hDevMode = io_devmode.GetDevMode();
                // PrinterSettings only carries the name here; its PrinterName is passed straight
                // on to SetPaperSource.
                PrinterSettings pinterSettings = new PrinterSettings();
                pinterSettings.PrinterName = i_printerName;
                // SetPaperSource is outside the per-item try, so its Win32 or overflow errors
                // leave this method and ResetDevMode before any list item is written.
                SetPaperSource(Convert.ToInt32(DtPaperSourceId.DtPaperSourceIdCassetteUpper1), hDevMode, pinterSettings.PrinterName);
                List<DT_INIT_DEVMODE_ITEM> initItemList = getAppInitItemList(i_mode);
                foreach (DT_INIT_DEVMODE_ITEM item in initItemList)
                {
                    try
                    {
                        // Items the printer does not list are skipped without a log entry.
                        if (i_availableItemList.ContainsKey(item.Item))
                        {
                            // DtPaperSelectionID carries a structure, so it is passed as
                            // CIwCCDSt_PAPERSELECTION; every other value, whether stored as uint,
                            // ushort or int, is converted to uint. Example: the ushort 0 for
                            // DtPaperSizeTrayAutoID becomes 0u.
                            if ((int)IwItemID.DtPaperSelectionID == (int)item.Item)
                            {
                                i_ccdSdkWrapper.SelnevelDeviceModeExSetItem(item.Item, hDevMode, item.Value as CIwCCDSt_PAPERSELECTION);
                            }
                            else
                            {
                                i_ccdSdkWrapper.SelnevelDeviceModeExSetItem(item.Item, hDevMode, Convert.ToUInt32(item.Value, CultureInfo.InvariantCulture));
                            }
                        }
                    }
                    catch (CIwAPIException)
                    {
                        // 発生することを想定されているので、何もしない
                    }
                    catch (Exception e)
                    {
                        // Other exceptions are logged with the item name and the loop continues,
                        // so one failing item does not stop the remaining writes.
                        CDtDefines.LOGGER.LogError("予期せぬエラーが発生してたため、{0}のSetItemに失敗しました。", item.Item.ToString());
                        CDtDefines.LOGGER.LogErrorException(e);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    className + "." + methodName, null);
            }
        }

        /// <summary>
        /// Built once by getAppInitItemList and shared by every later caller in the process.
        /// </summary>
        private static List<DT_INIT_DEVMODE_ITEM> initItemList = null;

        /// <summary>
        /// The list is created on the first call only; later calls return the cached list, so
        /// DtPrintModeID keeps the value chosen for the first caller's mode. Example: a first call
        /// with BasisToV301 stores 0u, and a later BasicInit call still gets 0u.
        /// </summary>
        private static List<DT_INIT_DEVMODE_ITEM> getAppInitItemList(DtCdctMode i_mode)
        {
            try
            {
                if (initItemList == null)
                {
                    DT_INIT_DEVMODE_ITEM item = new DT_INIT_DEVMODE_ITEM();
                    initItemList = new List<DT_INIT_DEVMODE_ITEM>();

                    // 出力先
                    item.Item = IwItemID.DtOutDistribTypeID;
                    item.Value = Convert.ToUInt32(DtAttributeValueOfOutDistribType.DtAttributeValueOfOutDistribTypeSame, CultureInfo.InvariantCulture);
                    initItemList.Add(item);

                    // 用紙サイズトレイ自動選択無効化=0
                    item.Item = IwItemID.DtPaperSizeTrayAutoID;
                    // Stored as a ushort; applicationDevmodeInit converts it to uint at write
                    // time.
                    item.Value = (ushort)0;
                    initItemList.Add(item);

                    // 両面印刷 = 片面印刷
                    item.Item = IwItemID.DtDuplexPrintID;
                    item.Value = Convert.ToUInt32(DtAttributeValueOfDuplexPrint.DtAttributeValueOfDuplexPrintOneSidedPrint, CultureInfo.InvariantCulture);
                    initItemList.Add(item);

                    item.Item = IwItemID.DtBookletPaperSelectElsePageID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    item.Item = IwItemID.DtCoverPaperSelectID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    item.Item = IwItemID.DtSheetStapleSelectID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    item.Item = IwItemID.DtDocumentStapleModeID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    item.Item = IwItemID.DtDocumentPunchModeID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    item.Item = IwItemID.DtDocumentFoldModeID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    item.Item = IwItemID.DtDocumentTrimModeID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    item.Item = IwItemID.DtHoleMarginUnitAttrID;
                    // Stored as an int 0 rather than 0u; the uint conversion at write time makes
                    // it the same value as the other zero entries.
                    item.Value = 0;
                    initItemList.Add(item);

                    item.Item = IwItemID.DtBookletFoldModeID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    // 表紙挿入インサータ
                    item.Item = IwItemID.DtInsertInserterAttributeID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    // 表紙挿入インサータ(小冊子)
                    item.Item = IwItemID.DtFrontCoverInsertInserterAttributeID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    // レイアウト
                    item.Item = IwItemID.DtMatrixLayoutID;
                    item.Value = Convert.ToUInt32(DtAttributeValueOfMatrixLayout.DtAttributeValueOfMatrixLayoutOff, CultureInfo.InvariantCulture);
                    initItemList.Add(item);

                    item.Item = IwItemID.DtTonerSaveID;
                    item.Value = 0u;
                    initItemList.Add(item);

                    item.Item = IwItemID.ITEM_ID_LAYOUT_ORDER;
                    item.Value = 0u;
                    initItemList.Add(item);

                    // 印刷モード切替
                    item.Item = IwItemID.DtPrintModeID;
                    // BasisToV301 gets 0u and every other mode 1u, decided only when the list is
                    // first built.
                    if (i_mode == DtCdctMode.BasisToV301)
                    {
                        item.Value = 0u;
                    }
                    else
                    {
                        item.Value = 1u;
                    }
                    initItemList.Add(item);

                    // 給紙トレイ選択
                    item.Item = IwItemID.DtPaperSelectionID;
                    // This entry holds a structure: type Same with PSOthers set to the upper
                    // cassette, the same tray SetPaperSource writes before the list is applied.
                    CIwCCDSt_PAPERSELECTION paperSelectionData = new CIwCCDSt_PAPERSELECTION();
                    paperSelectionData.PSType = Convert.ToUInt32(DtAttributeValueOfPaperSelection.DtAttributeValueOfPaperSelectionSame, CultureInfo.InvariantCulture);
                    paperSelectionData.PSOthers = Convert.ToUInt16(DtPaperSourceId.DtPaperSourceIdCassetteUpper1, CultureInfo.InvariantCulture);
                    item.Value = paperSelectionData;
                    initItemList.Add(item);
                }
            }
            finally
            {
            }

            return initItemList;
        }
    }
}
