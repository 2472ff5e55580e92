using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// DT_PRINTER_INFO_2
    /// </summary>
    [StructLayout (LayoutKind.Sequential, CharSet=CharSet.Unicode)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1049:TypesThatOwnNativeResourcesShouldBeDisposable")]
    internal struct DT_PRINTER_INFO_2
    {
        /// <summary>
        /// サーバ名
        /// </summary>
        public string pServerName;
        /// <summary>
        /// プリンタ名
        /// </summary>
        public string pPrinterName;
        /// <summary>
        /// 共有名
        /// </summary>
        public string pShareName;
        /// <summary>
        /// ポート名
        /// </summary>
        public string pPortName;
        /// <summary>
        /// ドライバ名
        /// </summary>
        public string pDriverName;
        /// <summary>
        /// コメント
        /// </summary>
        public string pComment;
        /// <summary>
        /// 設置場所
        /// </summary>
        public string pLocation;
        /// <summary>
        /// デバイスモード
        /// </summary>
        public IntPtr pDevMode;
        /// <summary>
        /// セパレートページファイル
        /// </summary>
        public string pSepFile;
        /// <summary>
        /// プリントプロセッサ
        /// </summary>
        public string pPrintProcessor;
        /// <summary>
        /// データタイプ
        /// </summary>
        public string pDatatype;
        /// <summary>
        /// プリントプロセッサパラメータ
        /// </summary>
        public string pParameters;
        /// <summary>
        /// セキュリティ記述子
        /// </summary>
        public IntPtr pSecurityDescriptor;
        /// <summary>
        /// 属性
        /// </summary>
        public UInt32 attributes;
        /// <summary>
        /// 優先度
        /// </summary>
        public UInt32 priority;
        /// <summary>
        /// Default priority given to each new job. Keep this field between priority and startTime:
        /// with sequential layout, the field order must match the spooler's native structure, and
        /// moving any field breaks marshaling.
        /// </summary>
        public UInt32 defaultPriority;
        /// <summary>
        /// 使用時間（開始）
        /// </summary>
        public UInt32 startTime;
        /// <summary>
        /// 使用時間（終了）
        /// </summary>
        public UInt32 untilTime;
        /// <summary>
        /// ステータス
        /// </summary>
        public UInt32 status;
        /// <summary>
        /// ジョブ数
        /// </summary>
        public UInt32 cJobs;
        /// <summary>
        /// 平均印刷判数
        /// </summary>
        public UInt32 averagePPM;

        /// <summary>
        /// A struct constructor must assign every field before it returns, so add an assignment
        /// here whenever a field is added. Strings marshal as UTF-16 because of CharSet.Unicode, so
        /// pass this struct only to the wide-character spooler calls.
        /// </summary>
        public DT_PRINTER_INFO_2(
            string i_pServerName,       // サーバ名
            string i_pPrinterName,      // プリンタ名
            string i_pShareName,        // 共有名
            string i_pPortName,         // ポート名
            string i_pDriverName,       // ドライバ名
            string i_pComment,          // コメント
            string i_pLocation,         // 設置場所
            IntPtr i_pDevMode,          // デバイスモード
            string i_pSepFile,          // セパレートページファイル
            string i_pPrintProcessor,   // プリントプロセッサ
            string i_pDatatype,         // データタイプ
            string i_pParameters,       // プリントプロセッサパラメータ
            IntPtr i_pSecurityDescriptor,   // セキュリティ記述子
            UInt32 i_attributes,        // 属性
            UInt32 i_priority,          // 優先度
            UInt32 i_defaultPriority,   
            UInt32 i_startTime,     // 使用時間（開始）
            UInt32 i_untilTime,     // 使用時間（終了）
            UInt32 i_status,        // ステータス
            UInt32 i_cJobs,         // ジョブ数
            UInt32 i_averagePPM		// 平均印刷判数
            )
        {
            this.pServerName = i_pServerName;
            this.pPrinterName = i_pPrinterName;
            this.pShareName = i_pShareName;
            this.pPortName = i_pPortName;
            this.pDriverName = i_pDriverName;
            this.pComment = i_pComment;
            this.pLocation = i_pLocation;
            // Only the address is stored. The DEVMODE memory must stay valid while this struct is
            // in use, and nothing here frees it, so the caller keeps ownership. The same applies
            // to pSecurityDescriptor.
            this.pDevMode = i_pDevMode;
            this.pSepFile = i_pSepFile;
            this.pPrintProcessor = i_pPrintProcessor;
            this.pDatatype = i_pDatatype;
            this.pParameters = i_pParameters;
            this.pSecurityDescriptor = i_pSecurityDescriptor;
            this.attributes = i_attributes;
            this.priority = i_priority;
            this.defaultPriority = i_defaultPriority;
            // The spooler counts startTime and untilTime in minutes past midnight UTC. For
            // example, 540 means 09:00.
            this.startTime = i_startTime;
            this.untilTime = i_untilTime;
            this.status = i_status;
            this.cJobs = i_cJobs;
            this.averagePPM = i_averagePPM;
        }
    }
}
