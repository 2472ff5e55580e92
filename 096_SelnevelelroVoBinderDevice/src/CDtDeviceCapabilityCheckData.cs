/*
 * Represents device capability check jobs (a check job, a suspend job and a completion
 * notification job) and the per-printer data they carry. It also reads a printer's level-2
 * information through the Win32 spooler calls OpenPrinter, GetPrinter and ClosePrinter. Each job
 * holds a job type and a CDtDeviceCapabilityCheckJobData. Cloning a job shares that data object
 * rather than copying it, so every clone sees the same IsValid and IsNotifiedCompletion state and
 * the same completion callback. The data object resolves the port and driver names lazily from the
 * printer name, asking the spooler the first time each property is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Device
{
    using Convert = System.Convert;
    using DT_PRINTER_INFO_2 = Selnevel.elroVo.DocumentModel.Common.CDtWin32ApiUtility.DT_PRINTER_INFO_2;
    /// <summary>
    /// デバイスケーパビリティ条件データ
    /// </summary>
    internal class CDtDeviceCapabilityConditionData
    {
        /// <summary>
        /// デバイスケーパビリティ識別子
        /// </summary>
        public DtDeviceCapabilityIdentifier DeviceCapabilityIdentifier { get; private set; }
        /// <summary>
        /// 条件
        /// </summary>
        public IList<object> Conditions { get; private set; }

        /// <summary>
        /// デバイスケーパビリティ条件データを使用してインスタンスを初期化する
        /// </summary>
        /// <param name="i_deviceCapabilityIdentifier">デバイスケーパビリティ識別子</param>
        /// <param name="i_conditions">条件</param>
        public CDtDeviceCapabilityConditionData(DtDeviceCapabilityIdentifier i_deviceCapabilityIdentifier, IList<object> i_conditions)
        {
            // Both values are stored as given, with no copy of the list, so later changes the
            // caller makes to that list are visible through Conditions.
            DeviceCapabilityIdentifier = i_deviceCapabilityIdentifier;
            Conditions = i_conditions;
        }
    }

    /// <summary>
    /// デバイスケーパビリティチェック作業ベース
    /// </summary>
    internal class CDtDeviceCapabilityCheckJobBase
    {
        #region メンバ変数

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeviceCapabilityCheckJobBase";

        #endregion

        #region プロパティ

        /// <summary>
        /// 作業種別を取得する
        /// </summary>
        public DtCacheCheckJobType JobType { get; private set; }

        /// <summary>
        /// デバイスケーパビリティチェック作業用データを取得する
        /// </summary>
        public CDtDeviceCapabilityCheckJobData DeviceCapabilityCheckJobData { get; private set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デバイスケーパビリティチェック作業ベースを使用してインスタンスを初期化する
        /// </summary>
        protected CDtDeviceCapabilityCheckJobBase()
        {
            // Only Clone and the derived parameterless constructors reach this constructor. It
            // leaves the job with JobType None and no job data, so the creator must fill both in
            // before the job is meaningful.
            JobType = DtCacheCheckJobType.None;
            DeviceCapabilityCheckJobData = null;
        }

        /// <summary>
        /// デバイスケーパビリティチェック作業ベースを使用してインスタンスを初期化する
        /// </summary>
        /// <param name="i_jobType">作業種別</param>
        /// <param name="i_deviceCapabilityCheckJobData">デバイスケーパビリティチェック用データ</param>
        public CDtDeviceCapabilityCheckJobBase(DtCacheCheckJobType i_jobType, CDtDeviceCapabilityCheckJobData i_deviceCapabilityCheckJobData)
        {
            try
            {
                // Start and end logging wrap every constructor and method in these classes. The
                // finally block writes the end entry even when the body throws.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0} : Argument2 = {1}", i_jobType, i_deviceCapabilityCheckJobData);

                JobType = i_jobType;
                DeviceCapabilityCheckJobData = i_deviceCapabilityCheckJobData;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        /// <summary>
        /// デバイスケーパビリティチェック作業ベースを複製する
        /// </summary>
        /// <returns>デバイスケーパビリティチェック作業ベース</returns>
        public virtual CDtDeviceCapabilityCheckJobBase Clone()
        {
            string l_logFuncName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            CDtDeviceCapabilityCheckJobBase l_jobBase = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(l_logFuncName);

                // The clone takes the same JobType and the same CDtDeviceCapabilityCheckJobData
                // reference, not a copy. The result is always exactly
                // CDtDeviceCapabilityCheckJobBase. A subclass that does not override Clone, such
                // as the suspend job, therefore comes back as a plain base job that keeps its
                // JobType and data but loses its own fields, for example SuspendID.
                l_jobBase = new CDtDeviceCapabilityCheckJobBase();
                l_jobBase.JobType = JobType;
                l_jobBase.DeviceCapabilityCheckJobData = DeviceCapabilityCheckJobData;
            }
            finally
            {
                // The end entry logs the return value, which is still null if creating the clone
                // threw.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", l_jobBase);
            }

            return l_jobBase;
        }

        /// <summary>
        /// このインスタンスの文字列表記を返す
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // The formatter receives alternating name and value arguments, and subclasses nest
            // this text under their "Base" entry.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "JobType", JobType,
                "DeviceCapabilityCheckJobData", DeviceCapabilityCheckJobData);
        }
    }

    /// <summary>
    /// デバイスケーパビリティチェック作業
    /// </summary>
    internal class CDtDeviceCapabilityCheckJob : CDtDeviceCapabilityCheckJobBase
    {
        #region メンバ変数

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeviceCapabilityCheckJob";

        #endregion

        #region プロパティ

        /// <summary>
        /// デバイスケーパビリティデータを取得/設定する
        /// </summary>
        public CDtDeviceCapabilityData DeviceCapabilityData { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デバイスケーパビリティチェック作業を使用してインスタンスを初期化する
        /// </summary>
        protected CDtDeviceCapabilityCheckJob() : base()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));

                // DeviceCapabilityData always starts as null. Callers attach it afterwards through
                // the public setter.
                DeviceCapabilityData = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// デバイスケーパビリティチェック作業を使用してインスタンスを初期化する
        /// </summary>
        /// <param name="i_deviceCapabilityCheckJobData">デバイスケーパビリティチェック用データ</param>
        public CDtDeviceCapabilityCheckJob(CDtDeviceCapabilityCheckJobData i_deviceCapabilityCheckJobData) : base(DtCacheCheckJobType.DeviceCacheCheck, i_deviceCapabilityCheckJobData)
        {
            // This constructor fixes JobType to DeviceCacheCheck, so every check job, including
            // each clone, gets that type whatever the caller passes.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));

                DeviceCapabilityData = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        /// <summary>
        /// デバイスケーパビリティチェック作業を複製する
        /// </summary>
        /// <returns>デバイスケーパビリティチェック作業ベース</returns>
        public override CDtDeviceCapabilityCheckJobBase Clone()
        {
            string l_logFuncName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            CDtDeviceCapabilityCheckJob l_job = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(l_logFuncName);

                // The base clone is used only to read the shared job data. The new job is built
                // through the public constructor, so its type comes from that constructor, not
                // from this instance.
                CDtDeviceCapabilityCheckJobBase l_jobBase = base.Clone();
                l_job = new CDtDeviceCapabilityCheckJob(l_jobBase.DeviceCapabilityCheckJobData);
                // A null DeviceCapabilityData stays null in the clone, so nothing is built for it.
                if (DeviceCapabilityData == null)
                {
                    l_job.DeviceCapabilityData = null;
                }
                else
                {
                    // Conditions is cast to Dictionary<DtAttribute, object>. An instance of any
                    // other type throws InvalidCastException here, before the clone is returned.
                    // Whether the dictionary is copied depends on the CDtDeviceCapabilityData
                    // constructor.
                    l_job.DeviceCapabilityData = new CDtDeviceCapabilityData(DeviceCapabilityData.DeviceCapabilityIdentifier, (Dictionary<DtAttribute, object>)DeviceCapabilityData.Conditions);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", l_job);
            }

            // Returned through the base return type. Callers that need DeviceCapabilityData must
            // cast back to CDtDeviceCapabilityCheckJob.
            return l_job;
        }

        /// <summary>
        /// このインスタンスの文字列表記を返す
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "DeviceCapabilityData", DeviceCapabilityData);
        }
    }

    /// <summary>
    /// デバイスケーパビリティチェック作業（停止）
    /// </summary>
    internal class CDtDeviceCapabilityCheckJobSuspend : CDtDeviceCapabilityCheckJobBase
    {
        #region メンバ変数

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeviceCapabilityCheckJobSuspend";

        #endregion

        #region プロパティ

        /// <summary>
        /// 停止IDを取得する
        /// </summary>
        public uint SuspendID { get; private set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デバイスケーパビリティチェック作業（停止）を使用してインスタンスを初期化する
        /// </summary>
        protected CDtDeviceCapabilityCheckJobSuspend() : base()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));

                // The protected parameterless path leaves SuspendID at 0 alongside the base
                // defaults of JobType None and no job data.
                SuspendID = 0;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// デバイスケーパビリティチェック作業（停止）を使用してインスタンスを初期化する
        /// </summary>
        /// <param name="i_suspendID">停止ID</param>
        public CDtDeviceCapabilityCheckJobSuspend(uint i_suspendID) : base(DtCacheCheckJobType.Suspend, new CDtDeviceCapabilityCheckJobData())
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0}", i_suspendID);

                // The base receives a freshly built default data object with an empty printer name
                // and GroupID uint.MaxValue. PortName and DriverName on it therefore return null
                // without calling the spooler.
                SuspendID = i_suspendID;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        /// <summary>
        /// このインスタンスの文字列表記を返す
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // SuspendID is appended to the base text so suspend jobs can be told apart in the log.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "SuspendID", SuspendID);
        }
    }

    /// <summary>
    /// デバイスケーパビリティチェック作業（通知完了）
    /// </summary>
    internal class CDtDeviceCapabilityCheckJobNotifyCompletion : CDtDeviceCapabilityCheckJobBase
    {
        #region メンバ変数

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeviceCapabilityCheckJobNotifyCompletion";

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デバイスケーパビリティチェック作業（通知完了）を使用してインスタンスを初期化する
        /// </summary>
        public CDtDeviceCapabilityCheckJobNotifyCompletion()
        {
            // No base constructor is named here, so the protected base() runs. A notification job
            // created this way has JobType None and null job data.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// デバイスケーパビリティチェック作業（通知完了）を使用してインスタンスを初期化する
        /// </summary>
        /// <param name="i_deviceCapabilityCheckJobData">デバイスケーパビリティチェック用データ</param>
        public CDtDeviceCapabilityCheckJobNotifyCompletion(CDtDeviceCapabilityCheckJobData i_deviceCapabilityCheckJobData) : base(DtCacheCheckJobType.NotifyCompletion, i_deviceCapabilityCheckJobData)
        {
            // The job data passed in is usually the same object the check jobs hold, so the
            // notification can reach the shared completion callback.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        /// <summary>
        /// このインスタンスの文字列表記を返す
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Only the base text is produced, because this class adds no state of its own.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString());
        }
    }

    /// <summary>
    /// デバイスケーパビリティチェック作業用データ
    /// </summary>
    internal class CDtDeviceCapabilityCheckJobData
    {
        #region メンバ変数

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeviceCapabilityCheckJobData";


        /// <summary>
        /// 通知完了処理デリゲート
        /// </summary>
        private Action<bool> m_notifyCompletionDelegate;

        #endregion

        #region プロパティ

        /// <summary>
        /// プリンタ名を取得する
        /// </summary>
        public string PrinterName { get; private set; }

        /// <summary>
        /// ポート名を取得する
        /// </summary>
        public string PortName
        {
            get
            {
                // The spooler lookup runs only while the cached value is null and a printer name
                // exists. With an empty or null PrinterName the property returns null and never
                // touches the spooler.
                if (_portName == null && !string.IsNullOrEmpty(PrinterName))
                {
                    // Each property makes its own GetPrinterInfo call, so reading both PortName
                    // and DriverName opens the printer twice. If the lookup fails, the returned
                    // structure is the one created at the start of GetPrinterInfo, so if its field
                    // is null the cache stays null and the next read tries again.
                    _portName = GetPrinterInfo(PrinterName).pPortName;
                }
                return _portName;
            }
        }
        /// <summary>
        /// A null value means not yet looked up, or the last lookup gave no port name. An empty
        /// string would be kept as a cached answer.
        /// </summary>
        private string _portName = null;

        /// <summary>
        /// ドライバ名を取得する
        /// </summary>
        public string DriverName
        {
            get
            {
                // Uses the same lazy rule as PortName, with a separate cache and a separate
                // spooler call.
                if (_driverName == null && !string.IsNullOrEmpty(PrinterName))
                {
                    _driverName = GetPrinterInfo(PrinterName).pDriverName;
                }
                return _driverName;
            }
        }
        /// <summary>
        /// Null means not yet looked up, or the last lookup gave no driver name.
        /// </summary>
        private string _driverName = null;

        /// <summary>
        /// グループIDを取得する
        /// </summary>
        public uint GroupID { get; private set; }

        /// <summary>
        /// 有効かどうかを取得/設定する
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// 通知完了処理デリゲートを取得する
        /// </summary>
        public Action<bool> NotifyCompletionDelegate
        {
            get
            {
                // Every read of this property creates a new wrapper delegate, so two reads never
                // return delegates that compare equal. All wrappers still act on this one
                // instance.
                Action<bool> l_delegate = delegate(bool checkResult)
                {
                    // A null callback, as with the default constructor, is skipped. The completion
                    // flag below is still set.
                    if (m_notifyCompletionDelegate != null) m_notifyCompletionDelegate(checkResult);

                    // The flag is set only after the callback returns. If the callback throws,
                    // IsNotifiedCompletion stays false. Because cloned jobs share this data
                    // object, a notification through any of them marks all of them.
                    IsNotifiedCompletion = true;
                };

                return l_delegate;
            }
        }

        /// <summary>
        /// 通知完了済みかどうかを取得する
        /// </summary>
        public bool IsNotifiedCompletion { get; private set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デバイスケーパビリティチェック作業用データを使用してインスタンスを初期化する
        /// </summary>
        public CDtDeviceCapabilityCheckJobData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));

                // The default data has no printer, so the lazy port and driver lookups stay
                // inactive.
                PrinterName = string.Empty;
                // GroupID defaults to uint.MaxValue here, while the other constructor takes it
                // from the caller.
                GroupID = uint.MaxValue;
                IsValid = true;
                m_notifyCompletionDelegate = null;
                IsNotifiedCompletion = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// デバイスケーパビリティチェック作業用データを使用してインスタンスを初期化する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_groupID">グループID</param>
        /// <param name="i_notifyCompletionDelegate">通知完了処理デリゲート</param>
        public CDtDeviceCapabilityCheckJobData(string i_printerName, uint i_groupID, Action<bool> i_notifyCompletionDelegate)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_printerName, i_groupID, i_notifyCompletionDelegate);


                // The printer name is stored as given without checks. A null or empty name turns
                // off the lazy port and driver lookups.
                PrinterName = i_printerName;
                GroupID = i_groupID;
                m_notifyCompletionDelegate = i_notifyCompletionDelegate;
                IsValid = true;
                IsNotifiedCompletion = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #endregion

        /// <summary>
        /// このインスタンスの文字列表記を返す
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Reading NotifyCompletionDelegate here builds a new wrapper each time, so the log
            // shows a delegate object rather than the stored callback.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "PrinterName", PrinterName,
                "GroupID", GroupID,
                "IsValid", IsValid,
                "NotifyCompletionDelegate", NotifyCompletionDelegate,
                "IsNotifiedCompletion", IsNotifiedCompletion);
        }

        // その他 ////////////////////////////////////////////////////////////////

        /// <summary>
        /// プリンタ情報を取得する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>プリンタ情報</returns>
        internal static DT_PRINTER_INFO_2 GetPrinterInfo(string i_printerName)
        {
            // The handle filled by OpenPrinter. It stays IntPtr.Zero if opening fails, and the
            // finally block closes it only when it is non-zero.
            IntPtr l_hPrinter = IntPtr.Zero;

            IntPtr l_ptrPrinterBuffer = IntPtr.Zero;

            // This is the value returned on any failure. Callers get it back unfilled rather than
            // an exception.
            DT_PRINTER_INFO_2 l_printerInfo = new DT_PRINTER_INFO_2();

            try
            {
                // プリンタ接続が行えたか。
                bool l_isError = false;

                //プリンタのハンドルを取得します
                Boolean l_isSuccess = NativeMethods.OpenPrinter(i_printerName, out l_hPrinter, IntPtr.Zero);

                // Both a false result and a zero handle count as failure. The later steps are then
                // skipped through l_isError.
                if (l_isSuccess == false || l_hPrinter == IntPtr.Zero)
                {
                    // 失敗
                    l_isError = true;

                    // 失敗原因を取得
                    int l_errCode = Marshal.GetLastWin32Error();

                    // The exception built from the error code is only logged, never thrown. A
                    // plain message with the raw code is written when no exception is produced.
                    Exception l_apiException = CDtWin32ApiUtility.GetWin32ApiException(l_errCode, "OpenPrinter", true);

                    if (l_apiException != null)
                    {
                        CDtDefines.LOGGER.LogError(l_apiException.Message);
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogError("OpenPrinter()に失敗 : LastError={0}", l_errCode);
                    }
                }

                // プリンタ情報の取得で必要なサイズを取得します
                uint l_needSize = 0;
                // This first GetPrinter call passes no buffer and zero size, so it serves as a
                // size query. Its boolean result is not checked; only a returned required size of
                // 0 counts as failure.
                if (l_isError == false)
                {
                    //プリンタ情報を取得します
                    l_isSuccess = NativeMethods.GetPrinter(l_hPrinter, 2, IntPtr.Zero, 0, out l_needSize);
                    if (l_needSize == 0)
                    {
                        // 失敗
                        l_isError = true;

                        // 失敗原因を取得
                        int l_errCode = Marshal.GetLastWin32Error();

                        // Failures are logged in the same way as the OpenPrinter failure, and the
                        // method goes on to return the unfilled structure.
                        Exception l_apiException = CDtWin32ApiUtility.GetWin32ApiException(l_errCode, "GetPrinter", true);

                        if (l_apiException != null)
                        {
                            CDtDefines.LOGGER.LogError(l_apiException.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("GetPrinter()に失敗 : LastError={0}", l_errCode);
                        }
                    }
                }

                // 再度プリンタ情報を取得
                if (l_isError == false)
                {
                    // The buffer is twice the reported size, for example 1200 needed gives 2400
                    // bytes allocated and passed as the buffer size. Convert.ToInt32 throws
                    // OverflowException if the reported size exceeds int.MaxValue.
                    int l_allocSize = Convert.ToInt32(l_needSize) * 2;
                    l_ptrPrinterBuffer = Marshal.AllocHGlobal(l_allocSize);

                    //プリンタ情報を取得します
                    l_isSuccess = NativeMethods.GetPrinter(l_hPrinter, 2, l_ptrPrinterBuffer, (uint)l_allocSize, out l_needSize);

                    // On the second call both a false result and a zero size count as failure. In
                    // that case the buffer is never read.
                    if (l_isSuccess == false || l_needSize == 0)
                    {
                        // 失敗
                        l_isError = true;

                        // 失敗原因を取得
                        int l_errCode = Marshal.GetLastWin32Error();

                        Exception l_apiException = CDtWin32ApiUtility.GetWin32ApiException(l_errCode, "GetPrinter", true);

                        if (l_apiException != null)
                        {
                            CDtDefines.LOGGER.LogError(l_apiException.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("GetPrinter()に失敗 : LastError={0}", l_errCode);
                        }
                    }
                }

                // 成功時はプリンタ情報を作る
                if (l_isError == false)
                {
                    // PtrToStructure copies the level-2 data out of the buffer into managed
                    // fields. The string values used by PortName and DriverName therefore stay
                    // valid after the buffer is freed below.
                    l_printerInfo = (DT_PRINTER_INFO_2)Marshal.PtrToStructure(l_ptrPrinterBuffer, typeof(DT_PRINTER_INFO_2));
                }
            }
            finally
            {
                // Cleanup runs on every path, including exceptions. The printer handle is closed
                // here whenever opening gave one, even if a later GetPrinter step failed.
                if (l_hPrinter != IntPtr.Zero)
                {
                    // プリンタを閉じる。
                    bool l_isSuccess = NativeMethods.ClosePrinter(l_hPrinter);

                    // A failed close is only logged. It never changes the result returned to the
                    // caller.
                    if (l_isSuccess == false)
                    {
                        // 失敗原因を取得。
                        int l_errorCode = Marshal.GetLastWin32Error();

                        // The error is logged in the same way as the other spooler failures, and
                        // nothing is thrown from the finally block.
                        Exception l_apiException = CDtWin32ApiUtility.GetWin32ApiException(l_errorCode, "ClosePrinter", false);

                        if (l_apiException != null)
                        {
                            CDtDefines.LOGGER.LogError(l_apiException.Message);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogError("ClosePrinter()に失敗 : LastError={0}", l_errorCode);
                        }
                    }
                }

                // バッファを開放
                if (l_ptrPrinterBuffer != IntPtr.Zero)
                {
                    // The unmanaged buffer exists only when the second GetPrinter step was
                    // reached, and it is released on every path.
                    Marshal.FreeHGlobal(l_ptrPrinterBuffer);
                }
            }

            // This is either the filled structure from the spooler or the unfilled one created at
            // the start, so callers cannot tell failure apart from empty fields.
            return l_printerInfo;
        }
    }
}
