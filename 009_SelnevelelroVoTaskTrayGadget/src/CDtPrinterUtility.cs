/*
 * Static helpers that turn the local print server's queues into CDtPrinterData records and answer
 * questions about installed printers. getInstalledPrinters enumerates local queues and then
 * connection queues, sending each through CreatePrinterData, which fills in the name, port,
 * driver, IP address, driver kind and trace support. GetInstalledPrinterList groups those records
 * by IP address, and GetMonitorablePrinterList filters them against a per-user list file. The
 * other members check presence, colour and stapling support and unusable ports, rank job and
 * device states so a group can show its most important one, and open a device's web page. Nothing
 * is cached, so each call queries the print system again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Printing;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.JobManager.Trace;
using BrowserPrinterUtility = Selnevel.elroVo.Browser.Common.CDtPrinterUtility;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットが扱うプリンタの情報を取得するクラス
    /// </summary>
    /// <remarks>
    /// Installed printers are read from the local print server (local and connection queues). A printer's
    /// kind comes from its driver: a fax driver (the fax driver classification of its DEVMODE), a writer
    /// driver (the writer driver list), or a printer; IsCCD tells whether the device SDK can trace it.
    /// </remarks>
    public static class CDtPrinterUtility
    {
        #region 定数・メンバ変数

        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("GDT");

        /// <summary>デバイスを監視できないポート名（前方一致、大文字小文字を区別しない）</summary>
        private static readonly string[] NOT_SUPPORT_PORT_PREFIXES = new string[]
        {
            "FILE:", "PORTPROMPT:", "NUL:", "XPSPORT:", "SHRFAX:", "LPT", "COM", "USB", "DOT4", "TS",
        };

        #endregion

        #region プリンタ一覧

        /// <summary>
        /// 印刷キューからプリンタ情報を作る
        /// </summary>
        /// <param name="i_queue">印刷キュー</param>
        /// <param name="i_isShared">共有（接続）プリンタか</param>
        /// <returns>プリンタ情報（作れない場合は null）</returns>
        public static CDtPrinterData CreatePrinterData(PrintQueue i_queue, bool i_isShared)
        {
            // A null queue yields null rather than an exception, the same result as a queue that
            // fails while being read.
            if (i_queue == null)
            {
                return null;
            }

            try
            {
                CDtPrinterData printerData = new CDtPrinterData();
                // FullName is the name every later lookup on this record uses: the IP address, the
                // driver type and trace support.
                printerData.PrinterName = i_queue.FullName;
                // A queue may have no port or driver; the value is then null, and a null port
                // counts as unsupported in IsNotSupportPortName.
                printerData.PortName = (i_queue.QueuePort != null) ? i_queue.QueuePort.Name : null;
                printerData.DriverName = (i_queue.QueueDriver != null) ? i_queue.QueueDriver.Name : null;
                printerData.IsShared = i_isShared;
                // A missing address is stored as empty, so GetInstalledPrinterList puts all such
                // printers into one empty-address set.
                printerData.IPAddress = CDtTracerUtility.GetIPAddress(printerData.PrinterName) ?? string.Empty;
                // CheckDriverTypeEx looks the name up again among installed printers, so a queue
                // whose FullName is not in that list gets DriverType.None.
                printerData.DriverType = CheckDriverTypeEx(printerData.PrinterName);
                // IsCCD is true only for an exact DR_Success; every other result gives false.
                printerData.IsCCD = CDtTracerUtility.CheckPrinterSupported(printerData.PrinterName) == DtDriverResult.DR_Success;
                return printerData;
            }
            catch (PrintQueueException ex)
            {
                // Only PrintQueueException is caught; the printer is logged and skipped by
                // addPrinters, while any other exception reaches the caller.
                s_logger.LogErrorException(ex);
                return null;
            }
        }

        /// <summary>
        /// インストールされているプリンタを、デバイスのIPアドレスごとにまとめて取得する
        /// </summary>
        /// <returns>アドレスごとの組（アドレスのないプリンタは空のアドレスの組にまとめる）</returns>
        public static IList<CDtPrinterDataSet> GetInstalledPrinterList()
        {
            // Sets keep the order in which their first printer was found, and printers within a
            // set keep enumeration order, with local queues before connections.
            List<CDtPrinterDataSet> result = new List<CDtPrinterDataSet>();
            foreach (CDtPrinterData printerData in getInstalledPrinters())
            {
                string ipAddress = printerData.IPAddress ?? string.Empty;
                // A linear search over the sets built so far, comparing addresses
                // case-insensitively.
                CDtPrinterDataSet set = result.FirstOrDefault(x => string.Equals(x.IPAddress, ipAddress, StringComparison.OrdinalIgnoreCase));
                if (set == null)
                {
                    set = new CDtPrinterDataSet(ipAddress);
                    result.Add(set);
                }
                set.PrinterDataCollection.Add(printerData);
            }
            return result;
        }

        /// <summary>
        /// 旧バージョンで監視するよう設定されていたプリンタを取得する
        /// </summary>
        /// <returns>監視設定プリンタ一覧にあり、今もインストールされているプリンタ</returns>
        /// <remarks>
        /// The list (MonitorSetupPrinterList.ini in the user's TaskTray folder) holds one printer name a line,
        /// either alone or as the value of a "key=name" line; section headers, comments and blank lines are
        /// skipped.
        /// </remarks>
        public static IList<CDtPrinterData> GetMonitorablePrinterList()
        {
            List<CDtPrinterData> result = new List<CDtPrinterData>();
            // Without a list file there is nothing to carry over, so the result is an empty list,
            // never null.
            if (!File.Exists(Utilities.MONITOR_SETUP_PRINTER_LIST_USER_FILE_PATH))
            {
                return result;
            }

            List<string> names = new List<string>();
            foreach (string rawLine in File.ReadAllLines(Utilities.MONITOR_SETUP_PRINTER_LIST_USER_FILE_PATH))
            {
                string line = rawLine.Trim();
                // Lines starting with ";" (comments) or "[" (section headers) are checked after
                // trimming, so indented ones are skipped too.
                if (line.Length == 0 || line.StartsWith(";", StringComparison.Ordinal) || line.StartsWith("[", StringComparison.Ordinal))
                {
                    continue;
                }
                int separator = line.IndexOf('=');
                // Everything after the first "=" is the name, so "P1 = Laser A" gives "Laser A"; a
                // line without "=" is the name itself.
                string name = (separator >= 0) ? line.Substring(separator + 1).Trim() : line;
                // Empty values such as "key=" are dropped, and a name already collected, as
                // Utilities.IsEqualString judges it, is kept only once.
                if (name.Length > 0 && !names.Any(x => Utilities.IsEqualString(x, name)))
                {
                    names.Add(name);
                }
            }

            // The installed list is read once and then searched for each name, so names no longer
            // installed drop out and the result follows the file's order.
            IList<CDtPrinterData> installed = getInstalledPrinters();
            foreach (string name in names)
            {
                CDtPrinterData printerData = installed.FirstOrDefault(x => Utilities.IsEqualString(x.PrinterName, name));
                if (printerData != null)
                {
                    result.Add(printerData);
                }
            }
            return result;
        }

        /// <summary>
        /// ローカルと接続のすべての印刷キューのプリンタ情報
        /// </summary>
        private static IList<CDtPrinterData> getInstalledPrinters()
        {
            List<CDtPrinterData> printers = new List<CDtPrinterData>();
            // PrintServer with no arguments is the local one; it is disposed once both
            // enumerations have been turned into records.
            using (PrintServer printServer = new PrintServer())
            {
                addPrinters(printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local }), false, printers);
                // Queues from the connection enumeration are marked as shared.
                addPrinters(printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Connections }), true, printers);
            }
            return printers;
        }

        /// <summary>
        /// キューのプリンタ情報を加える
        /// </summary>
        private static void addPrinters(PrintQueueCollection i_queues, bool i_isShared, List<CDtPrinterData> io_printers)
        {
            foreach (PrintQueue queue in i_queues)
            {
                // Each queue is disposed right after its record is built, so nothing in the record
                // may depend on the live queue.
                using (queue)
                {
                    CDtPrinterData printerData = CreatePrinterData(queue, i_isShared);
                    if (printerData != null)
                    {
                        io_printers.Add(printerData);
                    }
                }
            }
        }

        #endregion

        #region プリンタの確認

        /// <summary>
        /// 既定のプリンタ名
        /// </summary>
        /// <returns>既定のプリンタ名（ない場合は空）</returns>
        public static string GetDefaultPrinter()
        {
            // A new PrinterSettings starts on the system default printer; if it is not the
            // default, the result is an empty string.
            PrinterSettings settings = new PrinterSettings();
            return settings.IsDefaultPrinter ? settings.PrinterName : string.Empty;
        }

        /// <summary>
        /// プリンタがインストールされているか
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>インストールされていれば true（名前なしは false）</returns>
        public static bool IsPrinterExist(string i_printerName)
        {
            if (string.IsNullOrEmpty(i_printerName))
            {
                return false;
            }
            // InstalledPrinters is queried again on each call, and names match case-insensitively.
            foreach (string installed in PrinterSettings.InstalledPrinters)
            {
                if (string.Equals(installed, i_printerName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 一覧のプリンタがインストールされているか
        /// </summary>
        /// <param name="i_printers">プリンタ一覧</param>
        /// <param name="i_isAll">true: すべてあれば true（空の一覧も true）。false: どれか1台あれば true</param>
        /// <returns>判定結果</returns>
        public static bool IsPrinterExist(IEnumerable<CDtPrinterData> i_printers, bool i_isAll)
        {
            if (i_printers == null)
            {
                // A null list is treated like an empty one: true when all printers must exist,
                // false when any one must.
                return i_isAll;
            }
            // Enumerable.All is true for an empty list and Any is false, so an empty list with
            // i_isAll true returns true.
            return i_isAll
                ? i_printers.All(x => IsPrinterExist(x.PrinterName))
                : i_printers.Any(x => IsPrinterExist(x.PrinterName));
        }

        /// <summary>
        /// ドライバーの種別
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>
        /// Fax: ファクスドライバー、Writer: ライタードライバー、UFR2System: デバイスSDKで監視できないドライバー、
        /// Printer: それ以外、None: プリンタがない
        /// </returns>
        public static DriverType CheckDriverTypeEx(string i_printerName)
        {
            if (!IsPrinterExist(i_printerName))
            {
                return DriverType.None;
            }

            // The Browser utility checks work on lists, so the single name is wrapped in a
            // one-element list.
            List<string> devices = new List<string> { i_printerName };
            IList<string> faxDevices = BrowserPrinterUtility.GetFaxDevices(devices);
            // The fax check comes first, so a fax driver is reported as Fax even if a later check
            // would also match.
            if (faxDevices != null && faxDevices.Count > 0)
            {
                return DriverType.Fax;
            }

            IList<string> validDevices = BrowserPrinterUtility.GetValidDriverDevices(devices);
            // An empty, non-null result means the printer was filtered out of the valid drivers
            // and is reported as Writer; a null result falls through to the trace check.
            if (validDevices != null && validDevices.Count == 0)
            {
                return DriverType.Writer;
            }

            DtDriverResult supported = CDtTracerUtility.CheckPrinterSupported(i_printerName);
            // Only these two trace results give UFR2System; any other result ends as Printer.
            if (supported == DtDriverResult.NotSupportedDriver || supported == DtDriverResult.CaptDriver)
            {
                return DriverType.UFR2System;
            }

            return DriverType.Printer;
        }

        /// <summary>
        /// カラー印刷できるプリンタか
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>カラーに対応していれば true</returns>
        public static bool IsSupportColor(string i_printerName)
        {
            PrinterSettings settings = new PrinterSettings();
            // An unknown name leaves IsValid false, so such a printer reports no colour support.
            settings.PrinterName = i_printerName;
            return settings.IsValid && settings.SupportsColor;
        }

        /// <summary>
        /// ステープルできるプリンタか
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>ステープルに対応していれば true</returns>
        public static bool IsSupportStaple(string i_printerName)
        {
            // Checking installation first avoids opening the print server for a name that cannot
            // match.
            if (!IsPrinterExist(i_printerName))
            {
                return false;
            }
            using (PrintServer printServer = new PrintServer())
            using (PrintQueue queue = findQueue(printServer, i_printerName))
            {
                if (queue == null)
                {
                    return false;
                }
                // A stapling value other than None or Unknown in the capability list means some
                // kind of stapling is possible.
                PrintCapabilities capabilities = queue.GetPrintCapabilities();
                return capabilities.StaplingCapability.Any(x => x != Stapling.None && x != Stapling.Unknown);
            }
        }

        /// <summary>
        /// 名前の一致する印刷キューを探す
        /// </summary>
        private static PrintQueue findQueue(PrintServer i_printServer, string i_printerName)
        {
            EnumeratedPrintQueueTypes[] types = new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections };
            // Local and connection queues are searched together, and the first name match,
            // compared case-insensitively, is returned; the result is null when none matches.
            return i_printServer.GetPrintQueues(types).FirstOrDefault(x => string.Equals(x.FullName, i_printerName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// デバイスを監視できないポートか
        /// </summary>
        /// <param name="i_portName">ポート名</param>
        /// <returns>ポート名がない、またはローカル・ファイル等のポートなら true</returns>
        public static bool IsNotSupportPortName(string i_portName)
        {
            // A missing port name counts as not monitorable.
            if (string.IsNullOrEmpty(i_portName))
            {
                return true;
            }
            // This is a prefix match ignoring case, so "USB001" and "lpt1:" are both unsupported
            // because they start with "USB" and "LPT".
            return NOT_SUPPORT_PORT_PREFIXES.Any(x => i_portName.StartsWith(x, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region 状態の比較

        /// <summary>
        /// 2つのジョブ状態のうち、表示で優先するほうを返す（停止 &gt; 送信中 &gt; 送信済み &gt; その他）
        /// </summary>
        /// <param name="i_current">これまでの状態</param>
        /// <param name="i_other">比べる状態</param>
        /// <returns>優先する状態</returns>
        public static DtJobState CompareJobStatus(DtJobState i_current, DtJobState i_other)
        {
            // A tie keeps i_current, so folding over a list keeps the first state of the highest
            // rank; for example, Executing against Pause gives Pause because 3 > 2.
            return (getJobStatusPriority(i_other) > getJobStatusPriority(i_current)) ? i_other : i_current;
        }

        /// <summary>
        /// ジョブ状態の優先度
        /// </summary>
        private static int getJobStatusPriority(DtJobState i_state)
        {
            // Any state not listed ranks 0 and so never replaces a listed one.
            switch (i_state)
            {
                case DtJobState.Pause:
                    return 3;
                case DtJobState.Executing:
                    return 2;
                case DtJobState.Completed:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 2つのデバイス状態のうち、表示で優先するほう（悪いほう）を返す
        /// </summary>
        /// <param name="i_current">これまでの状態</param>
        /// <param name="i_other">比べる状態</param>
        /// <returns>優先する状態</returns>
        public static DtDeviceStatus CompareDeviceStatus(DtDeviceStatus i_current, DtDeviceStatus i_other)
        {
            // The same rule as CompareJobStatus applies: only a strictly higher rank wins, so
            // Offline (5) against Warning (6) gives Warning.
            return (getDeviceStatusPriority(i_other) > getDeviceStatusPriority(i_current)) ? i_other : i_current;
        }

        /// <summary>
        /// デバイス状態の優先度（エラー &gt; 警告 &gt; オフライン &gt; 取得不可 &gt; 取得中 &gt; 印刷可 &gt; 監視なし）
        /// </summary>
        private static int getDeviceStatusPriority(DtDeviceStatus i_status)
        {
            // Unlisted states rank 0, below NotMonitor.
            switch (i_status)
            {
                case DtDeviceStatus.Error:
                    return 7;
                case DtDeviceStatus.Warning:
                    return 6;
                case DtDeviceStatus.Offline:
                    return 5;
                case DtDeviceStatus.Impossible:
                    return 4;
                case DtDeviceStatus.GettingStatus:
                    return 3;
                case DtDeviceStatus.Printable:
                    return 2;
                case DtDeviceStatus.NotMonitor:
                    return 1;
                default:
                    return 0;
            }
        }

        #endregion

        #region リモートUI

        /// <summary>
        /// デバイスのリモートUI（Webページ）を開く
        /// </summary>
        /// <param name="i_ipAddress">デバイスのIPアドレス（なしは何もしない）</param>
        public static void ShowRemoteUI(string i_ipAddress)
        {
            if (string.IsNullOrEmpty(i_ipAddress))
            {
                // The method name is built by reflection only for this log message.
                s_logger.LogWarning("no IP address for the remote UI at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                return;
            }
            try
            {
                // Process.Start with an http URL hands it to the system's default browser; the
                // address is inserted as given.
                Process.Start("http://" + i_ipAddress + "/");
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // A failure to start the browser is logged and swallowed, so the caller never sees
                // it.
                s_logger.LogErrorException(ex);
            }
        }

        #endregion
    }
}
