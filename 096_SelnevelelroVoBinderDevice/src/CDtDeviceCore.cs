/*
 * Wraps one selected Windows printer: its PrinterSettings, a working DEVMODE block, a CCD SDK
 * wrapper and a device-capabilities object from CDtDeviceManager. SelectPrinter drives the main
 * path: it clears the previous printer, reads the driver and port names through the spooler, and
 * either borrows shared capabilities or creates private ones. It then takes the wrapper and
 * DEVMODE from the caller or from those capabilities, and copies the output-destination and
 * copy-count settings into that DEVMODE. Dialogs, status and account queries, and DEVMODE file
 * reads and writes all act on this shared state.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    using DT_PRINTER_INFO_2 = Selnevel.elroVo.DocumentModel.Common.CDtWin32ApiUtility.DT_PRINTER_INFO_2;
    /// <summary>
    /// Per-printer state that must be disposed. A finalizer releases only borrowed capabilities.
    /// The private capabilities, wrapper and DEVMODE are disposed only by an explicit Dispose, and
    /// only after a selection that adopted a caller-supplied DEVMODE.
    /// </summary>
    internal class CDtDeviceCore : IDisposable
    {
        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDeviceCore()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // An empty printer name is what IsSelectedPrinter and GetDeviceSetting treat as no
                // printer selected.
                m_printerSettings = new PrinterSettings();
                m_printerSettings.PrinterName = "";
                m_ccdSdkWrapper = null;
                // The output destination starts as the not-yet-read marker, so the first
                // applyUserSettings call fetches it.
                _outPutDestinationSetting = NON_ACQUISITION_INFO;
                m_storeDestinationSetting = new CIwCCDSt_STOREDESTINATION();
                m_disposed = false;
                _devModeManager = null;
                // Name is empty and DriverName null at this point, so private capabilities are
                // created for no printer rather than borrowed from the manager's shared store.
                setDeviceCapabilities(false);
                _driverName = null;
                _portName = null;
                // An empty handle is created so DevMode is not null before the first selection;
                // SelectPrinter replaces it.
                _devmode = new CDtDevModeHandle();
                m_disposeCcdSdkWrapperAndDevmode = false;
                // Cache use stays off until a caller sets the property, and it takes effect only
                // on the next SelectPrinter.
                IsUsePrinterCache = false;
            }
            catch (Exception e)
            {
                // Construction failures are logged and rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // The end log runs even when construction throws.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// Disposeメソッド
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                Dispose(true);
                // Suppressing finalization stops the finalizer from running Dispose(false) after a
                // full dispose; the m_disposed flag would also turn that second call into a no-op.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region デストラクタ

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtDeviceCore()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Runs with disposing false, so only borrowed capabilities are released here; the
                // wrapper and DEVMODE are not touched.
                Dispose(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region メンバ関数 (パブリック)

        /// <summary>
        /// 使用プリンタの設定
        /// </summary>
        /// <param name="i_printerName">使用プリンタ名</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelectPrinter(string i_printerName, CDtDevModeHandle i_devmode)
        {
            try
            {
                // Switches this object to a new printer. A non-null DEVMODE handle is adopted
                // together with a newly made SDK wrapper; a null handle means both are taken from
                // the printer's capabilities.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1}", i_printerName, i_devmode);
                CDtDefines.LOGGER.LogPerformanceStart("SelectPrinter");
                // Clears the driver, port, output destination, store destination, wrapper, DEVMODE
                // reference and capabilities first, so nothing from the previous printer carries
                // into the new selection.
                terminatePrinter();

                // The name is set before cachePrinterInfo and setDeviceCapabilities because both
                // read it through m_printerSettings and Name.
                m_printerSettings.PrinterName = i_printerName;

                if (!string.IsNullOrEmpty(i_printerName))
                {
                    if (i_devmode != null)
                    {
                        _devmode = i_devmode;
                        // SetHdevmode copies the block's settings into PrinterSettings; _devmode
                        // stays the working copy used by every other method.
                        m_printerSettings.SetHdevmode(_devmode.HDevMode);
                        m_ccdSdkWrapper = CDtCcdSdkWrapper.MakeCCDSdkWrapper(i_printerName, _devmode);
                        // Marks that Dispose must later dispose this adopted wrapper and DEVMODE;
                        // on the null path the flag stays false as terminatePrinter left it.
                        m_disposeCcdSdkWrapperAndDevmode = true;
                    }

                    // Must run before setDeviceCapabilities, which passes DriverName to
                    // CDtDeviceManager; an OpenPrinter or GetPrinter failure throws from here and
                    // ends the selection.
                    cachePrinterInfo();

                    // isExistCache stays false when cache use is off, which skips the DEVMODE
                    // comparison below; the lookup happens before capabilities are fetched.
                    bool isExistCache = false;

                    if (IsUsePrinterCache)
                    {
                        isExistCache = CDtDeviceManager.HasSpecifiedPrinterCacheData(i_printerName);
                    }

                    CDtDefines.LOGGER.LogPerformanceStart("CDtDeviceManager.GetDeviceCapabilities()");
                    // With cache use on, capabilities are borrowed from the manager and later
                    // released; otherwise a private copy is created and later deleted.
                    setDeviceCapabilities(IsUsePrinterCache);
                    CDtDefines.LOGGER.LogPerformanceEnd("CDtDeviceManager.GetDeviceCapabilities");
                    if (isExistCache)
                    {
                        // Compares a clone of the cached initial DEVMODE with the DEVMODE the
                        // driver reports now for this printer.
                        bool isMatchDevmode =
                            CDtDeviceManager.CompareRealDevmode(_deviceCapabilities.CloneInitialDevmodeHandle(),
                                                                i_printerName);
                        if (!isMatchDevmode)
                        {
                            // On a mismatch the cached initial DEVMODE is replaced, and both
                            // stored results derived for this printer (conflict result and
                            // control-data result) are deleted.
                            _deviceCapabilities.ReplaceInitialDevmode(i_printerName);

                            Selnevel.elroVo.Common.PrinterCacheManager.CDtPrinterCacheFileManager.DeletePrintSettingsConflictResult(
                                i_printerName);
                            Selnevel.elroVo.Common.PrinterCacheManager.CDtPrinterCacheFileManager.
                                DeletePrintSettingsControlDataCreationResult(i_printerName);
                        }
                    }

                    // Only when no DEVMODE was supplied: the capabilities' wrapper and a copy of
                    // their DEVMODE become the working pair.
                    if (i_devmode == null)
                    {
                        CDtDefines.LOGGER.LogPerformanceStart("CDtDeviceManager.initializeDeviceAccess");
                        // Needs _deviceCapabilities from the step above. If the capabilities hold
                        // no wrapper, m_ccdSdkWrapper stays null from terminatePrinter and
                        // applyUserSettings is skipped below.
                        initializeDeviceAccess();
                        CDtDefines.LOGGER.LogPerformanceEnd("CDtDeviceManager.initializeDeviceAccess");

                        // SDK errors raised while applying settings are swallowed, so the
                        // selection still completes with the DEVMODE as copied.
                        try
                        {
                            if (IsUsePrinterCache)
                            {
                                // With cache use on, user settings are applied only when
                                // CDtDeviceManager.ResetDevMode returns false, and
                                // SaveResetDevMode is then called for the printer; a true result
                                // skips both.
                                if (!CDtDeviceManager.ResetDevMode(i_printerName))
                                {
                                    if (m_ccdSdkWrapper != null)
                                    {
                                        applyUserSettings(_devmode.GetDevMode());
                                    }

                                    CDtDeviceManager.SaveResetDevMode(i_printerName);
                                }
                            }
                            else
                            {
                                // Without cache use, the settings are applied on every selection
                                // that has a wrapper.
                                if (m_ccdSdkWrapper != null)
                                {
                                    applyUserSettings(_devmode.GetDevMode());
                                }
                            }
                        }
                        catch (CIwAPIException)
                        {
                        }
                    }

                    // The manager is built only for a non-empty name; selecting an empty name
                    // leaves any earlier DevModeManager in place.
                    _devModeManager = new CDtDevModeManager(m_ccdSdkWrapper, _deviceCapabilities.AvailableItemList);
                }
                else
                {
                    // With no printer name, capabilities are still set up and device access is
                    // taken from them, so DeviceCapabilities is refreshed for the empty name as
                    // well.
                    setDeviceCapabilities(IsUsePrinterCache);
                    initializeDeviceAccess();
                }
            }
            finally
            {
                // The performance and function-end logs run on every exit, including when
                // OpenPrinter or the cache calls throw.
                CDtDefines.LOGGER.LogPerformanceEnd("SelectPrinter");
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// プリンター選択チェック
        /// </summary>
        /// <returns>プリンタが選択されているかを返す</returns>
        public bool IsSelectedPrinter()
        {
            // Returns false only for a null or empty printer name; whether that printer still
            // exists is not checked.
            bool blResult = true;

            try
            {
                bool isEmptyPrinterName = string.IsNullOrEmpty(m_printerSettings.PrinterName);
                if (isEmptyPrinterName)
                {
                    blResult = false;
                }
            }
            finally
            {
            }

            return blResult;
        }


        /// <summary>
        /// Dev.Modeファイルからデバイスモード情報[DEVMODE構造体]を読み込む
        /// </summary>
        /// <param name="i_devModeFile">Dev.Modeファイルの拡張子と緯度・経度情報を除いたファイルのフルパス</param>
        /// <exception cref="System.OutOfMemoryException">メモリ不足</exception>
        /// <exception cref="CDtDevModeException">ファイル操作で例外が発生</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void ReadDevModeFile(string i_devModeFile)
        {
            // Loads a DEVMODE file into a temporary handle, then copies its bytes over the current
            // working DEVMODE in place, so the _devmode handle itself is not replaced.
            CDtDevModeHandle devHandle = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0}", i_devModeFile);
                int beforeSize = 0;
                // beforeSize receives the file length in bytes, which is the number of bytes
                // copied below.
                devHandle = ConvertDevModeHandleFromDevModeFile(i_devModeFile, out beforeSize);

                // GlobalSize gives the allocated size of the current block. For example, a
                // 1200-byte file against an 1100-byte block throws, while a 900-byte file copies
                // 900 bytes and leaves the tail of the block unchanged.
                long destinationSize = (long)(ulong)NativeMethods.GlobalSize(_devmode.HDevMode);
                if (beforeSize < 0 || beforeSize > destinationSize)
                {
                    throw new CDtDevModeException("ReadDevModeFile DevMode size");
                }

                IntPtr devmode = _devmode.GetDevMode();
                // The copy never exceeds the destination block, because of the size check above.
                NativeMethods.CopyMemory(devmode, devHandle.GetDevMode(), Convert.ToUInt32(beforeSize));
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CDtDevModeException ex)
            {
                // This module's own DEVMODE exceptions pass through unwrapped.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Any other failure, such as a missing file or a null _devmode, is wrapped in
                // CDtDevModeException, so callers see one exception type besides
                // OutOfMemoryException.
                throw new CDtDevModeException("ReadDevModeFile Exception", ex);
            }
            finally
            {
                // The temporary handle is disposed on every exit; by then its bytes are already in
                // _devmode or the call has failed.
                if (devHandle != null && !devHandle.IsInvalid)
                {
                    devHandle.Dispose();
                    devHandle = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// デバイスモード情報[DEVMODE構造体]をDev.Modeファイルに書き込む
        /// </summary>
        /// <param name="i_devModeFile">Dev.Modeファイルの拡張子と緯度・経度情報を除いたファイルのフルパス</param>
        /// <exception cref="System.OutOfMemoryException">メモリ不足</exception>
        /// <exception cref="CDtDevModeException">ファイル操作で例外が発生</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void WriteDevModeFile(string i_devModeFile)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0}", i_devModeFile);

                // Delegates to the static overload with the working DEVMODE and the current
                // printer name; that overload forces the copy count to 1 in this DEVMODE before
                // writing.
                WriteDevModeFile(i_devModeFile, _devmode, m_printerSettings.PrinterName);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Any non-memory failure, including a CDtDevModeException from the static
                // overload, is wrapped in a new CDtDevModeException.
                throw new CDtDevModeException("WriteDevModeFile Exception", ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// デバイスモード情報[DEVMODE構造体]を初期値にリセットする
        /// </summary>
        public void ResetDevMode()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Resets the working DEVMODE through CDtDevModeManager, using the available-item
                // list and the wrapper, which may be null.
                CDtDevModeManager.ResetDevMode(_devmode, Name, _deviceCapabilities.AvailableItemList, m_ccdSdkWrapper);
                // User settings are applied again after the reset, so the output destination and
                // copy count taken from the driver's initial DEVMODE return; without a wrapper
                // nothing is reapplied.
                if (m_ccdSdkWrapper != null)
                {
                    applyUserSettings(_devmode.GetDevMode());
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 割り付け設定の状態を初期化（割り付け禁止）する。
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void ResetLayout()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Without a wrapper this method does nothing.
                if (m_ccdSdkWrapper != null)
                {
                    IntPtr devmode = IntPtr.Zero;
                    devmode = _devmode.GetDevMode();
                    try
                    {
                        // Writes 0 to the layout item of the working DEVMODE; a driver that
                        // rejects the item only produces a warning, and the method returns
                        // normally.
                        m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.ItemLayout, devmode, 0);
                    }
                    catch (CIwAPIException)
                    {
                        CDtDefines.LOGGER.LogWarning("[CDM_ITEM_LAYOUT] is not supported.");
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Faxプリンタかどうかチェックする。
        /// </summary>
        /// <returns>true ： Fax, false ： Faxでない</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public bool IsFax()
        {
            // Delegates with the working DEVMODE and wrapper; no printer-name check is made here.
            return CDtDevModeManager.IsFax(_devmode, m_ccdSdkWrapper);
        }


        /// <summary>
        /// 指定したIDの現在の設定値を取得する。
        /// </summary>
        /// <param name="i_itemID">取得するID</param>
        /// <returns>DevModeから取得した設定値 (設定されていないときにはnull)</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public uint? GetDeviceSetting(IwItemID i_itemID)
        {
            uint? result = null;

            // With no printer selected the result is null without consulting capabilities;
            // otherwise the capabilities object decides, and an unset item can also yield null.
            if (!string.IsNullOrEmpty(m_printerSettings.PrinterName))
            {
                result = DeviceCapabilities.GetDeviceSetting(i_itemID);
            }

            return result;
        }


        /// <summary>
        /// デバイスのStatusを文字列化する
        /// </summary>
        /// <returns>デバイスのStatusの文字列</returns>
        public override string ToString()
        {
            // Formats with the invariant number format, so numeric values such as the output
            // destination render the same on every locale.
            return CIwToStringFormatter.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                                               "Name", Name,
                                               "DevModeManager", DevModeManager,
                                               "DeviceCapabilities", DeviceCapabilities,
                                               "PortName", PortName,
                                               "DevMode", DevMode,
                                               "OutPutDestinationSetting", OutPutDestinationSetting,
                                               "IsUsePrinterCache", IsUsePrinterCache
                );
        }

        /// <summary>
        /// プリンタプロパティDialogを表示し、設定値を変更する
        /// </summary>
        /// <param name="i_hWindow">親ウィンドウハンドル。</param>
        /// <param name="i_isNecessaryLimit">true：必要最低限、false：すべて</param>
        /// <returns>処理結果</returns>
        /// <exception cref="CDtDeviceCapabilityException">CCDSDKの実行に失敗した、プリンタプロパティの表示に失敗した、指定したIDが禁止されている</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public int ShowPrinterPropertyDialog(IntPtr i_hWindow, bool i_isNecessaryLimit)
        {
            // Declared outside the try so the finally block can close the printer opened on the
            // fallback path.
            IntPtr hPrinter = IntPtr.Zero;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name);

                // Stays 0 when the extended item is supported but no SDK wrapper exists; no dialog
                // is shown and 0 is returned.
                int result = 0;

                //IwItemID.ItemPrinterPropertyDisplayExをサポートしていないとき
                if (!_deviceCapabilities.AvailableItemList.ContainsKey(IwItemID.ItemPrinterPropertyDisplayEx))
                {
                    // Fallback path: printers without the extended property item get the standard
                    // driver dialog, opened through the spooler.
                    if (!NativeMethods.OpenPrinter(m_printerSettings.PrinterName, out hPrinter, IntPtr.Zero) ||
                        hPrinter == IntPtr.Zero)
                    {
                        int lasterror = Marshal.GetLastWin32Error();
                        Exception ex = getWin32ApiException(lasterror, "OpenPrinter", true);
                        if (ex != null)
                        {
                            CDtDefines.LOGGER.LogError(ex.Message);
                            throw ex;
                        }
                    }

                    // The working DEVMODE is passed as both the input and the output buffer, so
                    // edits made in the dialog land directly in _devmode; a result of 0 or less
                    // counts as failure.
                    result = NativeMethods.DocumentProperties(i_hWindow, hPrinter, m_printerSettings.PrinterName,
                                                              _devmode.GetDevMode(), _devmode.GetDevMode(), 14);
                    if (result <= 0)
                    {
                        int lasterror = Marshal.GetLastWin32Error();
                        Exception ex = getWin32ApiException(lasterror, "DocumentProperties", true);
                        if (ex != null)
                        {
                            CDtDefines.LOGGER.LogError(ex.Message);
                            throw ex;
                        }
                    }
                }
                    //IwItemID.ItemPrinterPropertyDisplayExをサポートしているとき
                else
                {
                    if (m_ccdSdkWrapper != null) //ccdSDKをサポートしているとき
                    {
                        // CDtCustomSettings supplies whether job editing and preview are enabled,
                        // which decides whether item 8 is listed in either mode.
                        CIwCCDSt_OPENDOCUMENTPROP parameter = new CIwCCDSt_OPENDOCUMENTPROP();
                        CDtCustomSettings deviceSettings = new CDtCustomSettings();

                        parameter.Wnd = i_hWindow;

                        //判定処理にかかわる項目の設定 (表示モード)
                        if (!i_isNecessaryLimit) //全表示モード
                        {
                            // Full mode requests every item; item 8 is added only when job edit
                            // and preview are off.
                            parameter.ListType = 1;     // CDM_LISTTYPE_ALL
                            if (!deviceSettings.IsEnableJobEditAndPreview) //セットとプレビュー未対応
                            {
                                parameter.IDList.Add((ushort) 8); //タイトル指定
                            }
                        }
                        else //最小表示モード
                        {
                            // Minimal mode requests only the listed items. Item 8 is included here
                            // only when job edit and preview are on, the reverse of full mode.
                            parameter.ListType = 0; // CDM_LISTTYPE_NECESSARY ※値が分からないため、仕様書の記載値で設定

                            //判定処理対象アイテム
                            parameter.IDList.Add((ushort) 4); // ※値が分からないため、仕様書の記載値で設定
                            parameter.IDList.Add((ushort) 9); // ※値が分からないため、仕様書の記載値で設定
                            parameter.IDList.Add((ushort) 5); // ※値が分からないため、仕様書の記載値で設定
                            if (deviceSettings.IsEnableJobEditAndPreview)
                            {
                                parameter.IDList.Add((ushort) 8); // ※値が分からないため、仕様書の記載値で設定
                            }

                            //判定処理対象アイテム
                            parameter.IDList.Add((ushort) 131);
                            parameter.IDList.Add((ushort) 132);
                            parameter.IDList.Add((ushort) 133);
                            parameter.IDList.Add((ushort) 10);
                            parameter.IDList.Add((ushort) 75);
                            parameter.IDList.Add((ushort) 77);
                            parameter.IDList.Add((ushort) 78);
                            parameter.IDList.Add((ushort) 159);
                            parameter.IDList.Add((ushort) 95);
                            parameter.IDList.Add((ushort) 96);
                            parameter.IDList.Add((ushort) 97);
                            parameter.IDList.Add((ushort) 98);
                            parameter.IDList.Add((ushort) 99);
                            parameter.IDList.Add((ushort) 100);
                            parameter.IDList.Add((ushort) 101);
                            parameter.IDList.Add((ushort) 102);
                            parameter.IDList.Add((ushort) 103);
                            parameter.IDList.Add((ushort) 104);
                            parameter.IDList.Add((ushort) 105);
                            parameter.IDList.Add((ushort) 80);
                            parameter.IDList.Add((ushort) 81);
                            parameter.IDList.Add((ushort) 134);
                            parameter.IDList.Add((ushort) 135);
                            parameter.IDList.Add((ushort) 79);
                            parameter.IDList.Add((ushort) 137);
                            parameter.IDList.Add((ushort) 136);
                        }

                        // The terminator is appended in both modes, so the ID list ends with 0
                        // even in full mode, where it may hold no other entry.
                        parameter.IDList.Add((ushort) 0); // ※"0"は終端マーク

                        //プリンタプロパティの表示
                        m_ccdSdkWrapper.SelnevelDeviceModeExExecute(IwItemID.ItemPrinterPropertyDisplayEx,
                                                                 _devmode.GetDevMode(), parameter);

                        // The SDK reports the dialog outcome in parameter.Result. A value of 0 or
                        // less throws CDtDeviceCapabilityException; a positive value is returned
                        // to the caller.
                        result = parameter.Result;
                        if (result <= 0)
                        {
                            string message = "プリンタプロパティDlgの表示に失敗";
                            CDtDefines.LOGGER.LogError(message);
                            throw new CDtDeviceCapabilityException(message);
                        }
                    }
                }

                // Returns the DocumentProperties result on the fallback path, the SDK result on
                // the extended path, or 0 when no wrapper exists.
                return result;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // A printer handle exists only on the fallback path. A ClosePrinter failure is
                // logged and never thrown, so it cannot replace the method's own result or
                // exception.
                if (hPrinter != IntPtr.Zero)
                {
                    bool result = NativeMethods.ClosePrinter(hPrinter);

                    if (!result)
                    {
                        int lasterror = Marshal.GetLastWin32Error();
                        Exception ex = getWin32ApiException(lasterror, "ClosePrinter", false);
                        if (ex != null)
                        {
                            CDtDefines.LOGGER.LogError(ex.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lasterror);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 現在のプリンタ状態を所得する。
        /// </summary>
        /// <returns>現在のプリンタ状態</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public CDtCurrentPrinterStatus GetCurrentPrinterStatus()
        {
            // Stays null when any step fails, because the catch below swallows every exception;
            // callers must handle a null status.
            CDtCurrentPrinterStatus result = null;

            IntPtr hPrinter = IntPtr.Zero;
            IntPtr pPrinterInfo = IntPtr.Zero;
            bool resultNativeMothod = true;
            IntPtr hdlResource = IntPtr.Zero;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name);

                resultNativeMothod = NativeMethods.OpenPrinter(m_printerSettings.PrinterName, out hPrinter,
                                                               IntPtr.Zero);
                if (!resultNativeMothod || hPrinter == IntPtr.Zero)
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    Exception ex = getWin32ApiException(lasterror, "OpenPrinter", true);
                    if (ex != null)
                    {
                        throw ex;
                    }
                }

                uint needBytes = 0;
                // The first GetPrinter call passes no buffer only to learn the required size; a
                // size of zero is treated as a failed query.
                resultNativeMothod = NativeMethods.GetPrinter(hPrinter, 2, IntPtr.Zero, 0, out needBytes);
                if (needBytes == 0)
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    Exception ex = getWin32ApiException(lasterror, "GetPrinter", true);
                    if (ex != null)
                    {
                        throw ex;
                    }
                }

                // The buffer is twice the probed size. The second call fills it, and its needBytes
                // and return value are checked again.
                int pbufSize = Convert.ToInt32(needBytes)*2;
                pPrinterInfo = Marshal.AllocHGlobal(pbufSize);
                resultNativeMothod = NativeMethods.GetPrinter(hPrinter, 2, pPrinterInfo, (uint) pbufSize, out needBytes);
                if (!resultNativeMothod || needBytes == 0)
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    Exception ex = getWin32ApiException(lasterror, "GetPrinter", true);
                    if (ex != null)
                    {
                        throw ex;
                    }
                }

                // The structure is read from the unmanaged buffer, with its strings marshalled
                // into managed strings, before the buffer is freed in the finally block.
                DT_PRINTER_INFO_2 pPrinterInfo2 = (DT_PRINTER_INFO_2) Marshal.PtrToStructure(pPrinterInfo,
                                                                                            typeof (DT_PRINTER_INFO_2));
                string printerStatus = string.Empty;
                string location = string.Empty;
                string comment = string.Empty;
                // Status text comes from string resources in comdlg32.dll; if the library cannot
                // be loaded, the text stays empty.
                hdlResource = NativeMethods.LoadLibrary("comdlg32.dll");
                // Maps the spooler status value to a resource ID; see getPrinterStateId for how
                // combined bits are handled.
                int printerStatusId = getPrinterStateId((int) pPrinterInfo2.Status);
                StringBuilder printerStateString = new StringBuilder(1024);
                if (hdlResource != IntPtr.Zero)
                {
                    // LoadString returns 0 on failure, leaving the builder empty, so the status
                    // becomes an empty string.
                    if (NativeMethods.LoadString(hdlResource, (uint) printerStatusId, printerStateString,
                                                 printerStateString.Capacity) == 0)
                    {
                        printerStateString.Append(string.Empty);
                    }
                }
                printerStatus = printerStateString.ToString();
                // An empty location falls back to the port name, so the location field still
                // identifies where the printer is attached.
                if (string.IsNullOrEmpty(pPrinterInfo2.pLocation))
                {
                    location = pPrinterInfo2.pPortName;
                }
                else
                {
                    location = pPrinterInfo2.pLocation;
                }
                comment = pPrinterInfo2.pComment;

                //NULL参照対策  
                if (printerStatus == null)
                {
                    printerStatus = string.Empty;
                }

                if (location == null)
                {
                    location = string.Empty;
                }

                if (comment == null)
                {
                    comment = string.Empty;
                }
                // The status carries the DriverName cached at selection time, not the driver name
                // in the structure just read.
                result = new CDtCurrentPrinterStatus(DriverName, printerStatus, location, comment);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleanup runs whether or not the query succeeded: close the printer, free the
                // buffer, then release the library.
                if (hPrinter != IntPtr.Zero)
                {
                    resultNativeMothod = NativeMethods.ClosePrinter(hPrinter);

                    if (!resultNativeMothod)
                    {
                        int lasterror = Marshal.GetLastWin32Error();
                        Exception ex = getWin32ApiException(lasterror, "ClosePrinter", false);
                        if (ex != null)
                        {
                            CDtDefines.LOGGER.LogError(ex.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lasterror);
                        }
                    }
                }

                if (pPrinterInfo != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pPrinterInfo);
                }

                // A nonzero FreeLibrary result means success and clears the local handle.
                int retFreeLibrary = NativeMethods.FreeLibrary(hdlResource);
                if (retFreeLibrary != 0)
                {
                    hdlResource = IntPtr.Zero;
                }

                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." +
                                                 MethodBase.GetCurrentMethod().Name,
                                                 "Return = {0}", result);
            }

            return result;
        }


        /// <summary>
        ///サーバ認証ユーザ確認を行う。
        /// </summary>
        /// <param name="i_accountID">ユーザID</param>
        /// <param name="i_passWord">パスワード</param>
        /// <returns>
        /// 認証結果(認証結果の詳細については、CCD SDKの仕様を参照)
        /// 成功する時には、CDMAS_SUCCESS(0)
        /// 失敗する時には、CDMAS_SUCCESS以外の値
        /// </returns>
        /// <exception cref="CDtDeviceCapabilityException">CCDSDKの実行に失敗した、プリンタプロパティの表示に失敗した、指定したIDが禁止されている</exception>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public uint VerifyAccountSetting(string i_accountID, string i_passWord)
        {
            // 0 is returned when the SDK call succeeds; nonzero values come only from the failure
            // branch below.
            uint result = 0;
            try
            {
                // Both arguments are logged as empty strings, so the account ID and password never
                // reach the log.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1}", string.Empty, string.Empty);

                //IwItemID.VerifyAccountSettingをサポートしていないとき
                bool isItemSupported = _deviceCapabilities.AvailableItemList.ContainsKey(IwItemID.VerifyAccountSetting);
                // An unsupported item throws before the SDK is called.
                if (!isItemSupported)
                {
                    throw new CDtDeviceCapabilityException("IwItemID.VerifyAccountSettingが非サポート");
                }

                CIwCCDSt_VERIFYACCOUNTSETTINGW param = new CIwCCDSt_VERIFYACCOUNTSETTINGW();
                param.AccountId = i_accountID;
                param.PassWord = i_passWord;

                IntPtr devmode = _devmode.GetDevMode();

                bool isSuccess = true;
                try
                {
                    // A CIwAPIException marks failure, and the detailed reason is then read from
                    // param.Result.
                    m_ccdSdkWrapper.SelnevelDeviceModeExExecute(IwItemID.VerifyAccountSetting, devmode, param);
                }
                catch (CIwAPIException)
                {
                    isSuccess = false;
                }

                if (!isSuccess)
                {
                    // Known result codes 1 through 16 are returned unchanged.
                    switch (param.Result)
                    {
//アカウント認証の結果.成功
                        case 1:
//アカウント認証の結果.認証拒否
                        case 2:
//アカウント認証の結果.ユーザID入力エラー
                        case 3:
//アカウント認証の結果.パスワード入力エラー
                        case 4:
//アカウント認証の結果.親ユーザIDが未入力
                        case 5:
//アカウント認証の結果.親パスワードが未入力
                        case 6:
//アカウント認証の結果.アカウント設定使用禁止
                        case 7:
//アカウント認証の結果.アカウント設定使用制限
                        case 8:
//アカウント認証の結果.ユーザ認証のタイムアウト
                        case 9:
//アカウント認証の結果.ユーザID入力確認入力エラー
                        case 10:
//アカウント認証の結果.パスワード入力確認入力エラー
                        case 11:
//アカウント認証の結果.一時利用後の認証更新
                        case 12:
//アカウント認証の結果.使用回数制限
                        case 13:
//アカウント認証の結果.部門ユーザアカウント設定使用禁止
                        case 14:
//アカウント認証の結果.部門ユーザアカウント設定使用制限
                        case 15:
//アカウント認証の結果.使用不可ダイアログ表示 使用不可情報あり
                        case 16:
                            result = param.Result;
                            break;
//想定外の値
                        default:
                            // An unknown code is logged and reported as 10, the same value as the
                            // listed ID-confirmation error; for example, a returned 42 becomes 10.
                            CDtDefines.LOGGER.LogError("IwItemID.AccountSettingのExecuteで未知のエラー:[{0}]が返却された",
                                                       param.Result);
                            result = 10;
                            break;
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                // Memory failures are logged and rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                // Every other exception, including the unsupported-item one above, is logged and
                // rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." +
                                                 MethodBase.GetCurrentMethod().Name,
                                                 "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// コマンドライン指定印刷向けの印刷設定アプリ起動制御。
        /// 印刷設定アプリ起動時にプリンタケーパビリティキャッシュファイルが破損している場合に、必要に応じて
        /// プリンタケーパビリティを再取得する。
        /// LIB_mgr.dllはコマンドライン指定印刷時に、印刷設定アプリをコマンドライン起動とアイコン起動で
        /// 構成を切り替えて起動している。
        /// </summary>
        public void Setup4CommandLinePrint()
        {
            string methodName = STRING_CLASSNAME + "." + CIwLogger.GetMethodName("Setup4CommandLinePrint");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName);
                // Capabilities are rebuilt unless printer caching is enabled and the cache check
                // for this printer has completed; with caching disabled they are always rebuilt.
                if (!(Selnevel.elroVo.Common.PrinterCacheManager.CDtPrinterCacheFileManager.IsEnablePrinterCache &&
                    IsDeviceCapabilityCacheCheckCompleted(Name)))
                {
                    // The current object is handed back the same way clearDeviceCapabilities would
                    // do it: deleted if private, released by name if borrowed.
                    if (!m_isReferenceDeviceCapabilities)
                    {
                        // DeviceCapabilitiesを参照していないため、DeviceCapabilitiesを削除する
                        CDtDeviceManager.DeleteDeviceCapabilities(_deviceCapabilities);
                    }
                    else
                    {
                        // DeviceCapabilitiesを参照しているため、DeviceCapabilitiesを解放する
                        CDtDeviceManager.ReleaseDeviceCapabilities(Name, _deviceCapabilities.IsDeletionCache);
                    }

                    // The rebuilt capabilities are always a private copy, so later disposal
                    // deletes them instead of releasing a shared entry.
                    _deviceCapabilities = null;
                    setDeviceCapabilities(false);
                    m_isReferenceDeviceCapabilities = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// <see cref="CDtDevModeHandle"/>を置き換える
        /// </summary>
        /// <param name="i_devmodeHandle">置き換え対象となる<see cref="CDtDevModeHandle"/>インスタンス</param>
        public void ReplaceDevmode(CDtDevModeHandle i_devmodeHandle)
        {
            string methodName = STRING_CLASSNAME + "." + CIwLogger.GetMethodName("ReplaceDevmode");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_devmodeHandle);

                // A null handle is rejected before the current one is disposed, so on that error
                // the object keeps its working DEVMODE.
                if (i_devmodeHandle == null)
                {
                    throw new ArgumentNullException("i_devmodeHandle");
                }

                if (_devmode != null)
                {
                    // The old handle is disposed before the new one is stored; the passed handle
                    // then becomes the working DEVMODE for all later calls.
                    _devmode.Dispose();
                }

                _devmode = i_devmodeHandle;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// キャッシュを利用して起動する場合のプリンタドライバに対するCOMオブジェクト解放。
        /// (LibMgrの管理者権限問題の回避策)
        /// ※COMオブジェクトの解放 = CCDSDKの解放
        /// 
        /// キャッシュからプリンタ情報取得後、描画の直前にCCDSDKを解放することでLibMgr起因の異常終了を抑制する。
        /// </summary>
        public void ReleaseResource()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(STRING_CLASSNAME + "." + CIwLogger.GetMethodName("ReleaseResource"));

                // プリンタ情報取得時に利用した<see cref="CDtCcdSdkWrapper"/>のCOMオブジェクトを解放する。
                if (m_ccdSdkWrapper != null)
                {
                    // Releases the COM side of the selection's wrapper; the wrapper object itself
                    // stays referenced.
                    m_ccdSdkWrapper.ReleaseResource();
                }

                // Cache取得時に利用したCOMオブジェクトを解放する。
                if (_deviceCapabilities.CcdSdkWrapper != null)
                {
                    // _deviceCapabilities is read without a null check, so this must run while
                    // capabilities are set. On the null-DEVMODE selection path both references
                    // point to the same wrapper, so ReleaseResource runs on it twice.
                    _deviceCapabilities.CcdSdkWrapper.ReleaseResource();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(STRING_CLASSNAME + "." + CIwLogger.GetMethodName("ReleaseResource"));
            }
        }

        #endregion


        #region メンバ関数 (パブリックスタティック)

        /// <summary>
        /// デバイスモード情報[DEVMODE構造体]をDev.Modeファイルに書き込む
        /// </summary>
        /// <param name="i_devModeFile">Dev.Modeファイルの拡張子と緯度・経度情報を除いたファイルのフルパス</param>
        /// <param name="i_outputDevmode">出力対象となる<see cref="CDtDevModeHandle"/>インスタンス</param>
        /// <param name="i_printerName">プリンタ名</param>
        /// <exception cref="System.OutOfMemoryException">メモリ不足</exception>
        /// <exception cref="CDtDevModeException">ファイル操作で例外が発生</exception>
        public static void WriteDevModeFile(string i_devModeFile, CDtDevModeHandle i_outputDevmode, string i_printerName)
        {
            FileStream fileStream = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(STRING_CLASSNAME + "." +
                                                   MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0}", i_devModeFile);

                IntPtr devmode = IntPtr.Zero;
                // The pointer comes from the caller's handle; GlobalSize below is measured on that
                // same handle, so the whole block, including the driver-private bytes, is written.
                devmode = i_outputDevmode.GetDevMode();

                // チャプタを印刷しないと最初のページが1ページ目の仕様のため、ここで印刷部数を強制的に1にする。
                CDtDevModeManager.SetCopies(1, devmode, i_printerName);

                // Dev.Modeファイルの保存先とファイル名で出力ストリームを作成
                fileStream = File.Create(i_devModeFile);
                // The writer is not disposed separately; disposing the file stream in finally
                // closes the file.
                BinaryWriter binaryWriter = new BinaryWriter(fileStream);

                // DEVMODE構造体のポインタからバイナリサイズを取得して、バイナリ配列の初期化
                // => DEVMODE → DevModeのドライバ固有情報[DmDriverExtra]サイズ → 合計サイズ
                UIntPtr globalSize = NativeMethods.GlobalSize(i_outputDevmode.HDevMode);
                // LastError is read right after GlobalSize, so no other call can overwrite it
                // first.
                int lastError = Marshal.GetLastWin32Error();
                long nGlobalSize = (long)(ulong)globalSize;
                // A zero size with an out-of-memory error throws; with any other error the method
                // continues and writes an empty file.
                if (nGlobalSize == 0)
                {
                    if (CDtWin32ApiUtility.IsOutOfMemoryError(lastError))
                    {
                        string message = string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "GlobalSize()でメモリ不足発生 : LastError={0}",
                            lastError);

                        throw new OutOfMemoryException(message);
                    }
                }

                // The file gets the whole allocated block, which can be larger than the DEVMODE's
                // own DmSize plus DmDriverExtra.
                byte[] bytes = new byte[nGlobalSize];

                // Win32のDEVMODEのポインタから値を取得してバイナリ配列に設定
                Marshal.Copy(devmode, bytes, 0, (int)nGlobalSize);

                // バイナリ情報をファイル出力
                binaryWriter.Write(bytes);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Non-memory failures, including file-creation errors, are wrapped in
                // CDtDevModeException.
                throw new CDtDevModeException("WriteDevModeFile Exception", ex);
            }
            finally
            {
                if (fileStream != null)
                {
                    // File.Create truncates an existing file, so a failure after it can leave a
                    // partial or empty file behind.
                    fileStream.Dispose();
                    fileStream = null;
                }
                CDtDefines.LOGGER.LogFunctionEnd(STRING_CLASSNAME + "." +
                                                 MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Dev.Modeファイルから変換したデバイスモード情報[DEVMODE構造体を保持する独自クラス]を返す
        /// </summary>
        /// <param name="i_fileDevmode">Dev.Modeファイルの拡張子と緯度・経度情報を除いたファイルのフルパス</param>
        /// <param name="o_devmodeSize">取得したDevModeのバイト数</param>
        /// <exception cref="System.OutOfMemoryException">メモリ不足</exception>
        /// <exception cref="CDtDevModeException">ファイル操作で例外が発生</exception>
        /// <returns>Dev.Modeファイルから変換したデバイスモード情報[DEVMODE構造体を保持する独自クラス]</returns>
        public static CDtDevModeHandle ConvertDevModeHandleFromDevModeFile(string i_fileDevmode, out int o_devmodeSize)
        {
            CDtDevModeHandle handle = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(STRING_CLASSNAME + "." +
                                                        MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_fileDevmode);

                // Both null and empty paths throw ArgumentNullException.
                if (string.IsNullOrEmpty(i_fileDevmode))
                {
                    throw new ArgumentNullException("i_fileDevmode");
                }

                // The whole file is read, and its length becomes the DEVMODE size reported through
                // o_devmodeSize.
                byte[] devmode = convertDevmodeFromDevmodeFile(i_fileDevmode);
                o_devmodeSize = devmode.Length;

                using (var worker = new CDtDevModeHandle())
                {
                    // A zero-initialized moveable block of exactly the file length is allocated; a
                    // zero handle means allocation failed.
                    worker.HDevMode = NativeMethods.GlobalAlloc(GMEM_ZEROINIT | GMEM_MOVEABLE,
                                                                (UIntPtr) (ulong) devmode.Length);
                    if (worker.HDevMode == IntPtr.Zero)
                    {
                        throw new OutOfMemoryException("GlobalAlloc");
                    }
                    // GetDevMode yields a pointer into the block, and the file bytes are copied
                    // there.
                    IntPtr pNativeData = worker.GetDevMode();
                    Marshal.Copy(devmode, 0, pNativeData, devmode.Length);

                    // DeviceCapabilitiesのDevModeにセットするためハンドルを転記
                    handle = CDtDeviceCapabilities.CopyDevMode(worker);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(STRING_CLASSNAME + "." +
                                                 MethodBase.GetCurrentMethod().Name,
                                                 "Return = {0}", handle);
            }

            return handle;
        }


        /// <summary>
        /// Dev.Modeファイルから変換したデバイスモード情報の読み込みが可能かチェックする。
        /// </summary>
        /// <remarks>
        /// DevMode.devmodeDriverExtraFieldを除いて構造体を比較する。始め４バイト＋終わり２バイト（合計８バイト）の検査になる。
        /// </remarks>
        /// <param name="i_deviceName">デバイス名</param>
        /// <param name="i_fileDevMode">Dev.Modeファイルの拡張子と緯度・経度情報を除いたファイルのフルパス</param>
        public static bool CanReadDevMode(string i_deviceName, string i_fileDevMode)
        {
            bool isResult = true;

            CDtDevModeHandle deviceDevModeHandle = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(STRING_CLASSNAME + "." +
                                                   MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_deviceName, i_fileDevMode);
                int beforeSize = 0;
                // The converted file handle is used only for the header comparison and is disposed
                // in finally.
                deviceDevModeHandle = ConvertDevModeHandleFromDevModeFile(i_fileDevMode, out beforeSize);

                IntPtr devmode = deviceDevModeHandle.GetDevMode();

                // Returns only the header comparison; unlike IsValidDevMode, the declared sizes
                // are not checked against the block.
                isResult = canReadDevMode(i_deviceName, devmode);
            }
            finally
            {
                if (deviceDevModeHandle != null && !deviceDevModeHandle.IsInvalid)
                {
                    deviceDevModeHandle.Dispose();
                    deviceDevModeHandle = null;
                }
                CDtDefines.LOGGER.LogFunctionEnd(STRING_CLASSNAME + "." +
                                                 MethodBase.GetCurrentMethod().Name,
                                                 "Return = {0}", isResult);
            }

            return isResult;
        }


        /// <summary>
        /// Dev.Modeファイルから変換したデバイスモード情報が有効かどうかを返す。
        /// </summary>
        /// <param name="i_deviceName">デバイス名</param>
        /// <param name="i_fileDevMode">Dev.Modeファイルの拡張子と緯度・経度情報を除いたファイルのフルパス</param>
        public static bool IsValidDevMode(string i_deviceName, string i_fileDevMode)
        {
            // Starts false and becomes true only when both checks pass; exceptions from the
            // helpers propagate.
            bool isResult = false;
            CDtDevModeHandle deviceDevmode = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(STRING_CLASSNAME + "." +
                                                   CIwLogger.GetMethodName("IsValidDevMode"),
                                                   "Argument1 = {0} : Argument2 = {1}",
                                                   i_deviceName, i_fileDevMode);
                int beforeSize = 0;
                deviceDevmode = ConvertDevModeHandleFromDevModeFile(i_fileDevMode, out beforeSize);

                IntPtr devmode = deviceDevmode.GetDevMode();

                // Both checks must pass: the header fields match the printer's DEVMODE, and the
                // block holds at least DmSize plus DmDriverExtra bytes.
                if (canReadDevMode(i_deviceName, devmode) && isValidDevmodeSize(devmode))
                {
                    isResult = true;
                }
            }
            finally
            {
                if (deviceDevmode != null && !deviceDevmode.IsInvalid)
                {
                    deviceDevmode.Dispose();
                    deviceDevmode = null;
                }
                CDtDefines.LOGGER.LogFunctionEnd(STRING_CLASSNAME + "." +
                                                 CIwLogger.GetMethodName("IsValidDevMode"),
                                                 "Return = {0}", isResult);
            }

            return isResult;
        }


        /// <summary>
        /// キャッシュチェックが完了しているか
        /// </summary>
        /// <param name="i_printerName">チェック対象のプリンタ名</param>
        /// <returns>trueの場合はキャッシュチェックが完了している。falseの場合はロックされている。</returns>
        internal static bool IsDeviceCapabilityCacheCheckCompleted(string i_printerName)
        {
            var methodName = "CDtDeviceCore." + CIwLogger.GetMethodName("IsDeviceCapabilityCacheCheckCompleted");
            // Defaults to true, so a printer whose cache is not loaded counts as completed.
            bool completed = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_printerName);

                if (Selnevel.elroVo.Common.PrinterCacheManager.CDtPrinterCacheFileManager.IsLoadedDeviceCache(i_printerName))
                {
                    // Only a loaded cache consults the check controller.
                    completed = CDtDeviceCapabilityCacheCheckController.IsCacheCheckCompleted(i_printerName);
                }
            }
            catch (InvalidOperationException ex)
            {
                // 本来起きないが、問題があったとしてもロック回避のため処理を継続する。
                CDtDefines.LOGGER.LogErrorException(ex);
                // Errors count as completed, so callers such as Setup4CommandLinePrint keep the
                // cache instead of rebuilding capabilities.
                completed = true;
            }
            catch (ArgumentException ex)
            {
                // 本来起きないが、問題があったとしてもロック回避のため処理を継続する。
                CDtDefines.LOGGER.LogErrorException(ex);
                completed = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", completed);
            }

            return completed;
        }

        #endregion

        #region メンバ関数 (内部)

        /// <summary>
        /// プリンタ情報をキャッシュする
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private void cachePrinterInfo()
        {
            IntPtr hPrinter = IntPtr.Zero;
            IntPtr pPrinterInfo = IntPtr.Zero;
            bool resultNativeMethod = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                                                        MethodBase.GetCurrentMethod().Name);

                // Cleared first, so a failed lookup leaves DriverName and PortName null rather
                // than values from an earlier printer.
                _driverName = null;
                _portName = null;

                resultNativeMethod = NativeMethods.OpenPrinter(m_printerSettings.PrinterName, out hPrinter,
                                                               IntPtr.Zero);
                if (!resultNativeMethod || hPrinter == IntPtr.Zero)
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    Exception ex = getWin32ApiException(lasterror, "OpenPrinter", true);
                    if (ex != null)
                    {
                        CDtDefines.LOGGER.LogError(ex.Message);
                        throw ex;
                    }
                }

                uint needBytes = 0;
                // Uses the same size probe as GetCurrentPrinterStatus, but failures here are
                // logged and thrown to SelectPrinter.
                resultNativeMethod = NativeMethods.GetPrinter(hPrinter, 2, IntPtr.Zero, 0, out needBytes);
                if (needBytes == 0)
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    Exception ex = getWin32ApiException(lasterror, "GetPrinter", true);
                    if (ex != null)
                    {
                        CDtDefines.LOGGER.LogError(ex.Message);
                        throw ex;
                    }
                }

                int pbufSize = Convert.ToInt32(needBytes)*2;
                pPrinterInfo = Marshal.AllocHGlobal(pbufSize);
                resultNativeMethod = NativeMethods.GetPrinter(hPrinter, 2, pPrinterInfo, (uint) pbufSize, out needBytes);
                if (!resultNativeMethod || needBytes == 0)
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    Exception ex = getWin32ApiException(lasterror, "GetPrinter", true);
                    if (ex != null)
                    {
                        CDtDefines.LOGGER.LogError(ex.Message);
                        throw ex;
                    }
                }

                DT_PRINTER_INFO_2 pPrinterInfo2 = (DT_PRINTER_INFO_2) Marshal.PtrToStructure(pPrinterInfo,
                                                                                            typeof (DT_PRINTER_INFO_2));
                // Only the driver and port names are kept; the other PRINTER_INFO_2 fields are
                // discarded.
                _driverName = pPrinterInfo2.pDriverName;
                _portName = pPrinterInfo2.pPortName;
            }
            finally
            {
                // The handle and buffer are released whether or not the lookup threw; a
                // ClosePrinter failure is only logged.
                if (hPrinter != IntPtr.Zero)
                {
                    resultNativeMethod = NativeMethods.ClosePrinter(hPrinter);
                    if (!resultNativeMethod)
                    {
                        int lasterror = Marshal.GetLastWin32Error();
                        Exception ex = getWin32ApiException(lasterror, "ClosePrinter", false);
                        if (ex != null)
                        {
                            CDtDefines.LOGGER.LogError(ex.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", lasterror);
                        }
                    }
                }

                if (pPrinterInfo != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pPrinterInfo);
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." +
                                                      MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// プリンタ選択解除
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private void terminatePrinter()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                                                        MethodBase.GetCurrentMethod().Name);

                _driverName = null;
                _portName = null;
                // Resetting to the unread marker makes the next applyUserSettings fetch the output
                // destination again for the new printer.
                _outPutDestinationSetting = NON_ACQUISITION_INFO;
                // The store destination returns to its default: empty data name, name type 1 and
                // mailbox 0.
                m_storeDestinationSetting.DataName = string.Empty;
                m_storeDestinationSetting.DataNameType = 1;
                m_storeDestinationSetting.MailBoxNumber = 0;

                // The reference is dropped without disposing; in the shown code, disposal of an
                // adopted wrapper and DEVMODE happens only in Dispose.
                if (m_ccdSdkWrapper != null)
                {
                    m_ccdSdkWrapper = null;
                }

                // Only a valid handle reference is cleared.
                if (_devmode != null && !_devmode.IsInvalid)
                {
                    _devmode = null;
                }
                // The flag is reset so Dispose will not dispose objects of the next selection
                // unless a DEVMODE is supplied again.
                m_disposeCcdSdkWrapperAndDevmode = false;
                // Releases or deletes the previous capabilities before new ones are set.
                clearDeviceCapabilities();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." +
                                                      MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// デバイスアクセスを初期化
        /// </summary>
        private void initializeDeviceAccess()
        {
            // Takes the capabilities' wrapper as a shared reference; when the capabilities have
            // none, m_ccdSdkWrapper keeps its current value.
            if (_deviceCapabilities.CcdSdkWrapper != null)
            {
                m_ccdSdkWrapper = _deviceCapabilities.CcdSdkWrapper;
            }

            if (_deviceCapabilities.DevModeHandle != null)
            {
                // The DEVMODE is copied, so edits to _devmode do not change the capabilities' own
                // handle.
                _devmode = CDtDeviceCapabilities.CopyDevMode(_deviceCapabilities.DevModeHandle);
            }
        }


        /// <summary>
        /// Dev.Modeファイルからデバイスモード情報[DEVMODE構造体]をバイナリデータに変換する。
        /// </summary>
        /// <param name="i_devModeFile">Dev.Modeファイルの拡張子と緯度・経度情報を除いたファイルのフルパス</param>
        private static byte[] convertDevmodeFromDevmodeFile(string i_devModeFile)
        {
            byte[] dataBytes = null;
            FileStream objFileStream = null;
            BinaryReader binaryReader = null;

            try
            {
                objFileStream = File.OpenRead(i_devModeFile);
                // Convert.ToInt32 throws OverflowException for files larger than int.MaxValue
                // bytes.
                int fileLength = Convert.ToInt32(objFileStream.Length);
                binaryReader = new BinaryReader(objFileStream);

                // devmodeファイルを読込み、byte配列へ変換
                dataBytes = new byte[fileLength];
                // A single Read that returns fewer bytes than the file length throws
                // CDtDevModeException; an empty file yields a zero-length array.
                if (binaryReader.Read(dataBytes, 0, fileLength) != fileLength)
                {
                    throw new CDtDevModeException("BinaryReader.Read");
                }
            }
            finally
            {
                if (objFileStream != null)
                {
                    objFileStream.Dispose();
                    objFileStream = null;
                }
            }

            return dataBytes;
        }

        #region 内部関数

        /// <summary>
        /// Dev.Modeファイルから変換したデバイスモード情報が有効かどうかを返す。
        /// 
        /// DevMode.devmodeDriverExtraFieldを除いて構造体を比較する。始め４バイト＋終わり２バイト（合計８バイト）の検査になる。
        /// </summary>
        ///  <param name="i_deviceName">デバイス名</param>
        /// <param name="i_fileDevMode">DevModeハンドル</param>
        private static bool canReadDevMode(string i_deviceName, IntPtr i_fileDevMode)
        {
            bool isResult = true;

            CDtDevModeHandle deviceDevModeHandle = null;

            try
            {
                // The reference DEVMODE comes from cached capabilities when available, otherwise
                // from the driver default through PrinterSettings.
                if (CDtDeviceManager.HasSpecifiedPrinterCacheData(i_deviceName))
                {
                    //キャッシュから情報を取得
                    var deviceCapabilities = CDtDeviceManager.GetDeviceCapabilities(i_deviceName, null);
                    // A clone is taken so the borrowed capabilities can be released at once.
                    deviceDevModeHandle = deviceCapabilities.CloneInitialDevmodeHandle();
                    CDtDeviceManager.ReleaseDeviceCapabilities(i_deviceName,deviceCapabilities.IsDeletionCache);
                }
                else
                {
                    deviceDevModeHandle = new CDtDevModeHandle();
                    PrinterSettings printerSettings = new PrinterSettings();
                    printerSettings.PrinterName = i_deviceName;
                    try
                    { 
                        // GetHdevmode throws InvalidPrinterException for an unknown printer name,
                        // which is rethrown as CDtInvalidPrinterException.
                        deviceDevModeHandle.HDevMode = printerSettings.GetHdevmode();
                    }
                    catch (InvalidPrinterException ex)
                    {
                        throw new Selnevel.elroVo.DocumentModel.Common.Exceptions.CDtInvalidPrinterException("", ex, "BDV", 5);
                    }
                }

                // Both pointers are read as DT_DEVMODE, and only header fields are compared.
                DT_DEVMODE fileDevMode = (DT_DEVMODE) Marshal.PtrToStructure(i_fileDevMode, typeof (DT_DEVMODE));
                DT_DEVMODE deviceDevMode = (DT_DEVMODE) Marshal.PtrToStructure(deviceDevModeHandle.GetDevMode(),
                                                                              typeof (DT_DEVMODE));

                // All four checks run, and any mismatch makes the result false; for example, equal
                // DmSize values with differing DmDriverExtra values still fail.
                if (fileDevMode.DmSpecVersion != deviceDevMode.DmSpecVersion)
                {
                    isResult = false;
                }

                if (fileDevMode.DmDriverVersion != deviceDevMode.DmDriverVersion)
                {
                    isResult = false;
                }

                if (fileDevMode.DmSize != deviceDevMode.DmSize)
                {
                    isResult = false;
                }

                if (fileDevMode.DmDriverExtra != deviceDevMode.DmDriverExtra)
                {
                    isResult = false;
                }
            }
            finally
            {
                // The reference handle from either branch is disposed here.
                if (deviceDevModeHandle != null)
                {
                    deviceDevModeHandle.Dispose();
                    deviceDevModeHandle = null;
                }
            }

            return isResult;
        }

        /// <summary>
        /// Dev.Modeファイルから変換したデバイスモード情報が有効かどうかを返す。
        /// </summary>
        /// <param name="i_fileDevMode">Dev.Modeファイルから変換したデバイスモード情報</param>
        private static bool isValidDevmodeSize(IntPtr i_fileDevMode)
        {
            bool isResult = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(STRING_CLASSNAME + "." +
                                                        CIwLogger.GetMethodName("isValidDevmodeSize"),
                                                        "Argument1 = {0}", i_fileDevMode);

                DT_DEVMODE fileDevMode = (DT_DEVMODE) Marshal.PtrToStructure(i_fileDevMode, typeof (DT_DEVMODE));
                // The required size is the public part plus the driver-private part; for example,
                // DmSize 220 and DmDriverExtra 1000 need 1220 bytes.
                int sizeDevMode = fileDevMode.DmSize + fileDevMode.DmDriverExtra;
                // A sum of zero is rejected as an unusable DEVMODE.
                if (sizeDevMode == 0)
                {
                    isResult = false;
                }
                else
                {
                    // GlobalSize is taken on the passed pointer: a 1200-byte block against 1220
                    // required fails, while 1220 bytes or more passes.
                    int globalSizeDevMode = (int) (uint) NativeMethods.GlobalSize(i_fileDevMode);
                    if (globalSizeDevMode < sizeDevMode)
                    {
                        isResult = false;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(STRING_CLASSNAME + "." +
                                                      CIwLogger.GetMethodName("isValidDevmodeSize"),
                                                      "Return = {0}", isResult);
            }

            return isResult;
        }

        /// <summary>
        /// Win32 APIの実行成功
        /// </summary>
        /// <param name="i_lastError">LastError。NativeMethodから取得した値そのままで良い。</param>
        /// <param name="i_apiName">例外として詳細を提示するAPIの名称</param>
        /// <param name="i_throw">例外をthrowするならtrue</param>
        /// <returns>Win32APIの実行時に例外を返す場合は、取得した例外情報を返す</returns>
        private static Exception getWin32ApiException(int i_lastError, string i_apiName, bool i_throw)
        {
            Exception ex = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(STRING_CLASSNAME + "." +
                                                        MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                        i_lastError, i_apiName, i_throw);

                // Returns null when CDtWin32ApiUtility decides the error needs no exception;
                // callers then continue or log a generic message.
                ex = CDtWin32ApiUtility.GetWin32ApiException(i_lastError, i_apiName, i_throw);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(STRING_CLASSNAME + "." +
                                                      MethodBase.GetCurrentMethod().Name,
                                                      "Return = {0}", ex);
            }

            return ex;
        }

        /// <summary>
        /// 設定情報をプリンタに適用
        /// </summary>
        /// <param name="i_Devmode">設定対象のDevModeポインタ</param>
        private void applyUserSettings(IntPtr i_Devmode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(STRING_CLASSNAME + "." +
                                                        MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_Devmode);
                // Settings are read from a clone of the driver's initial DEVMODE and written into
                // i_Devmode; the clone is disposed at the end of the using block.
                using (var initialDevmodeHandle = _deviceCapabilities.CloneInitialDevmodeHandle())
                {
                    IntPtr Initialedevmode = initialDevmodeHandle.GetDevMode();

                    // The output destination is fetched only while it still holds the unread
                    // marker, so it is read once per selection until terminatePrinter resets it.
                    if (Initialedevmode != IntPtr.Zero && _outPutDestinationSetting == NON_ACQUISITION_INFO)
                    {
                        try
                        {
                            if (_deviceCapabilities.AvailableItemList.ContainsKey(IwItemID.OutputDestination))
                            {
                                // The value comes from capabilities; store-destination details are
                                // read from the initial DEVMODE only when the value is 3 and that
                                // item is supported.
                                _outPutDestinationSetting = _deviceCapabilities.OutputDestinationSetting;
                                if (_outPutDestinationSetting == 3 &&
                                    _deviceCapabilities.AvailableItemList.ContainsKey(IwItemID.StoreDestinationSetting))
                                {
                                    m_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.StoreDestinationSetting, Initialedevmode, m_storeDestinationSetting);
                                }
                            }
                        }
                        catch (CIwAPIException)
                        {
                            // 例外が発生しても処理を継続する。
                        }
                        catch (Exception)
                        {
                            // Unexpected errors are only logged, and the method goes on to the
                            // later steps.
                            CDtDefines.LOGGER.LogError("予期せぬエラーが発生したため、出力方法の情報取得に失敗しました。");
                        }
                    }

                    // 出力方法の適用
                    // 出力方法が非サポートの場合は何もしない
                    if (_outPutDestinationSetting == 3 ||
                        _outPutDestinationSetting == 5)
                    {
                        // Only values 3 and 5 are written; the unread marker or any other value
                        // leaves the output destination of i_Devmode untouched.
                        try
                        {
                            if (_deviceCapabilities.AvailableItemList.ContainsKey(IwItemID.OutputDestination))
                            {
                                m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.OutputDestination, i_Devmode,
                                                                         _outPutDestinationSetting);

                                if (_outPutDestinationSetting == 3 &&
                                    _deviceCapabilities.AvailableItemList.ContainsKey(IwItemID.StoreDestinationSetting))
                                {
                                    // The store destination read earlier is written along with the
                                    // output destination when the value is 3.
                                    m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.StoreDestinationSetting, i_Devmode, m_storeDestinationSetting);
                                }
                            }
                        }
                        catch (CIwAPIException)
                        {
                            // 例外が発生しても処理を継続する。
                        }
                        catch (Exception)
                        {
                            CDtDefines.LOGGER.LogError("予期せぬエラーが発生したため、出力方法の情報設定に失敗しました。");
                        }
                    }

                    // Stays null when the initial DEVMODE is missing, the item is unsupported or
                    // reading fails, which skips the copy step below.
                    uint? copies = null;

                    if (Initialedevmode != IntPtr.Zero)
                    {
                        try
                        {
                            if (_deviceCapabilities.AvailableItemList.ContainsKey(IwItemID.VPInternalCopyCount))
                            {
                                uint vPInternalCopies = 0;

                                // For example, an initial copy count of 2 is read here and then
                                // written to i_Devmode below, replacing whatever count it held.
                                m_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.VPInternalCopyCount,
                                                                        Initialedevmode, ref vPInternalCopies);
                                copies = vPInternalCopies;
                            }
                        }
                        catch (CIwAPIException)
                        {
                            // 例外が発生しても処理を継続する。
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                        }
                    }

                    // 部数情報の適用
                    if (copies != null)
                    {
                        try
                        {
                            if (_deviceCapabilities.AvailableItemList.ContainsKey(IwItemID.VPInternalCopyCount))
                            {
                                m_ccdSdkWrapper.SelnevelDeviceModeExSetItem(IwItemID.VPInternalCopyCount, i_Devmode,
                                                                                     (uint) copies);
                            }
                        }
                        catch (CIwAPIException)
                        {
                            // 例外が発生しても処理を継続する。
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(STRING_CLASSNAME + "." +
                                                      MethodBase.GetCurrentMethod().Name);
            }
            
        }

        /// <summary>
        /// プリンタステートIDを取得
        /// </summary>
        /// <param name="printerStateNum">プリンタステートID</param>
        /// <returns>プリンタステートに対応したリソースID</returns>
        private static int getPrinterStateId(int printerStateNum)
        {
            // デフォルトはPSR_READYの状態とする
            int printerStateId = 1536;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(STRING_CLASSNAME + "." +
                                                        MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}",
                                                        printerStateNum);

                // The table is built lazily on the first call and kept in a static field.
                if (s_printerStateList == null)
                {
                    s_printerStateList = new SortedList<int, int>();
                    s_printerStateList.Add(1, 1537); //PSR_PAUSE,
                    s_printerStateList.Add(2, 1538); //PSR_ERROR,
                    s_printerStateList.Add(4, 1539); //PSR_PENDING_DELETION,
                    s_printerStateList.Add(8, 1540); //PSR_PAPER_JAM,
                    s_printerStateList.Add(16, 1541); //PSR_PAPEROUT,
                    s_printerStateList.Add(32, 1542); //PSR_MANUAL_FEED,
                    s_printerStateList.Add(64, 1543); //PSR_PAPER_PROBLEM,
                    s_printerStateList.Add(128, 1544); //PSR_OFFLINE,
                    s_printerStateList.Add(256, 1545); //PSR_IO_ACTIVE,
                    s_printerStateList.Add(512, 1546); //PSR_BUSY,
                    s_printerStateList.Add(1024, 1547); //PSR_PRINTING,
                    s_printerStateList.Add(2048, 1548); //PSR_OUTPUT_BIN_FULL,
                    s_printerStateList.Add(4096, 1549); //PSR_NOT_AVAILABLE,
                    s_printerStateList.Add(8192, 1550); //PSR_WAITING,
                    s_printerStateList.Add(16384, 1551); //PSR_PROCESSING,
                    s_printerStateList.Add(32768, 1552); //PSR_INITIALIZING,
                    s_printerStateList.Add(65536, 1553); //PSR_WARMING_UP,
                    s_printerStateList.Add(131072, 1554); //PSR_TONER_LOW,
                    s_printerStateList.Add(262144, 1555); //PSR_NO_TONER,
                    s_printerStateList.Add(524288, 1556); //PSR_PAGE_PUNT,
                    s_printerStateList.Add(1048576, 1557); //PSR_USER_INTERVENTION,
                    s_printerStateList.Add(2097152, 1558); //PSR_OUT_OF_MEMORY,
                    s_printerStateList.Add(4194304, 1559); //PSR_DOOR_OPEN,
                }

                // Only an exact single-bit status matches. For example, 128 gives 1544, while the
                // combined bits 8 and 128 (136), or 0, fall back to 1536.
                if (s_printerStateList.ContainsKey(printerStateNum))
                {
                    printerStateId = s_printerStateList[printerStateNum];
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(STRING_CLASSNAME + "." +
                                                      MethodBase.GetCurrentMethod().Name,
                                                      "Return = {0}", printerStateId);
            }

            return printerStateId;
        }

        #endregion

        /// <summary>
        /// デバイスケーパビリティをクリアする。
        /// </summary>
        private void clearDeviceCapabilities()
        {
            var methodName = STRING_CLASSNAME + "." + CIwLogger.GetMethodName("clearDeviceCapabilities");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName);
                // Does nothing when the capabilities are already null.
                if (_deviceCapabilities != null)
                {
                    var refDeviceName = Name;
                    // Borrowed capabilities are released by printer name; private ones are deleted
                    // by object.
                    if (m_isReferenceDeviceCapabilities)
                    {
                        // デバイスケーパビリティを参照しているため、解放する
                        CDtDeviceManager.ReleaseDeviceCapabilities(refDeviceName,
                                                                   _deviceCapabilities.IsDeletionCache);
                    }
                    else
                    {
                        // デバイスケーパビリティを参照していないため、削除する
                        CDtDeviceManager.DeleteDeviceCapabilities(_deviceCapabilities);
                    }

                    // Both fields are reset, so a later Dispose or selection does not hand back
                    // the same capabilities again.
                    _deviceCapabilities = null;
                    m_isReferenceDeviceCapabilities = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// デバイスケーパビリティをセットする。
        /// </summary>
        /// <param name="i_isReferenceDeviceCapabilities">
        /// 参照するケーパビリティからデータをクローンして、クローンしたデータを利用するならば、<c>false</c>。
        /// それ以外は<c>true</c>。
        /// </param>
        private void setDeviceCapabilities(bool i_isReferenceDeviceCapabilities)
        {
            var methodName = STRING_CLASSNAME + "." + CIwLogger.GetMethodName("setDeviceCapabilities");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_isReferenceDeviceCapabilities);

                // Clears the previous capabilities first, so each call hands back at most one
                // prior object before acquiring another.
                clearDeviceCapabilities();
                m_isReferenceDeviceCapabilities = i_isReferenceDeviceCapabilities;

                if (m_isReferenceDeviceCapabilities)
                {
                    // Borrowed from the manager's shared store by name and driver, and must later
                    // be released.
                    _deviceCapabilities = CDtDeviceManager.GetDeviceCapabilities(Name, DriverName);
                }
                else
                {
                    // Created privately, and must later be deleted; for a real printer, DriverName
                    // must already be set by cachePrinterInfo.
                    _deviceCapabilities = CDtDeviceManager.CreateDeviceCapabilities(Name, DriverName, null);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName);
            }
        }

        #endregion

        #region メンバ関数 (プロテクテッド)

        /// <summary>
        /// Disposeメソッド
        /// </summary>
        /// <param name="i_disposing">
        /// true：マネージドオブジェクトとアンマネージドオブジェクト両方を解放する
        /// false：デストラクタから呼ばれる場合、マネージドオブジェクトは解放しない（解放できない）
        /// </param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." +
                                                        MethodBase.GetCurrentMethod().Name);
                // m_disposed turns repeated calls into no-ops.
                if (!m_disposed)
                {
                    // Borrowed capabilities are released on both paths, including the finalizer.
                    if(m_isReferenceDeviceCapabilities)
                    {
                        CDtDeviceManager.ReleaseDeviceCapabilities(Name, _deviceCapabilities.IsDeletionCache);
                        _deviceCapabilities = null;
                    }

                    // Private capabilities, the wrapper and the DEVMODE are disposed only on an
                    // explicit Dispose, and only when SelectPrinter adopted a caller DEVMODE;
                    // otherwise they are left alone.
                    if (i_disposing && m_disposeCcdSdkWrapperAndDevmode)
                    {
                        // On the borrowed path _deviceCapabilities is already null here, so this
                        // call deletes only private capabilities.
                        clearDeviceCapabilities();

                        if (m_ccdSdkWrapper != null)
                        {
                            m_ccdSdkWrapper.Dispose();
                            m_ccdSdkWrapper = null;
                        }

                        if (_devmode != null && !_devmode.IsInvalid)
                        {
                            _devmode.Dispose();
                            _devmode = null;
                        }
                    }

                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." +
                                                      MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region プロパティ (パブリック)

        /// <summary>
        /// DevModeManagerを取得する。
        /// </summary>
        public CDtDevModeManager DevModeManager
        {
            get { return _devModeManager; }
        }

        /// <summary>
        /// DeviceCapabilitiesを取得する。
        /// </summary>
        public CDtDeviceCapabilities DeviceCapabilities
        {
            get { return _deviceCapabilities; }
        }

        /// <summary>
        /// 使用プリンタ名を取得する。
        /// </summary>
        public String Name
        {
            // Reads straight from PrinterSettings, so it is empty until a printer is selected.
            get { return m_printerSettings.PrinterName; }
        }

        /// <summary>
        /// ドライバ名を取得する。
        /// </summary>
        public string DriverName
        {
            // Null until cachePrinterInfo succeeds during SelectPrinter.
            get { return _driverName; }
        }

        /// <summary>
        /// ポート名を取得する。
        /// </summary>
        public String PortName
        {
            get { return _portName; }
        }

        /// <summary>
        /// DEVMODE構造体情報を取得する。
        /// </summary>
        public CDtDevModeHandle DevMode
        {
            // Can be null after terminatePrinter if the capabilities supply no DEVMODE to copy.
            get { return _devmode; }
        }

        /// <summary>
        /// 出力方法の設定値を取得する。
        /// 初期値：0xFFFFFFFF（未取得）
        /// </summary>
        public uint OutPutDestinationSetting
        {
            get { return _outPutDestinationSetting; }
        }

        /// <summary>
        /// プリンタキャッシュ利用時（<c>true</c>）は、キャッシュを利用する。
        /// </summary>
        public bool IsUsePrinterCache { get; set; }

        #endregion

        #region フィールド

        /// <summary>
        /// 未取得状態
        /// </summary>
        private static uint NON_ACQUISITION_INFO = 0xFFFFFFFF;

        /// <summary>
        /// GlobalAllocのフラグ (GMEM_MOVEABLE)
        /// </summary>
        private const uint GMEM_MOVEABLE = 0x0002;

        /// <summary>
        /// GlobalAllocのフラグ (GMEM_ZEROINIT)
        /// </summary>
        private const uint GMEM_ZEROINIT = 0x0040;

        /// <summary>
        /// プリンタセットアップ
        /// </summary>
        private PrinterSettings m_printerSettings;

        /// <summary>
        /// True when _deviceCapabilities was borrowed from CDtDeviceManager and must be released;
        /// false when it was created and must be deleted.
        /// </summary>
        private bool m_isReferenceDeviceCapabilities = false;

        /// <summary>
        /// Output destination read from capabilities; it holds NON_ACQUISITION_INFO until
        /// applyUserSettings fetches it.
        /// </summary>
        private uint _outPutDestinationSetting;

        /// <summary>
        /// Store-destination details read from the initial DEVMODE when the output destination is
        /// 3, then written into the working DEVMODE.
        /// </summary>
        private CIwCCDSt_STOREDESTINATION m_storeDestinationSetting;

        /// <summary>
        /// DeviceAccessのラッパークラス
        /// </summary>
        private CDtCcdSdkWrapper m_ccdSdkWrapper;

        /// <summary>
        ///Disposeが実行されたかどうか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Created at the end of a non-empty SelectPrinter from the wrapper and the available-item
        /// list.
        /// </summary>
        private CDtDevModeManager _devModeManager;

        /// <summary>
        /// Capabilities of the selected printer; set by setDeviceCapabilities and emptied by
        /// clearDeviceCapabilities.
        /// </summary>
        private CDtDeviceCapabilities _deviceCapabilities;

        /// <summary>
        /// printerセットアップで作られるdevice(プリンタ名)から取得したドライバ名
        /// </summary>
        private string _driverName;

        /// <summary>
        /// printerセットアップで作られるdevice(プリンタ名)から取得したポート名
        /// </summary>
        private string _portName;

        /// <summary>
        /// Working DEVMODE that dialogs, resets, account checks and file reads and writes all act
        /// on.
        /// </summary>
        private CDtDevModeHandle _devmode;

        /// <summary>
        /// True only after SelectPrinter adopted a caller-supplied DEVMODE; it gates disposal of
        /// the wrapper and DEVMODE in Dispose.
        /// </summary>
        private bool m_disposeCcdSdkWrapperAndDevmode;

        /// <summary>
        /// クラス名
        /// </summary>
        private const string STRING_CLASSNAME = "CDtDeviceCore";

        /// <summary>
        /// プリンタステートとリソースIDの対応表
        /// </summary>
        private static SortedList<int, int> s_printerStateList;

        #endregion
    }
}
