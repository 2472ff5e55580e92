/*
 * Sorts printer names into SDK-capable, non-SDK and fax groups, reads printer details and driver
 * versions, maps printer status flags to IDs, and extracts names from drag-and-drop shell data.
 * GetPrinterDevices and GetFaxDevices handle each device the same way. GetDriverName resolves the
 * driver through a PrintServer, CIwDevModeManager creates a DEVMODE, and CIwCCDAPI is initialised
 * on it and queried item by item. disposeCCDSDK then ends the API session before freeing the
 * DEVMODE. GetFaxDevices can also require a minimum driver version through isDriverForFaxLibrary,
 * which reads DmDriverVersion via GetDriverVersion. The drop parsers copy the stream into
 * unmanaged memory, read offsets from it and wrap any SystemException in CDtOutputBarException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Drawing.Imaging;
using System.Text;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Collections;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Drawing.Printing;

using System.Windows.Media;
using Microsoft.Win32;
using System.Printing;
using System.Globalization;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 印刷可能なデバイスを操作するクラスです。
    /// </summary>
    public static class CDtPrinterUtility
    {
        /// <summary>
        /// Canonデバイスのドライバ名の判定に使用する会社名。
        /// </summary>
        private const string COMPANY_NAME = "Selnevel";

        /// <summary>
        /// Interface ID passed to SHCreateItemFromIDList in GetDropDeviceNames, so that the call
        /// hands back an IShellItem whose display name is then read.
        /// </summary>
        internal const string SHELLITEM_GUID = "43826d1e-e718-42ee-bc55-a1e261c37bfe";

        /// <summary>
        /// 印刷可能デバイス一覧からCCDSDK対応のデバイスを取得します。
        /// </summary>
        /// <param name="deviceNames">印刷可能デバイスの一覧(null不可)</param>
        /// <param name="includeNonCcd">CCDSDK非対応デバイスを含むかどうか</param>
        /// <param name="includeFax">FAXモデルを含むかどうか</param>
        /// <returns>CCDSDK対応デバイスを格納した、要素数が0以上のリスト</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static IList<string> GetPrinterDevices(
            IList<string> deviceNames,
            bool includeNonCcd,
            bool includeFax)
        {
            // fc names this method in every log line. Both lists are created before the try so the
            // finally can log their counts, even when the method returns null early.
            string fc = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            List<string> ccdDevices = new List<string>();
            List<string> nonCcdDevices = new List<string>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(fc,
                    "DeviceCount={0}", deviceNames != null ? deviceNames.Count : 0);

                // A null list returns null rather than an empty list, so callers must check for
                // it; the finally still logs two zero counts.
                if (deviceNames == null)
                {
                    // logic error
                    return null;
                }

                // The installed queue names are read once and used only to decide whether a
                // non-matching device is reported as non-SDK. A Win32Exception here makes the
                // whole call return null.
                PrinterSettings.StringCollection installedDevices = null;
                try
                {
                    installedDevices = PrinterSettings.InstalledPrinters;
                }
                catch (Win32Exception utex)
                {
                    CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", utex.Message, utex.ErrorCode);
                    return null;
                }

                foreach (string deviceName in deviceNames)
                {
                    // A driver name that lacks COMPANY_NAME (compared ignoring case) sends the
                    // device down the non-SDK path. GetDriverName returns an empty string on
                    // failure, so a device whose driver cannot be resolved also lands here.
                    if (GetDriverName(deviceName).IndexOf(COMPANY_NAME, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        foreach (string defName in installedDevices)
                        {
                            // Equals is ordinal and case-sensitive, so a device is kept as non-SDK
                            // only if its name exactly matches an installed queue; otherwise it
                            // appears in neither list.
                            if (defName.Equals(deviceName))
                            {
                                nonCcdDevices.Add(deviceName);
                                break;
                            }
                        }
                        continue;
                    }

                    // One manager per device. The outer finally disposes it even when a continue
                    // skips the rest of the iteration.
                    Selnevel.iW.Wrapper.FAXSDK.Managed.CIwDevModeManager devModeMgr = new Selnevel.iW.Wrapper.FAXSDK.Managed.CIwDevModeManager();
                    IntPtr devModeHandle = IntPtr.Zero;

                    try
                    {
                        try
                        {
                            CDtDefines.Logger.LogComment(15, "CIwDevModeManager:CreateDevMode {0} at {1}", deviceName, fc);
                            devModeHandle = devModeMgr.CreateDevMode(deviceName);
                        }
                        catch (Exception cdmex)
                        {
                            CDtDefines.Logger.LogWarning("CreateDevMode failed. Device={0} Message={1} at {2}", deviceName, cdmex.Message, fc);

                            // If CreateDevMode threw before a handle was assigned, the device is
                            // skipped and appears in neither list. Otherwise the exception becomes
                            // CDtOutputBarException with return code 105, which ends the whole
                            // enumeration.
                            if (devModeHandle == IntPtr.Zero)
                            {
                                // DevModeの取得に失敗しても、継続可能
                                continue;
                            }
                            else
                            {
                                string moduleId = CDtOutputBarException.GetModuleId(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                                string code = CDtOutputBarException.GetReturnCode("105");
                                throw new CDtOutputBarException(cdmex.Message, cdmex, moduleId, code);
                            }
                        }

                        // Declared outside the try so the finally can hand it to disposeCCDSDK
                        // even if construction threw and it is still null.
                        CIwCCDAPI ccdaApi = null;
                        try
                        {
                            ccdaApi = new CIwCCDAPI();

                            CDtDefines.Logger.LogComment(15, "CIwCCDAPI:SelnevelDeviceModeInit {0} at {1}", deviceName, fc);
                            // Initialisation on the device name and its DEVMODE handle comes
                            // first; every item query below passes that same handle.
                            ccdaApi.SelnevelDeviceModeInit(deviceName, devModeHandle);

                            // The fax filter runs only when includeFax is false. A product type of
                            // at least 131102 triggers a classification query, and classification
                            // 1 drops the device from both lists. Example: type 131102 with
                            // classification 1 is skipped, while type 131101 is kept without its
                            // classification ever being read.
                            if (!includeFax)
                            {
                                CDtDefines.Logger.LogComment(15, "CIwCCDAPI:SelnevelDeviceModeExGetItem {0} at {1}", IwItemID.IW_ITEM_ID_PRODUCT_TYPE, fc);
                                uint productType = 0;
                                ccdaApi.SelnevelDeviceModeExGetItem(IwItemID.IW_ITEM_ID_PRODUCT_TYPE, devModeHandle, ref productType);
                                if (productType >= (uint)131102)
                                {
                                    // ProductTypeが対象以降の場合、Fax機かどうか判定
                                    CDtDefines.Logger.LogComment(15, "CIwCCDAPI:SelnevelDeviceModeExGetItem {0} at {1}", IwItemID.IW_ITEM_ID_PRODUCTCLASSIFICATION, fc);
                                    uint productClassification = 0;
                                    ccdaApi.SelnevelDeviceModeExGetItem(IwItemID.IW_ITEM_ID_PRODUCTCLASSIFICATION, devModeHandle, ref productClassification);
                                    if (productClassification == (uint)1)
                                    {
                                        // ProductClassificationがFax機
                                        continue;
                                    }
                                }
                            }

                            CDtDefines.Logger.LogComment(15, "CIwCCDAPI:SelnevelDeviceModeExGetItem {0} at {1}", IwItemID.IW_ITEM_ID_INK_JET_PROFILE_AVAILABLE_ATTRIBUTE, fc);
                            // Starting at uint.MaxValue means that, if the query writes nothing,
                            // the value stays at or above 256 and the device counts as non-SDK.
                            // Example: 255 moves on to the next step, while 256 or more goes to
                            // nonCcdDevices.
                            uint inkProfile = uint.MaxValue;
                            ccdaApi.SelnevelDeviceModeExGetItem(IwItemID.IW_ITEM_ID_INK_JET_PROFILE_AVAILABLE_ATTRIBUTE, devModeHandle, ref inkProfile);
                            // 返却値が256以上の場合はCCDSDK非対応デバイスとして扱う
                            if (256 <= inkProfile)
                            {
                                nonCcdDevices.Add(deviceName);
                                continue;
                            }

                            CDtDefines.Logger.LogComment(15, "CIwCCDAPI:SelnevelDeviceModeExGetItem {0} at {1}", IwItemID.IW_ITEM_ID_DEVICE_TYPE, fc);
                            uint deviceType = 0;
                            ccdaApi.SelnevelDeviceModeExGetItem(IwItemID.IW_ITEM_ID_DEVICE_TYPE, devModeHandle, ref deviceType);

                            // Reaching this line means every query succeeded and the ink value was
                            // below 256, so the device is counted as SDK-capable.
                            ccdDevices.Add(deviceName);
                        }
                        catch (CIwAPIException sdkex)
                        {
                            // A CIwAPIException from initialisation or from any query reclassifies
                            // the device as non-SDK instead of failing the call; other exception
                            // types propagate to the caller.
                            CDtDefines.Logger.LogWarning("CCDSDK error. Device={0} Message={1} Code={2} at {3}", deviceName, sdkex.Message, sdkex.ErrorCode.ToString(), fc);
                            nonCcdDevices.Add(deviceName);
                        }
                        finally
                        {
                            // Runs on normal completion, on continue and on exceptions alike, so
                            // session termination and DEVMODE release happen for each device that
                            // reached this try.
                            disposeCCDSDK(ccdaApi, devModeMgr);

                            if (ccdaApi != null)
                            {
                                ccdaApi.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (devModeMgr != null)
                        {
                            devModeMgr.Dispose();
                        }
                    }
                }

                // With includeNonCcd the two groups are merged and sorted with the default string
                // comparer, so SDK and non-SDK names interleave. Without it only SDK devices are
                // returned, in input order.
                if (includeNonCcd)
                {
                    List<string> allDevices = new List<string>();
                    allDevices.AddRange(ccdDevices);
                    allDevices.AddRange(nonCcdDevices);
                    allDevices.Sort();
                    return allDevices;
                }
                else
                {
                    return ccdDevices;
                }
            }
            finally
            {
                // Counts are logged on every exit path, including the early null returns where
                // both lists are still empty.
                CDtDefines.Logger.LogFunctionEnd(fc, "CCDPrinterCount={0} NonCCDPrinterCount={1}", ccdDevices.Count, nonCcdDevices.Count);
            }
        }

        /// <summary>
        /// 指定デバイスからFAX対応デバイスを取得します。
        /// </summary>
        /// <param name="i_deviceNames">FAX対応に絞込みを行う対象のデバイス一覧</param>
        /// <returns>指定デバイスから取得したFAX対応デバイス</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static IList<string> GetFaxDevices(IList<string> i_deviceNames)
        {
            // Passing null for the driver table turns off the driver and version check, so only
            // the driver-name and SDK checks apply.
            return GetFaxDevices(i_deviceNames, null);
        }

        /// <summary>
        /// 指定デバイスからFAX対応デバイスを取得します。
        /// </summary>
        /// <param name="i_deviceNames">FAX対応に絞込みを行う対象のデバイス一覧</param>
        /// <param name="i_targetDrivers">対象ドライバの一覧(Key:ドライバ名,Value:バージョン)</param>
        /// <returns>指定デバイスから取得したFAX対応デバイス</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static IList<string> GetFaxDevices(IList<string> i_deviceNames, IDictionary<string, string> i_targetDrivers)
        {
            // Uses the same per-device steps as GetPrinterDevices, but has no second list: a
            // device that fails any check or raises an SDK error is simply left out.
            string fc = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            List<string> ccdDevices = new List<string>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(fc,
                    "DeviceCount={0}", i_deviceNames != null ? i_deviceNames.Count : 0);

                // A null list returns null, not an empty list.
                if (i_deviceNames == null)
                {
                    // logic error
                    return null;
                }

                foreach (string deviceName in i_deviceNames)
                {
                    string driverName = GetDriverName(deviceName);
                    // Devices whose driver name lacks COMPANY_NAME are skipped outright, including
                    // those whose driver lookup failed and came back empty.
                    if (driverName.IndexOf(COMPANY_NAME, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        continue;
                    }

                    // When a driver table is given, its key is matched to the driver name ignoring
                    // case, and its value is the minimum version string checked by
                    // isDriverForFaxLibrary. A driver missing from the table, or one whose
                    // installed version is lower, is skipped before any DEVMODE is created.
                    if (i_targetDrivers != null)
                    {
                        // 対象ドライバに含まれ、CCDSDKが対応しているかチェック
                        string targetKey = i_targetDrivers.Keys.FirstOrDefault(x => x.Equals(driverName, StringComparison.OrdinalIgnoreCase));
                        if (targetKey == null
                            || isDriverForFaxLibrary(deviceName, i_targetDrivers[targetKey]) == false)
                        {
                            continue;
                        }
                    }


                    Selnevel.iW.Wrapper.FAXSDK.Managed.CIwDevModeManager devModeMgr = new Selnevel.iW.Wrapper.FAXSDK.Managed.CIwDevModeManager();
                    IntPtr devModeHandle = IntPtr.Zero;

                    try
                    {
                        try
                        {
                            CDtDefines.Logger.LogComment(15, "CIwDevModeManager:CreateDevMode {0} at {1}", deviceName, fc);
                            devModeHandle = devModeMgr.CreateDevMode(deviceName);
                        }
                        catch (Exception cdmex)
                        {
                            CDtDefines.Logger.LogWarning("CreateDevMode failed. Device={0} Message={1} at {2}", deviceName, cdmex.Message, fc);

                            // A failed CreateDevMode with no handle skips the device; otherwise
                            // the exception becomes CDtOutputBarException with return code 106.
                            if (devModeHandle == IntPtr.Zero)
                            {
                                // DevModeの取得に失敗しても、継続可能
                                continue;
                            }
                            else
                            {
                                string moduleId = CDtOutputBarException.GetModuleId(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                                string code = CDtOutputBarException.GetReturnCode("106");
                                throw new CDtOutputBarException(cdmex.Message, cdmex, moduleId, code);
                            }
                        }

                        CIwCCDAPI ccdaApi = null;
                        try
                        {
                            ccdaApi = new CIwCCDAPI();

                            CDtDefines.Logger.LogComment(15, "CIwCCDAPI:SelnevelDeviceModeInit {0} at {1}", deviceName, fc);
                            ccdaApi.SelnevelDeviceModeInit(deviceName, devModeHandle);

                            CDtDefines.Logger.LogComment(15, "CIwCCDAPI:SelnevelDeviceModeExGetItem {0} at {1}", IwItemID.IW_ITEM_ID_PRODUCT_TYPE, fc);
                            uint deviceType = 0;
                            ccdaApi.SelnevelDeviceModeExGetItem(IwItemID.IW_ITEM_ID_PRODUCT_TYPE, devModeHandle, ref deviceType);
                            // Product types below 131102 are rejected without reading a
                            // classification; at or above that value, only classification 1 is
                            // kept. Example: type 131102 with classification 1 is returned, and
                            // classification 0 is not.
                            if (deviceType < (uint)131102)
                            {
                                continue;
                            }

                            CDtDefines.Logger.LogComment(15, "CIwCCDAPI:SelnevelDeviceModeExGetItem {0} at {1}", IwItemID.IW_ITEM_ID_PRODUCTCLASSIFICATION, fc);
                            uint productClassification = 0;
                            ccdaApi.SelnevelDeviceModeExGetItem(IwItemID.IW_ITEM_ID_PRODUCTCLASSIFICATION, devModeHandle, ref productClassification);
                            if (productClassification != (uint)1)
                            {
                                // ProductClassificationがFax機でなかったら無視
                                continue;
                            }

                            ccdDevices.Add(deviceName);
                        }
                        catch (CIwAPIException sdkex)
                        {
                            CDtDefines.Logger.LogWarning("CCDSDK error. Device={0} Message={1} Code={2} at {3}", deviceName, sdkex.Message, sdkex.ErrorCode.ToString(), fc);
                            // An SDK error drops the device. The continue still runs both finally
                            // blocks, so the API and the DEVMODE are released.
                            continue;
                        }
                        finally
                        {
                            disposeCCDSDK(ccdaApi, devModeMgr);

                            if (ccdaApi != null)
                            {
                                ccdaApi.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (devModeMgr != null)
                        {
                            devModeMgr.Dispose();
                        }
                    }
                }

                // The result keeps the input order and may be empty.
                return ccdDevices;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(fc, "CCDFaxCount={0}", ccdDevices.Count);
            }
        }

        /// <summary>
        /// Releases in fixed order: SelnevelDeviceModeTerm before disposing the API, then
        /// FreeDevMode before disposing the manager. Errors are logged so that one failed step does
        /// not stop the other.
        /// </summary>
        private static void disposeCCDSDK(CIwCCDAPI ccdAPI, Selnevel.iW.Wrapper.FAXSDK.Managed.CIwDevModeManager devModeManager)
        {
            // Null arguments are accepted: a null API skips termination and a null manager skips
            // freeing, so callers can pass whatever was created before a failure.
            string fc = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(fc, null, null);

                if (ccdAPI != null)
                {
                    try
                    {
                        CDtDefines.Logger.LogComment(15, "CIwCCDAPI:SelnevelDeviceModeTerm at {0}", fc);
                        // Termination comes before Dispose. If termination throws CIwAPIException,
                        // the Dispose here is skipped, and the callers in this class dispose the
                        // API again in their own finally.
                        ccdAPI.SelnevelDeviceModeTerm();

                        CDtDefines.Logger.LogComment(15, "CIwCCDAPI:Dispose at {0}", fc);
                        ccdAPI.Dispose();
                    }
                    catch (CIwAPIException sdkex)
                    {
                        CDtDefines.Logger.LogWarning("CCDSDK error. Message={0} Code={1} at {2}", sdkex.Message, sdkex.ErrorCode.ToString(), fc);
                    }
                }

                if (devModeManager != null)
                {
                    try
                    {
                        CDtDefines.Logger.LogComment(15, "CIwDevModeManager:FreeDevMode at {0}", fc);
                        // Any exception from FreeDevMode or Dispose is logged and not rethrown
                        // from this block.
                        devModeManager.FreeDevMode();

                        CDtDefines.Logger.LogComment(15, "CIwDevModeManager:Dispose at {0}", fc);
                        devModeManager.Dispose();
                    }
                    catch (Exception cdmex)
                    {
                        CDtDefines.Logger.LogWarning("FreeDevMode failed. Message={0} at {1}", cdmex.Message, fc);

                        if (devModeManager == null)
                        {
                            string moduleId = CDtOutputBarException.GetModuleId(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                            string code = CDtOutputBarException.GetReturnCode("107");
                            throw new CDtOutputBarException(cdmex.Message, cdmex, moduleId, code);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(fc, null, null);
            }
        }

        #region FR10181C-043-outputbar-optimizing-Source
        /// <summary>
        /// ドライバ対象外になるデバイスを返す。
        /// </summary>
        /// <param name="deviceNames">デバイス名一覧</param>
        /// <returns>ドライバ対象外のデバイス一覧</returns>
        [SecurityCritical]
        public static IList<string> GetValidDriverDevices(IList<string> deviceNames)
        {
            // Returns the devices whose driver is not in the DesktopWriterDrivers string list. The
            // method name is rebuilt by reflection for both the start and the end log entries.
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                     "DeviceCount={0}", (deviceNames != null) ? deviceNames.Count : 0);

                // A null argument is passed to ValidateArgument, and its result replaces
                // deviceNames before the list is enumerated.
                if (deviceNames == null)
                {
                    // 引数チェック
                    deviceNames = CDtBrowserUtility.ValidateArgument<IList<string>>(deviceNames, "deviceNames");
                }

                string[] si4Drivers = null;
                si4Drivers = CDtOutputBarData.GetInstance().GetStringsData(DtOutputBarStringsData.DesktopWriterDrivers);

                List<string> result = new List<string>();

                //　取得できない場合は全デバイスを返却する
                if (si4Drivers == null || si4Drivers.Length == 0)
                {
                    result.AddRange(deviceNames);
                }
                else
                {
                    // List.Contains is ordinal and case-sensitive, so a driver name that differs
                    // from a listed one only in case is still returned. A device whose driver
                    // lookup failed has an empty driver name and is returned unless an empty
                    // string is in the list.
                    List<string> drivers = new List<string>(si4Drivers);
                    foreach (string deviceName in deviceNames)
                    {
                        string driverName = "";

                        driverName = GetDriverName(deviceName);

                        if (!drivers.Contains(driverName))
                        {
                            result.Add(deviceName);
                        }
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion FR10181C-043-outputbar-optimizing-Source

        /// <summary>
        /// プリンタ名からドライバ名を取得します。
        /// </summary>
        /// <param name="deviceName">プリンタ名</param>
        /// <returns>ドライバ名</returns>
        private static string GetDriverName(string deviceName)
        {
            PrintServer printServer = null;
            try
            {
                // Only a backslash after the first character counts as a server separator.
                // Example: for \\srv\queue the last backslash is at index 5, so the server path is
                // \\srv; a plain local name uses the local print server.
                int indexBackSlash = deviceName.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase);
                if (indexBackSlash > 0)
                {
                    // The PrintServer created here is disposed in the finally whether the lookup
                    // succeeds or fails.
                    printServer = new PrintServer(deviceName.Substring(0, indexBackSlash));
                }
                else
                {
                    printServer = new PrintServer();
                }

                // GetPrintQueue receives the full name as given, and the name of the queue's
                // driver is returned.
                return printServer.GetPrintQueue(deviceName).QueueDriver.Name;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogWarning("Exception:Message={0} DeviceName={1} at {2}",
                                                         ex.Message, deviceName, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Any failure, such as a missing queue or an unreachable server, is logged and
                // reported as an empty string, which GetPrinterDevices and GetFaxDevices treat as
                // not matching COMPANY_NAME.
                return "";
            }
            finally
            {
                if (printServer != null)
                {
                    printServer.Dispose();
                }
            }
        }

        /// <summary>
        /// WinAPIでプリンタの情報を取得する。
        /// </summary>
        /// <param name="deviceName">プリンタ名</param>
        /// <returns>プリンタの情報(ドライバ名、場所、コメント、状態)</returns>
        [SecurityCritical]
        public static IList<string> GetPrinterInformation(string deviceName)
        {
            // On success the list holds driver name, location, comment and a status string, in
            // that order. Early native failures return it empty, and hPrinter and the buffer are
            // released in the finally on every exit path.
            IntPtr hPrinter = System.IntPtr.Zero;
            IntPtr enmDevModeBuffer = System.IntPtr.Zero;
            List<string> values = new List<string>();
            string retStatus = null;
            try
            {
                // 詳細情報の取得
                if (!NativeMethods.OpenPrinter(deviceName, out hPrinter, System.IntPtr.Zero) || hPrinter == System.IntPtr.Zero)
                {
                    int errorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    CDtDefines.Logger.LogWarning("Win32 OpenPrinter failed. Device={0} Code={1} at {2}",
                                       deviceName, errorCode, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return values;
                }

                uint objsRequired = 0;
                // The first call passes no buffer and is used only to learn the required size in
                // objsRequired. Its return value is ignored, and a size of zero counts as failure.
                NativeMethods.GetPrinter(hPrinter, NativeMethods.LEVEL_2, System.IntPtr.Zero, 0, out objsRequired);
                if (objsRequired == 0)
                {
                    int errorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    CDtDefines.Logger.LogWarning("Win32 GetPrinter(1) failed. Device={0} Code={1} at {2}",
                                       deviceName, errorCode, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return values;
                }

                // The buffer is allocated at twice the reported size. Checked arithmetic and
                // Convert.ToInt32 throw OverflowException for huge sizes, and the SystemException
                // handler catches it. Example: 600 reported bytes allocate 1200.
                uint cbNeeded = checked(objsRequired * 2);
                enmDevModeBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(Convert.ToInt32(cbNeeded));
                // The second call fills the buffer at level 2; a false return and a zero size both
                // count as failure.
                if (!NativeMethods.GetPrinter(hPrinter, NativeMethods.LEVEL_2, enmDevModeBuffer, cbNeeded, out objsRequired) || objsRequired == 0)
                {
                    int errorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    CDtDefines.Logger.LogWarning("Win32 GetPrinter(2) failed. Device={0} Code={1} at {2}",
                                    deviceName, errorCode, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    return values;
                }

                // ドライバの情報を取得
                DT_PRINTER_INFO_2 structPrinter = (DT_PRINTER_INFO_2)System.Runtime.InteropServices.Marshal.PtrToStructure(enmDevModeBuffer, typeof(DT_PRINTER_INFO_2));
                values.Add(structPrinter.pDriverName);

                values.Add(structPrinter.pLocation);
                values.Add(structPrinter.pComment);

                // The native status number is formatted with the current culture and kept as the
                // fallback status for every later branch, including the exception handler.
                retStatus = structPrinter.status.ToString(Thread.CurrentThread.CurrentCulture);
                // .Net FWのみ取得されるキュー状態を取得する為にLocalPrintServerで取得する
                using (PrintServer server = new PrintServer())
                {
                    // The local server is checked first. An offline queue reports
                    // PrinterState.PRINTER_STATUS_OFFLINE as a string instead of the native
                    // number; otherwise the native status is used.
                    foreach (PrintQueue pq in server.GetPrintQueues())
                    {
                        // Queues are matched by full queue name, so only the requested printer
                        // decides the status.
                        if (string.Equals(deviceName, pq.FullName, StringComparison.OrdinalIgnoreCase))
                        {
                            if (pq.IsOffline)
                            {
                                // キューがオフラインの場合
                                values.Add(PrinterState.PRINTER_STATUS_OFFLINE.ToString());
                                break;
                            }
                            else
                            {
                                values.Add(retStatus);
                                break;
                            }
                        }
                    }
                }

                // A count of 3 means the local server had no queue with this name. Only then,
                // and only when a server name is present, are the remote queues searched.
                if (values.Count == 3 && !string.IsNullOrEmpty(structPrinter.pServerName))
                {
                    // 印刷キューの取得対象がリモートの場合
                    using (PrintServer remoteServer = new PrintServer(structPrinter.pServerName))
                    {
                        // The remote search follows the same matching and offline rule as the
                        // local one, against the server named in the printer information.
                        foreach (PrintQueue pq in remoteServer.GetPrintQueues())
                        {
                            if (string.Equals(deviceName, pq.FullName, StringComparison.OrdinalIgnoreCase))
                            {
                                if (pq.IsOffline)
                                {
                                    // キューがオフラインの場合
                                    values.Add(PrinterState.PRINTER_STATUS_OFFLINE.ToString());
                                    break;
                                }
                                else
                                {
                                    values.Add(retStatus);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Appending the native status here fills the fourth slot, so callers can rely on
                // the position of each entry after a successful call.
                if (values.Count == 3)
                {
                    // ローカル・リモートのいずれからも取得できなかった場合
                    values.Add(retStatus);
                }

                // Callers read the list by position: index 0 driver, 1 location, 2 comment, 3
                // status.
                return values;
            }
            catch (SystemException SSex)
            {
                CDtDefines.Logger.LogWarning("GetPrinterInfomation failed. Device={0} Message={1} at {2}",
                                               deviceName, SSex.Message,
                                               System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // .NetのPrintServerにアクセスが失敗した場合
                // 詳細情報を取得できた場合
                // 状態情報を取れなくても返却する。
                if (retStatus != null)
                {
                    // Failures that happen before the status was formatted leave retStatus null,
                    // so only the entries collected so far are returned, possibly none.
                    values.Add(retStatus);
                }

                return values;
            }
            finally
            {
                // メモリの開放
                if (hPrinter != System.IntPtr.Zero && NativeMethods.ClosePrinter(hPrinter) == false)
                {
                    int errorCode = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    CDtDefines.Logger.LogWarning("Win32 ClosePrinter failed. Device={0} Code={1} at {2}",
                                    deviceName, errorCode, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }

                if (enmDevModeBuffer != System.IntPtr.Zero)
                {
                    // メモリの開放
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(enmDevModeBuffer);
                }
            }
        }

        #region FR10181C-044-outputbar-speed-up
        /// <summary>
        /// プリンタ状態IDを取得します。
        /// </summary>
        /// <param name="printerStateNum">プリンタ状態番号</param>
        /// <returns>プリンタ状態ID</returns>
        public static int getPrinterStateId(int printerStateNum)
        {
            // プリンタ状態番号
            int[] printerState = { 1, 2, 4, 8, 16,
                                    32, 64, 128, 256, 512,
                                    1024, 2048, 4096, 8192, 16384,
                                    32768,65536,131072,262144,524288,
                                    1048576,2097152,4194304,8388608,16777216,
                                    33554432,67108864};
            // The two arrays are paired by index, and the loop runs over the 23 IDs only, so only
            // the first 23 state values (1 through 4194304) can match; larger ones such as 8388608
            // return 1536. Matching is exact, so a combined value such as 3 (1 and 2 together)
            // also returns 1536. Example: 4 sits at index 2 and returns 1539.
            int[] printerStateId = { 1537,1538,1539,1540,1541,
                                    1542,1543,1544,1545,1546,
                                    1547,1548,1549,1550,1551,
                                    1552,1553,1554,1555,1556,
                                    1557,1558,1559
            };

            for (int i = 0; i < printerStateId.Length; i++)
            {
                // 一致するプリンタ状態の場合
                if (printerState[i] == printerStateNum)
                {
                    return printerStateId[i];
                }
            }

            // 合致する状態が無い場合
            return 1536;
        }
        #endregion FR10181C-044-outputbar-speed-up 

        /// <summary>
        /// ドラッグ&ドロップで取得されたデータからドロップ先のプリンタ名を取得します。
        /// </summary>
        /// <param name="memory">ドロップ情報から取得したMemoryStream</param>
        /// <returns>ドロップされたデバイス名</returns>
        [SecurityCritical]
        public static string[] GetDropPrinterNames(MemoryStream memory)
        {
            // The stream is copied into unmanaged memory so its first four bytes can be read with
            // Marshal.ReadInt32; the finally frees that memory on every path.
            IntPtr handle = System.IntPtr.Zero;

            try
            {
                if (memory == null)
                {
                    // 不正引数の場合は、例外。
                    memory = CDtBrowserUtility.ValidateArgument<MemoryStream>(memory, "memory");
                }

                // ドロップデータを取得
                byte[] byteSpoolEntry = memory.ToArray();

                // ドロップ対象のメモリ領域を確保
                handle = System.Runtime.InteropServices.Marshal.AllocHGlobal(byteSpoolEntry.Length);

                // 取得したデータをドロップ対象のメモリへ配置
                System.Runtime.InteropServices.Marshal.Copy(byteSpoolEntry, 0, handle, byteSpoolEntry.Length);

                // Fewer than four bytes cannot hold the leading offset. The ArgumentException is
                // itself a SystemException, so it surfaces as CDtOutputBarException with code 108.
                if (byteSpoolEntry.Length < 4)
                {
                    throw new ArgumentException("Drop data is too short.", "memory");
                }

                // 先頭4バイトから名前の開始位置を取得
                uint itemLength = checked((uint)System.Runtime.InteropServices.Marshal.ReadInt32(handle));

                // The leading value is used as the byte offset where the UTF-16 name block begins.
                // A negative value fails the checked uint cast, and an offset past the end makes
                // GetString throw; both end in the code 108 wrapper. Example: with 40 bytes and
                // offset 20, bytes 20 to 39 become a 10-character string.
                string names = System.Text.Encoding.Unicode.GetString(byteSpoolEntry, checked((int)itemLength), byteSpoolEntry.Length - checked((int)itemLength));

                // Names are separated by NUL characters. NULs at both ends are trimmed first so
                // that trailing terminators add no empty entries, but an empty name between two
                // separators still appears.
                char cDelimiter = char.Parse("\0");

                // 区切り文字で分割して返却

                string[] namesArray = names.Trim(new char[] { cDelimiter }).Split(new char[] { cDelimiter });

                // The array may hold a single empty string when the name block contains only NULs.
                return namesArray;
            }
            catch (SystemException SSex)
            {
                // Every SystemException, including the argument checks above, is logged and
                // rethrown as CDtOutputBarException with return code 108, with the original kept
                // as the inner exception.
                CDtDefines.Logger.LogErrorException(SSex);
                string moduleId = CDtOutputBarException.GetModuleId(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                string code = CDtOutputBarException.GetReturnCode("108");
                throw new CDtOutputBarException(SSex.Message, SSex, moduleId, code);
            }
            finally
            {
                // 使用したメモリを開放
                System.Runtime.InteropServices.Marshal.FreeHGlobal(handle);
            }
        }

        #region FR10181C-CompileError-Fixind

        /// <summary>
        /// ドラッグ&ドロップを行ったデバイス名を取得します。
        /// </summary>
        /// <param name="memory">ドロップされたデバイス名の情報(Vista以降のみ可)</param>
        /// <returns>ドロップされたデバイスの名前</returns>
        [SecurityCritical]
        public static string[] GetDropDeviceNames(MemoryStream memory)
        {
            // The drop data is read as a shell ID list array: a four-byte item count, then count+1
            // four-byte offsets. The first offset points to the parent folder's ID list, and each
            // of the others points to one item's list relative to that parent.
            IntPtr handle = System.IntPtr.Zero;

            try
            {
                if (memory == null)
                {
                    // 不正引数の場合は、例外。
                    memory = CDtBrowserUtility.ValidateArgument<MemoryStream>(memory, "memory");
                }

                // A major version below 6 returns null without reading the stream, so callers must
                // handle null as well as an array.
                if (System.Environment.OSVersion.Version.Major < 6)
                {
                    // Vistaより前のOSは非対応
                    return null;
                }

                // ドロップデータを取得
                byte[] byteSpoolEntry = memory.ToArray();

                // ドロップ対象のメモリ領域を確保
                handle = System.Runtime.InteropServices.Marshal.AllocHGlobal(byteSpoolEntry.Length);

                // 取得したデータをドロップ対象のメモリへ配置
                System.Runtime.InteropServices.Marshal.Copy(byteSpoolEntry, 0, handle, byteSpoolEntry.Length);

                // Eight bytes is the minimum that holds the count plus the parent offset.
                if (byteSpoolEntry.Length < 8)
                {
                    throw new ArgumentException("Drop data is too short.", "memory");
                }

                // 先頭4バイトがアイテム数を表している
                uint itemLength = checked((uint)System.Runtime.InteropServices.Marshal.ReadInt32(handle));
                // The header needs 4 bytes for the count and 4 for each of the count+1 offsets;
                // long arithmetic keeps the sum from overflowing. Example: 2 items need 4 + 4*3 =
                // 16 bytes.
                if (4L + 4L * ((long)itemLength + 1L) > byteSpoolEntry.Length)
                {
                    throw new ArgumentException("Drop data item count is out of range.", "memory");
                }

                int iItemBase = 4;
                // 親フォルダのPIDLのオフセットを取得
                uint pidlOffset = checked((uint)System.Runtime.InteropServices.Marshal.ReadInt32(handle, iItemBase));
                // Offsets are relative to the start of the copied buffer, so the parent pointer is
                // the buffer address plus the offset.
                if (pidlOffset >= (uint)byteSpoolEntry.Length)
                {
                    throw new ArgumentException("Drop data offset is out of range.", "memory");
                }
                // PIDLの先頭アドレスを取得
                IntPtr pidl = (IntPtr)checked((long)handle + pidlOffset);

                List<string> listDroppedDevicesName = new List<string>();
                // iItemBase starts at the parent offset's position and moves four bytes before
                // each read, so the offset of item i is read at byte 8 + 4*i. Example: the first
                // item's offset sits at byte 8.
                for (int i = 0; i < (long)itemLength; i++)
                {
                    // 次のアイテムのオフセットを取得
                    iItemBase += 4;

                    // Unlike the header reads, this cast is unchecked, so a negative Int32 becomes
                    // a large uint and is then rejected by the range check below.
                    uint itemOffset = (uint)System.Runtime.InteropServices.Marshal.ReadInt32(handle, iItemBase);
                    if (itemOffset >= (uint)byteSpoolEntry.Length)
                    {
                        throw new ArgumentException("Drop data offset is out of range.", "memory");
                    }

                    IntPtr itemId = (IntPtr)checked((long)handle + itemOffset);

                    // IDListをCombineする
                    IntPtr currRootItemId = System.IntPtr.Zero;
                    try
                    {
                        // ILCombine joins the parent and item lists into a new absolute list,
                        // which the finally frees with ILFree even if creating the shell item
                        // fails.
                        currRootItemId = NativeMethods.ILCombine(pidl, itemId);

                        // IShellItemを生成して表示名を取得する
                        Guid iidIShllItem = new Guid(SHELLITEM_GUID);

                        IShellItem ppv = null;
                        // Success is judged only by ppv: when it is null the item is skipped and
                        // adds no name to the result.
                        NativeMethods.SHCreateItemFromIDList(currRootItemId, iidIShllItem, out ppv);

                        if (null != ppv)
                        {
                            IntPtr ptrDisplayName = System.IntPtr.Zero;
                            // GetDisplayName is called with 0 and its result code is only logged;
                            // the returned pointer is converted with PtrToStringAuto.
                            int ret = ppv.GetDisplayName(0, out ptrDisplayName);
                            CDtDefines.Logger.LogComment(15, "IShellItem.GetDisplayName result is ={0}", ret);
                            listDroppedDevicesName.Add(System.Runtime.InteropServices.Marshal.PtrToStringAuto(ptrDisplayName));
                        }
                    }
                    finally
                    {
                        NativeMethods.ILFree(currRootItemId);
                    }
                }

                // 返却
                return listDroppedDevicesName.ToArray();
            }
            catch (SystemException SSex)
            {
                // Any SystemException, including the range checks above, becomes
                // CDtOutputBarException with return code 110.
                CDtDefines.Logger.LogErrorException(SSex);
                string moduleId = CDtOutputBarException.GetModuleId(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                string code = CDtOutputBarException.GetReturnCode("110");
                throw new CDtOutputBarException(SSex.Message, SSex, moduleId, code);
            }
            finally
            {
                // 使用したメモリを開放
                System.Runtime.InteropServices.Marshal.FreeHGlobal(handle);
            }
        }

        #endregion FR10181C-CompileError-Fixind

        /// <summary>
        /// 対象プリンタ名のドライバがCCDSDK対応デバイスかどうかを判定します。
        /// </summary>
        /// <param name="i_printerName">対象プリンタ名</param>
        /// <param name="i_supportVerString">対象ドライバのバージョン（"201.13.11"等）</param>
        /// <returns>対象プリンタがCCDSDK対応デバイスかどうか</returns>
        private static bool isDriverForFaxLibrary(string i_printerName, string i_supportVerString)
        {
            // An empty argument, a parse failure or a version overflow leaves result false.
            // Exceptions are logged, not thrown, and the outcome is logged unless an argument was
            // empty.
            bool result = false;

            try
            {
                if (string.IsNullOrEmpty(i_printerName) || string.IsNullOrEmpty(i_supportVerString))
                {
                    return result;
                }

                // 登録されているドライバのバージョン取得
                ushort targetDriverVer = GetDriverVersion(i_printerName);

                // CCDSDK対応ドライバのバージョンに変換
                string[] verArray = i_supportVerString.Split('.');
                // The version is reduced to its first two parts, and any third part is ignored.
                // Each part is written as two hex digits and the pair is parsed back as one hex
                // number. Example: 201.13.11 gives C9 and 0D, so C90D, which is 51469, compared
                // with the installed DmDriverVersion.
                if (verArray != null && verArray.Length != 0)
                {
                    int intHeader = 0;
                    if (String.IsNullOrEmpty(verArray[0]) == false)
                    {
                        intHeader = Int32.Parse(verArray[0], CultureInfo.InvariantCulture);
                    }

                    int intFooter = 0;
                    if (verArray.Length > 1 && String.IsNullOrEmpty(verArray[1]) == false)
                    {
                        intFooter = Int32.Parse(verArray[1], CultureInfo.InvariantCulture);
                    }

                    // A part above 255 prints as three hex digits, so the combined number can
                    // exceed UInt16 and UInt16.Parse throws OverflowException, which the catch
                    // turns into false. Example: 256.0 gives 100 and 00, so 10000 hex, which is
                    // too large.
                    string strHeader = intHeader.ToString("X2", CultureInfo.InvariantCulture);
                    string strFooter = intFooter.ToString("X2", CultureInfo.InvariantCulture);
                    ushort wSupportVerNum = UInt16.Parse(strHeader + strFooter, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture);

                    // バージョンのチェック
                    if (targetDriverVer >= wSupportVerNum)
                    {
                        // The comparison is inclusive, so an installed version equal to the
                        // required one passes.
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }

            CDtDefines.Logger.LogComment(15, "i_printerName=[{0}], i_supportVerString=[{1}] => result=[{2}]",
                i_printerName, i_supportVerString, result.ToString(CultureInfo.InvariantCulture));
            return result;
        }

        /// <summary>
        /// インストールされているプリンタの一覧を取得する。
        /// </summary>
        /// <returns>インストールされているプリンタ名</returns>
        public static IList<string> GetInstalledPrinters()
        {
            // Returns a new list of installed printer names, sorted with the default string
            // comparer.
            List<string> devices = new List<string>();

            PrinterSettings.StringCollection installedDevices = null;
            try
            {
                installedDevices = PrinterSettings.InstalledPrinters;

                // 存在チェック(0件の場合)
                if (installedDevices.Count == 0)
                {
                    // インストールされているプリンタが無い場合はエラー
                    string code = CDtOutputBarException.GetErrorCode("006");
                    // Having no installed printers raises CDtOutputBarException. It is not a
                    // Win32Exception, so it leaves the method instead of becoming an empty list.
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_BSR_0001",
                        code), code);
                }
            }
            catch (Win32Exception utex)
            {
                // Only a Win32Exception while reading the installed printers yields an empty list.
                CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", utex.Message, utex.ErrorCode);
                return devices;
            }

            // ローカル環境にインストールされているプリンタを列挙
            foreach (string printerName in installedDevices)
            {
                devices.Add(printerName);
            }

            // プリンタ名をアルファベット順に並び変える
            devices.Sort();

            return devices;
        }

        #region FR10181C-045-outputbar

        /// <summary>
        /// プリンタのDevModeからドライバのバージョンを取得する。
        /// </summary>
        /// <param name="i_printerName">ドライババージョン取得対象プリンタ名</param>
        /// <returns>登録されているドライバのバージョン</returns>
        [CLSCompliant(false)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public static UInt16 GetDriverVersion(string i_printerName)
        {
            // version starts at 0 and is only set after the DEVMODE is read. Exceptions, such as
            // one for an unknown printer name, are not caught here, but the end of the function is
            // still logged.
            DT_DEVMODE dt_DEVMODE = new DT_DEVMODE(null);
            ushort version = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

                System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();
                printerSettings.PrinterName = i_printerName;

                // using内部はHandleのFreeが自動的に実行される。
                using (CDtDevModeHandle devModeHandle = new CDtDevModeHandle())
                {
                    // 使用後にFree必須。
                    devModeHandle.HDevMode = printerSettings.GetHdevmode();
                    // The DEVMODE is read through the handle while the using block holds it. Only
                    // DmDriverVersion is taken, and isDriverForFaxLibrary compares it with a
                    // version built from a dotted string.
                    dt_DEVMODE = (DT_DEVMODE)Marshal.PtrToStructure(devModeHandle.GetDevMode(), typeof(DT_DEVMODE));

                    version = dt_DEVMODE.DmDriverVersion;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "version=[{0}]", version.ToString(CultureInfo.InvariantCulture));
            }
            return version;
        }

        #endregion FR10181C-045-outputbar
    }
}
