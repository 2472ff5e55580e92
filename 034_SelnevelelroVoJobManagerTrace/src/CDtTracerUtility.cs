/*
 * Queries the Windows print system and a native helper library for facts about a printer, and
 * compares fax dial strings and GUIDs. IsNetworkPrinter reads the printer's level-2 information
 * through getPrinterInfo2 and falls back to listing connection queues. GetPortName also matches
 * print queues by full name. GetIPAddress is a thin wrapper over GetPrinterInfo with mode 0. The
 * three printer-info methods pass fixed-size text buffers to native calls and parse two of the
 * outputs as integers. Most printer methods log entry and exit, catch exceptions and return a
 * default result instead of throwing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Utility
    /// </summary>
    public static class CDtTracerUtility
    {
        #region PublicMethod

        /// <summary>Checks whether the printer is a network printer.</summary>
        /// <param name="i_printerName">Printer name.</param>
        /// <returns>True if the printer is a network printer.</returns>
        public static Boolean IsNetworkPrinter(System.String i_printerName)
        {
            // Stays false on any exception, so a failed lookup reports a local printer.
            var result = false;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);
                Boolean isError = false;
                // isError starts false and is only ever set to true by getPrinterInfo2, which
                // marks a failed open or read.
                Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2 stPrinterInfo = getPrinterInfo2(i_printerName, ref isError);
                if (!isError)
                {
                    // True only when bit value 16 is set in the attributes read from the spooler.
                    if ((stPrinterInfo.attributes & 16u) == 16u)
                    {
                        result = true;
                    }
                }
                else
                {
                    // Fallback when the printer information cannot be read: any connection queue
                    // whose full name matches the name, ignoring case, counts as a network
                    // printer, and local queues are not listed.
                    CDtTracerConstants.Logger.LogComment(2, "getPrinterInfo2 failed. try GetPrintQueues(Connections)");
                    using (PrintServer printServer = new PrintServer())
                    {
                        PrintQueueCollection queues = printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Connections });
                        foreach (PrintQueue queue in queues)
                        {
                            if (queue.FullName.Equals(i_printerName, StringComparison.OrdinalIgnoreCase))
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CDtTracerConstants.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isNetwork=[{0}]", result.ToString());
            }
            return result;
        }

        /// <summary>
        /// Reads the printer's level-2 information in two GetPrinter calls: the first passes no
        /// buffer and returns the needed size, and the second fills a buffer of that size. On any
        /// failure it sets i_isError and returns a default structure.
        /// </summary>
        private static Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2 getPrinterInfo2(System.String i_printerName, ref Boolean i_isError)
        {
            IntPtr hPrinter = IntPtr.Zero;
            IntPtr ptrStructure = IntPtr.Zero;
            Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2 stPrinterInfo = new Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2();

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);
                uint bytesNeeded;

                // Open failure and a zero handle are treated alike; the Win32 error is logged and
                // the default structure returned, and the finally block then has nothing to close.
                if (!NativeMethods.OpenPrinter(i_printerName, out hPrinter, IntPtr.Zero) || hPrinter == IntPtr.Zero)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    CDtTracerConstants.Logger.LogError("OpenPrinter failed (Code={0})", errorCode);
                    i_isError = true;
                    return stPrinterInfo;
                }

                bytesNeeded = 0;
                // The size query's return value is not checked; a zero bytesNeeded is taken as the
                // failure sign.
                NativeMethods.GetPrinter(hPrinter, 2u, IntPtr.Zero, 0, out bytesNeeded);
                if (bytesNeeded == 0)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    CDtTracerConstants.Logger.LogError("GetPrinter failed (Code={0})", errorCode);
                    i_isError = true;
                    return stPrinterInfo;
                }
                // The buffer is twice the size reported; for example, a reported 1000 bytes
                // allocates 2000.
                int structSize = Convert.ToInt32(bytesNeeded) * 2;
                ptrStructure = Marshal.AllocHGlobal(structSize);

                if (!NativeMethods.GetPrinter(hPrinter, 2u, ptrStructure, (UInt32)structSize, out bytesNeeded) || bytesNeeded == 0)
                {
                    int errorCode = Marshal.GetLastWin32Error();
                    CDtTracerConstants.Logger.LogError("GetPrinter failed (Code={0})", errorCode);
                    i_isError = true;
                    return stPrinterInfo;
                }

                // The structure is copied out of unmanaged memory before the finally block frees
                // the buffer.
                stPrinterInfo = (Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2)Marshal.PtrToStructure(ptrStructure, typeof(Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2));

                return stPrinterInfo;
            }
            finally
            {
                // Runs on every exit, including the early error returns: the printer handle is
                // closed and the buffer freed, each only if it was obtained. A failed close is
                // logged but not thrown.
                if (hPrinter != IntPtr.Zero)
                {
                    if (!NativeMethods.ClosePrinter(hPrinter))
                    {
                        int errorCode = Marshal.GetLastWin32Error();
                        CDtTracerConstants.Logger.LogError("ClosePrinter failed (Code={0})", errorCode);
                    }
                }

                if (ptrStructure != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptrStructure);
                }
                CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_isError=[{0}],  stPrinterInfo=[{1}]", i_isError.ToString(), toString(stPrinterInfo));
            }
        }

        /// <summary>
        /// Formats every field of the structure into two lines of text for the log. If formatting
        /// throws, the exception is logged and whatever was built so far is returned, which may be
        /// null.
        /// </summary>
        private static string toString(Selnevel.elroVo.Browser.Common.DT_PRINTER_INFO_2 i_printerInfo)
        {
            string result = null;
            try
            {
                result += String.Format(CultureInfo.InvariantCulture, "pServerName=[{0}], pPrinterName=[{1}], pShareName=[{2}], pPortName=[{3}], pDriverName=[{4}], pComment=[{5}], pLocation=[{6}], pDevMode=[{7}], pSepFile=[{8}], pPrintProcessor=[{9}],\n",
                    i_printerInfo.pServerName, i_printerInfo.pPrinterName, i_printerInfo.pShareName, i_printerInfo.pPortName,
                    i_printerInfo.pDriverName, i_printerInfo.pComment, i_printerInfo.pLocation, i_printerInfo.pDevMode.ToString(), 
                    i_printerInfo.pSepFile, i_printerInfo.pPrintProcessor);
                result += String.Format(CultureInfo.InvariantCulture, " pDatatype=[{0}], pParameters=[{1}], pSecurityDescriptor=[{2}], attributes=[{3}], Priority=[{4}], DefaultPriority=[{5}], StartTime=[{6}], UntilTime=[{7}], Status=[{8}], cJobs=[{9}], AveragePPM=[{10}]",
                    i_printerInfo.pDatatype, i_printerInfo.pParameters, i_printerInfo.pSecurityDescriptor.ToString(), i_printerInfo.attributes.ToString(CultureInfo.InvariantCulture), i_printerInfo.priority.ToString(CultureInfo.InvariantCulture),
                    i_printerInfo.defaultPriority.ToString(CultureInfo.InvariantCulture), i_printerInfo.startTime.ToString(CultureInfo.InvariantCulture), i_printerInfo.untilTime.ToString(CultureInfo.InvariantCulture), i_printerInfo.status.ToString(CultureInfo.InvariantCulture),
                    i_printerInfo.cJobs.ToString(CultureInfo.InvariantCulture), i_printerInfo.averagePPM.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception exception)
            {
                CDtTracerConstants.Logger.LogErrorException(exception);
            }
            return result;
        }

        /// <summary>Reads an IP address from a specified port.</summary>
        /// <param name="i_printerName">Printer name.</param>
        /// <returns>IP address.</returns>
        public static System.String GetIPAddress(System.String i_printerName)
        {
            // Stays null if the info call fails, because GetPrinterInfo assigns its outputs only
            // on success.
            string ipAddress = null;
            var result = false;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);
                string modelName = null;
                int completeMode = 0;
                string communityName = null;
                int deviceIndex = 0;
                // Mode 0 is passed; only the IP address is kept, and the model, mode, community
                // and index outputs are thrown away.
                result = GetPrinterInfo(0u, i_printerName, ref ipAddress, ref modelName, ref completeMode, ref communityName, ref deviceIndex);
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ipAddress=[{0}], result=[{1}]", ipAddress, result.ToString());
            }

            return ipAddress;
        }

        /// <summary>
        /// 指定したプリンタのポート名を取得する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>ポート名</returns>
        public static string GetPortName(string i_printerName)
        {
            // Null or empty names return null at once, before anything is logged.
            if (string.IsNullOrEmpty(i_printerName))
            {
                return null;
            }

            string portName = null;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);
                using (PrintServer printServer = new PrintServer())
                {
                    // Connection queues and local queues are both listed, so shared and local
                    // printers can be found.
                    var printQueues = printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Connections, EnumeratedPrintQueueTypes.Local });
                    foreach (PrintQueue queue in printQueues)
                    {
                        // The first queue whose full name matches, ignoring case, and that has a
                        // port gives the result; a matching queue with no port is skipped.
                        if (i_printerName.Equals(queue.FullName, StringComparison.OrdinalIgnoreCase) && queue.QueuePort != null)
                        {
                            CDtTracerConstants.Logger.LogComment(
                                2,
                                "queue.FullName=[{0}], queue.QueuePort.Name=[{1}]",
                                queue.FullName,
                                queue.QueuePort.Name);
                            portName = queue.QueuePort.Name;
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // portName keeps whatever was found before the exception, normally null.
                CDtTracerConstants.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "portName=[{0}]", portName);
            }

            return portName;
        }

        /// <summary>Checks the driver supported.</summary>
        /// <param name="i_printerName">Printer name.</param>
        /// <returns>Check result.</returns>
        public static DtDriverResult CheckPrinterSupported(System.String i_printerName)
        {
            DtDriverResult result = DtDriverResult.DR_Success;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

                // The native integer result is cast to DtDriverResult; 0 is DR_Success and any
                // other value is logged as unsupported.
                result = (DtDriverResult)NativeMethods.DtTU_CheckDriverSupported(i_printerName);
                if (result != DtDriverResult.DR_Success)
                {
                    CDtTracerConstants.Logger.LogError(
                        "not supoorted monitor: PrinterName=[{0}], Check result=[{1}]",
                        i_printerName,
                        result.ToString());
                }
            }
            catch (Exception exception)
            {
                CDtTracerConstants.Logger.LogErrorException(exception);
                // A check that could not run does not count as a supported driver.
                result = DtDriverResult.NotAccept;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result.ToString());
            }
            return result;
        }

        /// <summary>Gets the printer information.</summary>
        /// <param name="i_mode">Mode.</param>
        /// <param name="i_printerName">Printer name.</param>
        /// <param name="o_ipAddress">IP address.</param>
        /// <param name="o_deviceModel">Device model.</param>
        /// <param name="o_completeMode">Complete mode.</param>
        /// <param name="o_communityName">Community name.</param>
        /// <param name="o_deviceIndex">Device index.</param>
        /// <returns>Result.</returns>
        [CLSCompliant(false)]
        public static bool GetPrinterInfo(uint i_mode, System.String i_printerName, ref System.String o_ipAddress, ref System.String o_deviceModel, ref Int32 o_completeMode, ref System.String o_communityName, ref Int32 o_deviceIndex)
        {
            var result = true;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

                // バッファの確保
                StringBuilder ipAddress = new StringBuilder(256 * 2);
                // Each buffer has room for 512 characters; the native call fills them as text.
                StringBuilder modelName = new StringBuilder(256 * 2);
                StringBuilder completeMode = new StringBuilder(256 * 2);
                StringBuilder communityName = new StringBuilder(256 * 2);
                StringBuilder deviceIndex = new StringBuilder(256 * 2);

                // The mode value is passed straight through to the native call.
                result = NativeMethods.DtTU_GetPrinterInfo(i_printerName, i_mode, ipAddress, modelName, completeMode, communityName, deviceIndex);

                // On failure the ref outputs keep the caller's values, since they are assigned
                // only here.
                if (result)
                {
                    o_ipAddress = ipAddress.ToString();
                    o_deviceModel = modelName.ToString();
                    // If the text is not an integer, TryParse sets the output to 0 and the failure
                    // is only logged. For example, "3" gives 3 and an empty buffer gives 0.
                    if (!Int32.TryParse(completeMode.ToString(), out o_completeMode))
                    {
                        CDtTracerConstants.Logger.LogComment(2, "Parse Failed:completeMode");
                    }
                    o_communityName = communityName.ToString();
                    if (!Int32.TryParse(deviceIndex.ToString(), out o_deviceIndex))
                    {
                        CDtTracerConstants.Logger.LogComment(2, "Parse Failed:deviceIndex");
                    }
                }
            }
            catch (Exception exception)
            {
                CDtTracerConstants.Logger.LogErrorException(exception);
                // An exception reports false even if the native call had already succeeded.
                result = false;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isSuccess=[{0}], o_ipAddress=[{1}], o_deviceModel=[{2}], o_completeMode=[{3}], o_communityName=[{4}], o_deviceIndex=[{5}]", result.ToString(), o_ipAddress, o_deviceModel, o_completeMode.ToString(CultureInfo.InvariantCulture), o_communityName, o_deviceIndex.ToString(CultureInfo.InvariantCulture));
            }

            return result;
        }

        /// <summary>Gets the printer information if it exists.</summary>
        /// <param name="i_mode">Mode.</param>
        /// <param name="i_printerName">Printer name.</param>
        /// <returns>Result.</returns>
        /// <param name="o_ipAddress">IP address.</param>
        /// <param name="o_deviceModel">Device model.</param>
        /// <param name="o_completeMode">Complete mode.</param>
        /// <param name="o_communityName">Community name.</param>
        /// <param name="o_deviceIndex">Device index.</param>
        [CLSCompliant(false)]
        public static bool GetPrinterInfoIfExist(uint i_mode, System.String i_printerName, ref System.String o_ipAddress, ref System.String o_deviceModel, ref Int32 o_completeMode, ref System.String o_communityName, ref Int32 o_deviceIndex)
        {
            var result = true;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

                // バッファの確保
                StringBuilder ipAddress = new StringBuilder(256 * 2);
                StringBuilder modelName = new StringBuilder(256 * 2);
                StringBuilder completeMode = new StringBuilder(256 * 2);
                StringBuilder communityName = new StringBuilder(256 * 2);
                StringBuilder deviceIndex = new StringBuilder(256 * 2);

                // Same buffer and output handling as GetPrinterInfo; only the native function
                // called is different.
                result = NativeMethods.DtTU_GetPrinterInfoIfExist(i_printerName, i_mode, ipAddress, modelName, completeMode, communityName, deviceIndex);

                if (result)
                {
                    o_ipAddress = ipAddress.ToString();
                    o_deviceModel = modelName.ToString();
                    if (!Int32.TryParse(completeMode.ToString(), out o_completeMode))
                    {
                        CDtTracerConstants.Logger.LogComment(2, "Parse Failed:completeMode");
                    }
                    o_communityName = communityName.ToString();
                    if (!Int32.TryParse(deviceIndex.ToString(), out o_deviceIndex))
                    {
                        CDtTracerConstants.Logger.LogComment(2, "Parse Failed:deviceIndex");
                    }
                }
            }
            catch (Exception exception)
            {
                CDtTracerConstants.Logger.LogErrorException(exception);
                result = false;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isSuccess=[{0}], o_ipAddress=[{1}], o_deviceModel=[{2}], o_completeMode=[{3}], o_communityName=[{4}], o_deviceIndex=[{5}]", result.ToString(), o_ipAddress, o_deviceModel, o_completeMode.ToString(CultureInfo.InvariantCulture), o_communityName, o_deviceIndex.ToString(CultureInfo.InvariantCulture));
            }

            return result;
        }

        /// <summary>Initializes and gets the printer information.</summary>
        /// <param name="i_windowHandle">Window handle.</param>
        /// <param name="i_printerName">Printer name.</param>
        /// <param name="o_ipAddress">IP address.</param>
        /// <param name="o_deviceModel">Device model.</param>
        /// <param name="o_completeMode">Complete mode.</param>
        /// <param name="o_communityName">Community name.</param>
        /// <param name="o_deviceIndex">Device index.</param>
        /// <returns>Result.</returns>
        [CLSCompliant(false)]
        public static uint GetPrinterInfo(IntPtr i_windowHandle, System.String i_printerName, ref System.String o_ipAddress, ref System.String o_deviceModel, ref Int32 o_completeMode, ref System.String o_communityName, ref Int32 o_deviceIndex)
        {
            // Returns 1 on initialization failure or exception; otherwise it returns the native
            // call's value unchanged.
            UInt32 result = 0;

            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);
                // The native library is initialized at the start of each call and shut down in the
                // finally block, so the calls are paired per use.
                if (!NativeMethods.DtTU_Initialize())
                {
                    CDtTracerConstants.Logger.LogError("DtTU_Initialize　failed.");
                    result = 1;
                    return result;
                }

                // バッファの確保
                StringBuilder ipAddress = new StringBuilder(256 * 2);
                StringBuilder modelName = new StringBuilder(256 * 2);
                StringBuilder completeMode = new StringBuilder(256 * 2);
                StringBuilder communityName = new StringBuilder(256 * 2);
                StringBuilder deviceIndex = new StringBuilder(256 * 2);

                // Unlike the other GetPrinterInfo overload, the outputs below are assigned
                // whatever this call returns.
                result = NativeMethods.DtTU_GetPrinterInfoEx(i_windowHandle, i_printerName, ipAddress, modelName, completeMode, communityName, deviceIndex);

                o_ipAddress = ipAddress.ToString();
                o_deviceModel = modelName.ToString();
                if (!Int32.TryParse(completeMode.ToString(), out o_completeMode))
                {
                    CDtTracerConstants.Logger.LogComment(2, "Parse Failed:completeMode");
                }
                o_communityName = communityName.ToString();
                if (!Int32.TryParse(deviceIndex.ToString(), out o_deviceIndex))
                {
                    CDtTracerConstants.Logger.LogComment(2, "Parse Failed:deviceIndex");
                }
            }
            catch (Exception exception)
            {
                CDtTracerConstants.Logger.LogErrorException(exception);
                result = 1;
            }
            finally
            {
                // Runs on every exit, including after a failed initialization.
                NativeMethods.DtTU_ShutDown();
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}], o_ipAddress=[{1}], o_deviceModel=[{2}], o_completeMode=[{3}], o_communityName=[{4}], o_deviceIndex=[{5}]", result.ToString(CultureInfo.InvariantCulture), o_ipAddress, o_deviceModel, o_completeMode.ToString(CultureInfo.InvariantCulture), o_communityName, o_deviceIndex.ToString(CultureInfo.InvariantCulture));
            }

            return result;
        }

        /// <summary>
        /// Compares two dial strings for the given number type. If either is null or empty the
        /// result is false. URI and any other type compare the whole strings ignoring case. NUMBER
        /// compares them only after removing every character not in validChars.
        /// </summary>
        [CLSCompliant(false)]
        public static bool CompareDialData(string i_dialData1, string i_dialData2, DtFaxNumberType i_numberType)
        {
            bool result = false;
            string dialDataTrimed1 = null;
            string dialDataTrimed2 = null;
            try
            {
                if (!string.IsNullOrEmpty(i_dialData1) && !string.IsNullOrEmpty(i_dialData2))
                {
                    if (i_numberType == DtFaxNumberType.URI)
                    {
                        if (i_dialData1.Equals(i_dialData2, StringComparison.OrdinalIgnoreCase))
                        {
                            result = true;
                        }
                    }
                    else if (i_numberType == DtFaxNumberType.NUMBER)
                    {
                        dialDataTrimed1 = trimInvalidChar(i_dialData1);
                        dialDataTrimed2 = trimInvalidChar(i_dialData2);
                        // Two inputs that both lose every character count as equal. For example,
                        // "03-1234-5678" and "0312345678" both trim to "0312345678" and match,
                        // "abc" and "xyz" both trim to empty and match, and "abc" against "123" is
                        // false.
                        if (string.IsNullOrEmpty(dialDataTrimed1) && string.IsNullOrEmpty(dialDataTrimed2))
                        {
                            result = true;
                        }
                        else if (!string.IsNullOrEmpty(dialDataTrimed1) && !string.IsNullOrEmpty(dialDataTrimed2))
                        {
                            if (dialDataTrimed1.Equals(dialDataTrimed2, StringComparison.OrdinalIgnoreCase))
                            {
                                result = true;
                            }
                        }
                    }
                    else
                    {
                        if (i_dialData1.Equals(i_dialData2, StringComparison.OrdinalIgnoreCase))
                        {
                            result = true;
                        }
                    }
                }
                return result;
            }
            finally
            {
                // Logs on every return. The trimmed values stay null unless the NUMBER branch ran.
                CDtTracerConstants.Logger.LogComment(
                    2,
                    "Compare DialData : i_dialData1=[{0}], i_dialData2=[{1}], i_numberType=[{2}], trimmedDialData1=[{3}], trimmedDialData2=[{4}], result=[{5}]",
                    i_dialData1,
                    i_dialData2,
                    i_numberType.ToString(),
                    dialDataTrimed1,
                    dialDataTrimed2,
                    result.ToString());
            }
        }

        /// <summary>
        /// Keeps only characters found in validChars, in their original order. For example, "+81
        /// (3) 1234" becomes "8131234". Null or empty input is returned as it is.
        /// </summary>
        private static string trimInvalidChar(string i_str)
        {
            if (string.IsNullOrEmpty(i_str))
            {
                return i_str;
            }

            // The output can never be longer than the input, so a buffer of the input's length is
            // enough.
            char[] validData = new char[i_str.Length];
            char[] orgData = i_str.ToCharArray();
            int validDataCount = 0;
            foreach (char c in orgData)
            {
                if (validChars.Contains(c))
                {
                    validData[validDataCount] = c;
                    ++validDataCount;
                }
            }
            return new string(validData, 0, validDataCount);
        }

        public static bool CompareGUID(string i_id1, string i_id2)
        {
            // Null or empty on either side is false, even if both are empty.
            if (string.IsNullOrEmpty(i_id1) || string.IsNullOrEmpty(i_id2))
            {
                return false;
            }

            Guid iGuid1 = Guid.Empty;
            Guid iGuid2 = Guid.Empty;

            // Both strings must parse as GUIDs, and their canonical hyphenated forms are then
            // compared. So "{0A1B...}" and "0a1b..." with the same value are equal, and any
            // unparsable string gives false.
            if (Guid.TryParse(i_id1, out iGuid1) &&
                Guid.TryParse(i_id2, out iGuid2) &&
                      iGuid1.ToString("D").Equals(iGuid2.ToString("D"), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// The only characters trimInvalidChar keeps when NUMBER-type dial strings are compared:
        /// digits, '#', '*', '.', and 'p' and 't' in either case.
        /// </summary>
        private static char[] validChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '#', '*', '.', 'p', 'P', 't', 'T' };
    }
}
