using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.License.LicenseManager
{
    /// <summary>
    /// Shared constants for the licence module. A mutex name is PREFIX_MUTEX_NAME plus a component
    /// suffix. WMI_CIMV2_NAMESPACE points at the local machine. MONITOR_FILENAME is compared with
    /// the Win32_Process Name property, which carries the ".exe" extension. Logger is created once,
    /// when this type is initialised, and every class here writes through it.
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// ロギング時のパス名に利用するモジュール名
        /// </summary>
        public const string MODULE_ID = "LicManager";
        /// <summary>
        /// iW3-DT SPSCertificate.exeファイル名
        /// </summary>
        public const string SPSCERTIFICATE_NAME = "SPSCertificate.exe";
        /// <summary>
        /// iW5-DT SPSCertificate.exeのタスクトレイ(実行ファイル)のパス。
        /// </summary>
        public const string CERT_EXE_PATH = @"SPS";
        /// <summary>
        /// iW5-DT SPSCert.binのファイルパス。
        /// </summary>
        public const string CERT_FILE_PATH = @"SPSCert";
        /// <summary>
        /// iW3-DT SPSCertificate.exeのタスクトレイ(実行ファイル)のパス。
        /// </summary>
        public const string CERT_LITE_EXE_PATH = @"SPSL";
        /// <summary>
        /// iW3-DT SPSCert.binのファイルパス。
        /// </summary>
        public const string CERT_LITE_FILE_PATH = @"SPSCertL";
        /// <summary>
        /// Mutex Name
        /// </summary>
        public const string PREFIX_MUTEX_NAME = "Mutex_iWDesktop_Licensing_";
        /// <summary>
        /// ãƒ©ã‚¤ã‚»ãƒ³ã‚¹é–‹å§‹æ—¥æ™‚ã®{ãƒ©ã‚¤ã‚»ãƒ³ã‚¹é–‹å§‹æ—¥æ™‚}NULLæ™‚ã®åˆæœŸå€¤ã§ã™ã€‚
        /// </summary>
        public const string LICENSE_LIMIT_DEFAULT_VALUE = "0";
        /// <summary>
        /// Lic¥ƒXƒeLë—p Limit‚̉Šú’l
        /// </summary>
        public const string LICENSE_LIMIT_PERMANENT = "permanent";
        /// <summary>
        /// プロセスファイル名
        /// </summary>
        public const string MONITOR_FILENAME = "elroVo.TaskTray.PrinterMonitor.exe";
        /// <summary>
        /// WMI用のCimv2ネーム
        /// </summary>
        public const string WMI_CIMV2_NAMESPACE = @"\\.\Root\CIMV2";
        /// <summary>
        /// WMIクエリ
        /// </summary>
        public const string WMI_PROCESS_QUERY = "Select * From Win32_Process";
        /// <summary>
        /// WMI検索プロパティ：プロセス名
        /// </summary>
        public const string WMI_PROCESS_PROPERTY_NAME = "Name";
        /// <summary>
        /// WMI検索プロパティ：プロセスID
        /// </summary>
        public const string WMI_PROCESS_PROPERTY_PROCESSID = "ProcessId";
        /// <summary>
        /// WMI検索メソッド：ユーザー取得
        /// </summary>
        public const string WMI_PROCESS_METHOD_GETOWNER = "GetOwner";
        /// <summary>
        /// ロガー
        /// </summary>
        public static readonly CIwLogger Logger = CIwLogManager.GetLogger(CDtDefines.MODULE_ID);
    }
}
