/*
 * Finds the installed document-writer printer queue through the Windows spooler and returns its
 * printer name, driver name and port. Find lists local and connected printers and first accepts a
 * queue whose driver name and whole port string equal the values it stores in PrinterName and
 * PortName, and whose type from getDriverType is 520. Failing that, it enumerates again with a
 * type read for every queue through getCCDDriverType and takes the first of type 520.
 * getDriverType opens the printer, reads its level-2 info and hands it on to getCCDDriverType,
 * which asks CCDSDK for the device version and printer type and then checks the port through
 * isWriterPortPrinter and isPrinterLocal. isWriterPortPrinter reads PortName, so Find must set it
 * before any type lookup runs; native buffers and handles are released in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;

namespace Selnevel.elroVo.Writer.FileConvert
{
    using DT_PRINTER_INFO_2 = Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2;

    /// <summary>
    /// プリンター関係検索クラス
    /// </summary>
    internal class CDtWriterFinder
    {
        /// <summary>
        /// 定数
        /// </summary>
        private const int DM_OUT_BUFFER = 2;     /* 指定した全属性を取得 */
        /// <summary>
        /// Network bit of the level-2 Attributes field; isPrinterLocal treats a printer as remote
        /// only when this bit and a server name are both present.
        /// </summary>
        private const uint PRINTER_ATTRIBUTE_NETWORK = 0x00000010;
        /// <summary>
        /// OpenPrinter is tried up to 10 times with a 100 ms pause after each failure, so
        /// getDriverType can wait about one second before giving up on a printer.
        /// </summary>
        private const int SPOOLER_API_CALL_MAX_RETRY_COUNT = 10;
        private const int SPOOLER_API_CALL_RETRY_INTERVAL = 100;
        /// <summary>
        /// CCDSDK printer-type value that marks the writer driver; getCCDDriverType returns it only
        /// when the port and locality checks also pass, and Find accepts nothing else.
        /// </summary>
        private const uint DRIVER_TYPE_DOCUMENT_WRITER = 520;
        /// <summary>
        /// Lowest device version for which the printer type is queried; a lower iwDeviceVer value
        /// is logged and the lookup returns -1.
        /// </summary>
        private const uint DRIVER_VERSION_MIN = 0x10000;

        /// <summary>
        /// Both fields are set by Find; until then they are null, and isWriterPortPrinter would
        /// then have no port to compare against.
        /// </summary>
        private String _printerName = null;
        private String _portName = null;

        public String PrinterName
        {
            get { return _printerName; }
            set { _printerName = value; }
        }

        /// <summary>
        /// Port a writer queue must use; isWriterPortPrinter compares it with the first entry of
        /// the queue's comma-separated port list.
        /// </summary>
        public String PortName
        {
            get { return _portName; }
            set { _portName = value; }
        }


        /// <summary>
        /// Function Internal
        /// コンストラクタ
        /// </summary>
        internal CDtWriterFinder()
        {
            // Only logs entry and exit; the fields keep their null defaults until Find assigns
            // them.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Function Internal
        /// プリンタドライバをスキャンしCanon Desktop Document Writerを検索する。
        /// 1.CPFPortを持つCanon Desktop Document Writerをプリンタから検索する、
        /// 1が存在しない場合は2を実行。
        /// 2.ドライバタイプでCanon Desktop Document Writerを全プリンタから検索する。
        /// </summary>
        /// <param name="o_printerInformation">プリンタ名,ドライバ名,ポート名</param>
        /// <param name="o_printerName">プリンタ名</param>
        /// <returns>true:見つかった false:見つからない</returns>
        [EnvironmentPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        internal bool Find(
            out String o_printerInformation,
            out String o_printerName)
        {
            // Outputs start empty so every path, including the catch, leaves them assigned; the
            // finally log reads them too.
            bool success = false;
            o_printerInformation = "";
            o_printerName = "";
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", o_printerInformation, o_printerName);
                List<CDtPrinterInformation> printerInfArray = new List<CDtPrinterInformation>();
                CDtPrinterInformation printerInformation = new CDtPrinterInformation();
                bool isFind = false;

                // These values drive both passes: the first pass compares driver name and port
                // with them, and the port check reached through getDriverType or getCCDDriverType
                // reads PortName.
                PrinterName = "Selnevel Desktop Document Writer";
                PortName = "CPFPort";

                string writerPrinterName = PrinterName;
                string writerPortName = PortName;

                // First pass enumerates without reading driver types (DriverType is -1 for each
                // entry); an empty list is logged as a search error and the method returns false
                // without trying the second pass.
                printerInfArray = enumeratePrinters(false);
                if (printerInfArray.Count == 0)
                {
                    CDtCommon.LogDtFcnvConvertError(DtFileConvertErrorResult.ErrorSearchPrinter, "PrinterInfArray.Count");
                    success = false;
                }
                else
                {
                    CDtPrinterInformation oneinfo = new CDtPrinterInformation();
                    for (int i = 0; i < printerInfArray.Count; i++)
                    {
                        oneinfo = printerInfArray[i];
                        String printerNameTemp = oneinfo.PrinterName;
                        if (!String.IsNullOrEmpty(printerNameTemp))
                        {
                            // Case-sensitive match on the driver name and the entire port string;
                            // a queue whose port string lists several ports, such as
                            // "CPFPort,LPT1:", does not match here.
                            if (writerPrinterName.Equals(oneinfo.DriverName)
                                && writerPortName.Equals(oneinfo.PortName))
                            {
                                // getDriverType opens the printer by name and returns 520 only
                                // when version, type, port and locality checks all pass; any
                                // failure gives -1 and the loop moves on.
                                if (DRIVER_TYPE_DOCUMENT_WRITER == getDriverType(printerNameTemp))
                                {
                                    //成功
                                    isFind = true;
                                    printerInformation = oneinfo;
                                    break;
                                }
                            }
                        }
                    }
                    // Second pass: enumerate again with types read for every printer, and take the
                    // first entry of type 520 whatever its name or driver name.
                    if (!isFind)
                    {
                        printerInfArray = enumeratePrinters(true);
                        if (printerInfArray.Count > 0)
                        {
                            for (int i = 0; i < printerInfArray.Count; i++)
                            {
                                oneinfo = printerInfArray[i];
                                String printerNameTemp = oneinfo.PrinterName;
                                if (!String.IsNullOrEmpty(printerNameTemp))
                                {
                                    //ドライバータイプで判定
                                    if (oneinfo.DriverType == DRIVER_TYPE_DOCUMENT_WRITER)
                                    {
                                        //成功
                                        isFind = true;
                                        printerInformation = oneinfo;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The second enumeration returned nothing; this is logged as a search
                            // error, and WriterNotFound is logged below as well.
                            CDtCommon.LogDtFcnvConvertError(DtFileConvertErrorResult.ErrorSearchPrinter, "");
                        }
                    }
                    if (!isFind)
                    {
                        CDtCommon.LogDtFcnvConvertError(DtFileConvertErrorResult.WriterNotFound, "");
                    }
                    else
                    {
                        // Output is the printer, driver and port names joined by commas, e.g.
                        // printer "W1", driver "D", port "CPFPort" give "W1,D,CPFPort" and
                        // o_printerName "W1".
                        String printerInformationTemp = printerInformation.PrinterName;
                        String driverNameTemp = printerInformation.DriverName;
                        String portNameTemp = printerInformation.PortName;
                        o_printerInformation = (printerInformationTemp + "," + driverNameTemp + "," + portNameTemp);
                        o_printerName = printerInformation.PrinterName;
                        success = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception makes the result false; the out values keep whatever they held at
                // that point.
                CDtDefines.LOGGER.LogErrorException(ex);
                success = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1} : Result2 = {2}", success, o_printerInformation, o_printerName);
            }
            return success;
        }

        /// <summary>
        /// Desktop Document Writerポートがプリンタのポートに対応しているかチェック
        /// </summary>
        /// <param name="i_DriverType">ドライバタイプ</param>
        /// <param name="i_printerInformation">プリンタ情報</param>
        /// <returns>true:対応しているローカルプリンタ false:それ以外</returns>
        [EnvironmentPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private bool isWriterPortPrinter(uint i_DriverType, DT_PRINTER_INFO_2 i_printerInformation)
        {
            bool boStat = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_DriverType, i_printerInformation);
                String pcPortName = "";

                // Only the writer type has an expected port; for any other type pcPortName stays
                // empty and the method returns false.
                switch (i_DriverType)
                {
                    case DRIVER_TYPE_DOCUMENT_WRITER:
                        pcPortName = PortName;
                        break;
                    default:
                        pcPortName = "";
                        break;
                }

                if (!String.IsNullOrEmpty(pcPortName))
                {
                    if (null != (object)i_printerInformation.pPortName)
                    {
                        String strPortName = i_printerInformation.pPortName;
                        // The port string can list several ports separated by commas; only the
                        // first is compared, e.g. "CPFPort,LPT1:" becomes "CPFPort".
                        int pos = strPortName.IndexOf(',');
                        if (pos > -1)
                        {
                            strPortName = strPortName.Substring(0, pos);
                        }
                        // A matching port is still rejected when isPrinterLocal reports the
                        // printer as remote.
                        if (pcPortName.Equals(strPortName))
                        {
                            //通信不許可でないプリンタの場合
                            boStat = isPrinterLocal(i_printerInformation);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", boStat);
            }
            return boStat;
        }

        /// <summary>
        /// プリンタがローカルプリンタかネットワークプリンタかチェックする
        /// </summary>
        /// <param name="i_printerInformation">調査対象プリンタ情報</param>
        /// <returns>true:正常(該当プリンタがローカルプリンタ) false:異常(該当プリンタがネットワークプリンタ)</returns>
        [EnvironmentPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private bool isPrinterLocal(DT_PRINTER_INFO_2 i_printerInformation)
        {
            // Starts true: the printer counts as local unless a check below finds it remote, and
            // the catch also sets true.
            bool success = true;

            NativeMethods.PORT_INFO_2[] portInfo2 = null;
            IntPtr pBuff = IntPtr.Zero;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_printerInformation);

                //PrintInfo ServerName
                if (null != (object)i_printerInformation.pServerName
                    && 0 != (i_printerInformation.attributes & PRINTER_ATTRIBUTE_NETWORK))
                {
                    // Remote only when the queue has a server name and the network attribute bit
                    // is set; a server name alone does not decide it.
                    success = false;
                }
                //PrintInfo PortName
                else if (null == (object)i_printerInformation.pPortName)
                {
                    // Without a port string there is nothing more to inspect, so the printer is
                    // taken as local.
                    success = true;
                }
                //PrintInfo PortName
                else
                {
                    String strPortName = i_printerInformation.pPortName;
                    String printerPort = i_printerInformation.pPortName;
                    // The first port is the text before the first comma; a comma at position 0
                    // means an empty first port and is thrown as ArgumentException, which the
                    // catch turns into true.
                    int pos = strPortName.IndexOf(',', 0);
                    if (pos == 0)
                    {
                        throw new ArgumentException("PrintInfo PortName error");
                    }
                    else if (pos > 0)
                    {
                        printerPort = strPortName.Substring(0, pos);
                    }
                    // A port string starting with two backslashes is a UNC share path, so the
                    // printer is treated as remote and the port enumeration is skipped.
                    if (printerPort.Length >= 2)
                    {
                        String cmpStr = strPortName.Substring(0, 2);
                        if ("\\\\".Equals(cmpStr))
                        {
                            success = false;
                        }
                    }

                    if (success == true)
                    {
                        int iPortInfoSize = 0;
                        int iPortsReturned = 0;

                        // Size query with a null buffer; the expected failure is
                        // ERROR_INSUFFICIENT_BUFFER (122), and any other error is thrown and ends,
                        // through the catch, as true.
                        if (!NativeMethods.EnumPorts(null, 2, IntPtr.Zero, 0, ref iPortInfoSize, ref iPortsReturned))
                        {
                            int ret_err = Marshal.GetLastWin32Error();
                            if ((int)DtWin32Error.ErrorInsufficientBuffer != ret_err)
                            {
                                throw new Win32Exception(ret_err, "EnumPorts Error: Win32Error={0}");
                            }
                        }

                        if ((iPortInfoSize) != 0)
                        {
                            // The buffer is twice the reported size, e.g. 400 bytes become 800; if
                            // the second call still fails, no port type is checked and the result
                            // stays true.
                            iPortInfoSize = iPortInfoSize * 2;
                            pBuff = Marshal.AllocHGlobal(iPortInfoSize);
                            if (NativeMethods.EnumPorts(null, 2, pBuff, iPortInfoSize, ref iPortInfoSize, ref iPortsReturned))
                            {
                                // Set the array to the size for the number of structures returned,
                                // then iterate through the entire list to set each element to
                                // the proper structure type.
                                portInfo2 = new NativeMethods.PORT_INFO_2[iPortsReturned];
                                // PORT_INFO_2 records lie back to back in the buffer, so record i
                                // is read at the buffer start plus i times the structure size.
                                long offset = pBuff.ToInt64();
                                int increment = Marshal.SizeOf(typeof(NativeMethods.PORT_INFO_2));
                                for (int i = 0; i < iPortsReturned; i++)
                                {
                                    portInfo2[i] =
                                        (NativeMethods.PORT_INFO_2)Marshal.PtrToStructure(
                                            new IntPtr(offset), typeof(NativeMethods.PORT_INFO_2));
                                    // Only the first port with the same name is examined; a
                                    // redirected or network-attached port type marks the printer
                                    // remote, and when no port matches the result stays true.
                                    if (String.Equals(printerPort, portInfo2[i].pPortName))
                                    {
                                        if ((portInfo2[i].fPortType & (NativeMethods.PortType.PORT_TYPE_REDIRECTED | NativeMethods.PortType.PORT_TYPE_NET_ATTACHED)) != 0)
                                        {
                                            success = false;
                                        }
                                        break;
                                    }
                                    offset += increment;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                success = true;
            }
            finally
            {
                // The port buffer is released on every path, including after an exception.
                if (IntPtr.Zero != pBuff)
                {
                    Marshal.FreeHGlobal(pBuff);
                    pBuff = IntPtr.Zero;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", success);
            }
            return success;
        }

        /// <summary>
        /// プリンタドライバのタイプを取得する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>プリンタドライバのタイプ</returns>
        [EnvironmentPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private int getDriverType(string i_printerName)
        {
            // -1 means not found, unreadable or not the writer; Find compares the result with 520.
            int iRet = -1;
            IntPtr hPrinter = IntPtr.Zero;
            IntPtr pDevModeVoid = IntPtr.Zero;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_printerName);
                // リトライしながら、プリンタ名からプリンタハンドルを取得する
                int nResultError = 0;
                String pData = i_printerName;
                for (int i = 0; i < SPOOLER_API_CALL_MAX_RETRY_COUNT; ++i)
                {
                    // OpenPrinter returns nonzero on success; if it is still zero after all 10
                    // attempts, the failure is logged and -1 is returned.
                    nResultError = NativeMethods.OpenPrinter(pData, out hPrinter, IntPtr.Zero);
                    //エラーがなければループを抜ける
                    if (0 != nResultError) break;

                    // 100ミリ秒待機
                    System.Threading.Thread.Sleep(SPOOLER_API_CALL_RETRY_INTERVAL);
                }

                if (0 == nResultError)
                {
                    CDtDefines.LOGGER.LogError("OpenPrinter Printer NotFound");
                }
                else
                {
                    // プリンタ情報取得
                    int iPrinterInfo2Size;
                    // Size query with a null buffer; its return value is not checked, and a
                    // reported size of zero means the printer info cannot be read.
                    NativeMethods.GetPrinter(hPrinter, 2, IntPtr.Zero, 0, out iPrinterInfo2Size);
                    if (0 == iPrinterInfo2Size)
                    {
                        CDtDefines.LOGGER.LogError("GetPrinter Error size check");
                    }
                    else
                    {
                        // The buffer is doubled and zeroed before the real GetPrinter call; the
                        // level-2 structure's pDevMode points into this buffer, so it is freed
                        // only in the finally block, after getCCDDriverType has used it.
                        iPrinterInfo2Size = iPrinterInfo2Size * 2;
                        pDevModeVoid = Marshal.AllocHGlobal(iPrinterInfo2Size);
                        NativeMethods.ZeroMemory(pDevModeVoid, iPrinterInfo2Size);

                        if (pDevModeVoid == IntPtr.Zero)
                        {
                            CDtDefines.LOGGER.LogError("GetPrinter error new");
                        }
                        else if (!NativeMethods.GetPrinter(hPrinter, 2, pDevModeVoid, iPrinterInfo2Size, out iPrinterInfo2Size))
                        {
                            CDtDefines.LOGGER.LogError("GetPrinter error");
                        }
                        else
                        {
                            DT_PRINTER_INFO_2 tPrinterInfo;
                            System.Type typePrinterInfo2 = typeof(DT_PRINTER_INFO_2);
                            tPrinterInfo = (DT_PRINTER_INFO_2)Marshal.PtrToStructure(
                                    pDevModeVoid, typePrinterInfo2);

                            // The name is replaced by the one OpenPrinter accepted, so the
                            // device-mode and port checks use that exact name.
                            tPrinterInfo.pPrinterName = i_printerName;
                            // The open handle is passed on so getCCDDriverType does not reopen the
                            // printer; it closes only handles it opened itself.
                            iRet = getCCDDriverType(tPrinterInfo, hPrinter);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                iRet = -1;
            }
            finally
            {
                // This method owns the handle it opened and closes it here; a failed close is only
                // logged, and the result is unchanged.
                if (hPrinter != IntPtr.Zero)
                {
                    if (0 == NativeMethods.ClosePrinter(hPrinter))
                    {
                        int local_nLastError = Marshal.GetLastWin32Error();
                        CDtDefines.LOGGER.LogError("ClosePrinter Error:Win32Error={0}", local_nLastError);
                    }
                    hPrinter = IntPtr.Zero;
                }
                if (pDevModeVoid != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pDevModeVoid);
                    pDevModeVoid = IntPtr.Zero;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", iRet);
            }
            return (iRet);
        }

        /// <summary>
        /// プリンタのCCDSDKでのドライバタイプを取得する
        /// </summary>
        /// <param name="i_printerInformation">プリンタ情報</param>
        /// <param name="i_printerPointer">プリンタハンドル</param>
        /// <returns>プリンタドライバタイプ</returns>
        [EnvironmentPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private int getCCDDriverType(DT_PRINTER_INFO_2 i_printerInformation, IntPtr i_printerPointer)
        {
            // Returns 520 only when the device version is at least 0x10000, the CCDSDK printer
            // type is 520 and isWriterPortPrinter passes; every other outcome, exceptions
            // included, returns -1.
            int iRet = -1;
            IntPtr pDevModeVoid = IntPtr.Zero;
            IntPtr printerPointer = i_printerPointer;
            CIwCCDAPI cCCDAPI = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_printerInformation, i_printerPointer);

                // Work is done only when a printer handle is supplied; otherwise the method
                // returns -1.
                if (i_printerPointer != IntPtr.Zero)
                {


                    // An empty printer name leaves the result at -1.
                    int iPrinterNameLen = i_printerInformation.pPrinterName.Length;

                    // プリンタ名がない場合は何もしない
                    if (0 < iPrinterNameLen)
                    {
                        // プリンタのデバイスモードが設定されている場合は、それを使用する
                        if (IntPtr.Zero != i_printerInformation.pDevMode)
                        {
                            // A device mode already in the level-2 info is borrowed, not owned;
                            // the finally block frees pDevModeVoid only when pDevMode was zero,
                            // meaning this method allocated it.
                            pDevModeVoid = i_printerInformation.pDevMode;
                        }
                        else
                        {
                            // プリンタハンドルが取得できていない場合は、再度取得をトライする
                            if (IntPtr.Zero == printerPointer)
                            {
                                // A handle opened here belongs to this method and is closed in the
                                // finally block.
                                if (0 == NativeMethods.OpenPrinter(i_printerInformation.pPrinterName, out printerPointer, IntPtr.Zero))
                                {
                                    printerPointer = IntPtr.Zero;
                                }
                            }

                            if (IntPtr.Zero != printerPointer)
                            {
                                // プリンタごとのデバイスモードを取得する
                                int iDevModeSize = NativeMethods.DocumentProperties(
                                    IntPtr.Zero,
                                    printerPointer,
                                    i_printerInformation.pPrinterName,
                                    IntPtr.Zero,
                                    IntPtr.Zero,
                                    0);

                                // DocumentProperties with mode 0 returns the required device-mode
                                // size; the buffer is doubled, e.g. 1500 bytes become 3000, before
                                // the DM_OUT_BUFFER call fills it.
                                if (0 < iDevModeSize)
                                {
                                    iDevModeSize = iDevModeSize * 2;
                                    pDevModeVoid = Marshal.AllocHGlobal(iDevModeSize);

                                    if (IntPtr.Zero != pDevModeVoid)
                                    {
                                        int iRetValue = NativeMethods.DocumentProperties(
                                            IntPtr.Zero,
                                            printerPointer,
                                            i_printerInformation.pPrinterName,
                                            pDevModeVoid,
                                            IntPtr.Zero,
                                            DM_OUT_BUFFER);

                                        // A negative return means the copy failed; the buffer is
                                        // freed at once, and the zero pointer leads to the log
                                        // below and a result of -1.
                                        if (0 > iRetValue)
                                        {
                                            Marshal.FreeHGlobal(pDevModeVoid);
                                            pDevModeVoid = IntPtr.Zero;
                                        }
                                    }
                                }
                            }
                        }

                        if (IntPtr.Zero != pDevModeVoid)
                        {
                            // CCDSDKのAPIを使ってドライバタイプ情報を取得する
                            cCCDAPI = new CIwCCDAPI();
                            // The device-mode session is set up before items are read and ended in
                            // the inner finally; if this call throws first, the outer finally
                            // still disposes the object.
                            cCCDAPI.SelnevelDeviceModeInit(i_printerInformation.pPrinterName, pDevModeVoid);
                            uint iValue = 0;
                            try
                            {
                                cCCDAPI.SelnevelDeviceModeExGetItem(IwItemID.iwDeviceVer, pDevModeVoid, ref iValue);
                                // For example, version 0x20000 passes and the type is read; 0xFFFF
                                // fails, is logged and leaves -1.
                                if (DRIVER_VERSION_MIN <= iValue)
                                {
                                    cCCDAPI.SelnevelDeviceModeExGetItem(IwItemID.iwPrinterType, pDevModeVoid, ref iValue);
                                    // iValue is reused for the printer type; only 520 is accepted,
                                    // and only when the port and locality checks pass.
                                    switch (iValue)
                                    {
                                        case DRIVER_TYPE_DOCUMENT_WRITER:
                                            if (isWriterPortPrinter(iValue, i_printerInformation))
                                            {
                                                iRet = (int)DRIVER_TYPE_DOCUMENT_WRITER;
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    CDtDefines.LOGGER.LogError("IwItemID.VersionForImgWAREIwItemID.VersionForImgWARE = {0}", iValue);
                                }
                            }
                            finally
                            {
                                if (null != (object)cCCDAPI)
                                {
                                    cCCDAPI.SelnevelDeviceModeTerm();
                                    cCCDAPI.Dispose();
                                    cCCDAPI = null;
                                }
                            }
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("pTmpDevMode == null");
                        }
                    }
                }
            }
            catch (CIwAPIException APIEx)
            {
                CDtDefines.LOGGER.LogErrorException(APIEx);
                // CCDSDK failures are logged with their message and error code and then mapped to
                // -1 like any other exception.
                CDtDefines.LOGGER.LogWarning("Dev={0}, Mes={1}, Code={2} at {3}", 0, APIEx.Message, APIEx.ErrorCode.ToString(), 0);
                iRet = -1;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                iRet = -1;
            }
            finally
            {
                // Runs only if the inner finally did not clear cCCDAPI, i.e. when the CCDSDK setup
                // threw.
                if (null != (object)cCCDAPI)
                {
                    cCCDAPI.Dispose();
                    cCCDAPI = null;
                }

                // Frees only a device-mode buffer this method allocated; one taken from the
                // level-2 info belongs to the caller's buffer.
                if (IntPtr.Zero != pDevModeVoid && IntPtr.Zero == i_printerInformation.pDevMode)
                {
                    Marshal.FreeHGlobal(pDevModeVoid);
                    pDevModeVoid = IntPtr.Zero;
                }
                // Closes the handle only when this method opened it, i.e. the caller passed zero;
                // a handle from the caller is left for the caller to close.
                if (IntPtr.Zero == i_printerPointer && IntPtr.Zero != printerPointer)
                {
                    if (0 == NativeMethods.ClosePrinter(printerPointer))
                    {
                        int local_nLastError = Marshal.GetLastWin32Error();
                        CDtDefines.LOGGER.LogError("ClosePrinter Error:Win32Error={0}", local_nLastError);
                    }
                    printerPointer = IntPtr.Zero;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", iRet);
            }
            return (iRet);
        }

        /// <summary>
        /// Lists local and connected printers at level 2 and copies the printer, driver and port
        /// names into new entries. With i_withType it also fills DriverType through
        /// getCCDDriverType, otherwise -1. Enumeration errors give an empty list; exceptions are
        /// not caught here and reach the caller after the buffer is freed.
        /// </summary>
        private List<CDtPrinterInformation> enumeratePrinters(bool i_withType)
        {
            List<CDtPrinterInformation> printerListTemp = null;
            IntPtr pBuff = IntPtr.Zero;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_withType);
                printerListTemp = new List<CDtPrinterInformation>();
                NativeMethods.PrinterEnumFlags Flags = NativeMethods.PrinterEnumFlags.PRINTER_ENUM_LOCAL | NativeMethods.PrinterEnumFlags.PRINTER_ENUM_CONNECTIONS;
                uint cbBuf = 0;
                uint pcbNeeded = 0;
                uint pcReturned = 0;
                //ローカルのプリンタのリストのサイズ取得
                bool success = NativeMethods.EnumPrinters(Flags, null, 2, IntPtr.Zero, 0, ref cbBuf, ref pcbNeeded);
                bool fall = false;
                // The size query is expected to fail with ERROR_INSUFFICIENT_BUFFER and to report
                // a nonzero size in cbBuf; any other failure is logged and an empty list is
                // returned.
                if (!success)
                {
                    int nLastError = Marshal.GetLastWin32Error();
                    //エラーの判定
                    if (0 == cbBuf || (int)DtWin32Error.ErrorInsufficientBuffer != nLastError)
                    {
                        CDtDefines.LOGGER.LogError("EnumPrinters Win32Error={0}", nLastError);
                        fall = true;
                    }
                }
                if (!fall)
                {
                    // The buffer is doubled over the reported size, e.g. 4000 bytes become 8000;
                    // the second call fills it and pcReturned receives the number of printers.
                    cbBuf *= 2;
                    pBuff = Marshal.AllocHGlobal((int)cbBuf);
                    if (pBuff == IntPtr.Zero)
                    {
                        CDtDefines.LOGGER.LogError("AllocHGlobalError");
                    }
                    else
                    {
                        success = NativeMethods.EnumPrinters(Flags, null, 2, pBuff, cbBuf, ref cbBuf, ref pcReturned);
                        if (!success)
                        {
                            int nLastError = Marshal.GetLastWin32Error();
                            CDtDefines.LOGGER.LogError("EnumPrinters Win32Error={0}", nLastError);
                        }
                        else
                        {
                            // Level-2 records lie back to back, so record i is read at the buffer
                            // start plus i times the structure size.
                            long offset = pBuff.ToInt64();
                            Type type = typeof(DT_PRINTER_INFO_2);
                            int increment = Marshal.SizeOf(type);

                            // Set the array to the size for the number of structures returned by
                            // EnumPrinters, then iterate through the returned list to set each
                            // element to the proper structure type.
                            DT_PRINTER_INFO_2[] info = new DT_PRINTER_INFO_2[pcReturned];
                            for (int i = 0; i < pcReturned; i++)
                            {
                                info[i] = (DT_PRINTER_INFO_2)Marshal.PtrToStructure(
                                    new IntPtr(offset), type);

                                CDtPrinterInformation onetemp = new CDtPrinterInformation();
                                onetemp.PrinterName = info[i].pPrinterName;
                                onetemp.DriverName = info[i].pDriverName;
                                onetemp.PortName = info[i].pPortName;
                                // DriverType is looked up only when i_withType is set; -1 marks it
                                // as not read, which is what the first pass in Find relies on.
                                if (i_withType)
                                {
                                    onetemp.DriverType = getCCDDriverType(info[i], IntPtr.Zero);
                                }
                                else
                                {
                                    onetemp.DriverType = -1;
                                }
                                printerListTemp.Add(onetemp);

                                offset += increment;
                            }
                        }
                    }
                }
            }
            finally
            {
                // The copied strings are already managed values, so the returned list does not
                // depend on this buffer once it is freed.
                if (pBuff != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pBuff);
                    pBuff = IntPtr.Zero;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", printerListTemp);
            }
            return (printerListTemp);
        }
    }
}
