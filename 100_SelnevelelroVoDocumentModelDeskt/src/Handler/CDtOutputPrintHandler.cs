/*
 * Coordinates one output print job for a binder document. It builds a device for the job and the
 * prepress list, then runs a chain of confirmation checks that report to a caller-supplied event
 * handler and may rewrite print settings through the conflict and print-settings handlers. Print
 * then drives the outputter and blocks until its result event fires. InitializePrint must run
 * before Print, because Print and most checks read the prepress list and job device it creates;
 * FinalizePrint releases both and resets the per-job flags. Printer-property dialogs, department
 * account checks and page-number conversion work on the same shared state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections.ObjectModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Output;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.Binder.PrinterProperty;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    using NativeMethods = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility.NativeMethods;
    /// <summary>
    /// ドキュメントモデル出力印刷処理で使用されるハンドラです。
    /// </summary>
    internal class CDtOutputPrintHandler : IDisposable
    {
        /// <summary>
        /// Prefix joined with each method name to build the METHOD_NAME strings that every logged
        /// method passes to the logger's start and end calls.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOutputPrintHandler";
        /// <summary>
        /// Device built for this print job by createPrintDevice and disposed by deletePrintDevice.
        /// It is null before InitializePrint and after FinalizePrint, and PrintDevice then falls
        /// back to the binder file's current device.
        /// </summary>
        private CDtDevice _printDevice;
        internal CDtDevice PrintDevice
        {
            get
            {
                // With no job device, callers get the binder's current device. Calls made through
                // PrintDevice at such a time, such as SetCopies from InitializeDeviceCopies, act
                // on that device rather than on a private clone.
                if (this._printDevice == null)
                {
                    return m_outputHandler.BinderFile.CurrentDevice;
                }
                return this._printDevice;
            }
        }

        /// <summary>
        /// Created unsignalled by Print just before output starts and set by
        /// printResultEventHandler when the outputter reports its result. Print blocks on it, so
        /// Print returns only after that handler has run. Dispose closes whatever event is still
        /// held.
        /// </summary>
        private AutoResetEvent m_outputEndEvent = null;
        /// <summary>
        /// The four handler references are set by the constructor and cleared by Dispose. The
        /// methods here read them without null checks, so these members are not meant to be called
        /// after Dispose.
        /// </summary>
        private CDtOutputHandler m_outputHandler = null;
        private CDtConflictHandler m_conflictHandler = null;
        private CDtVariableHandler m_variableHandler = null;
        private CDtPrintSettingsHandler m_printSettingsHandler = null;
        /// <summary>
        /// Prepress pages for the current print range. InitializePrint creates it for the whole
        /// document, and each confirmation that changes settings rebuilds it for the print range.
        /// checkPrintPageAllMonochrome throws InvalidOperationException while it is null; the other
        /// readers iterate it directly.
        /// </summary>
        private ReadOnlyCollection<CDtPrepress> m_printPrepressList = null;

        /// <summary>
        /// Raised by ChangeDevModeFromPrinterProperty when the binder is in application mode.
        /// isCheckDeviceLimitCapability reads it, and both InitializePrint and FinalizePrint clear
        /// it.
        /// </summary>
        private bool _isChangedDriverMode = false;
        public bool IsChangedDriverMode { get { return this._isChangedDriverMode; } }
        /// <summary>
        /// True after the printer-property adaptor's update callback received a device mode, false
        /// after it received null. While this is true and the driver-mode flag is false,
        /// isCheckDeviceLimitCapability makes Print skip the device limit checks.
        /// </summary>
        private bool m_isClickOKPrinterPropertyDialog = false;

        private CDtChangeIwbEventArgs _printChangeEventArgs;
        public CDtChangeIwbEventArgs PrintChangeEventArgs
        {
            get
            {
                return this._printChangeEventArgs;
            }
            // Assignments accumulate rather than replace. The first value is stored and marked as
            // changed by output print, and later values are merged into it, so the changes of
            // several conflict resolutions in one job collect in one object. The first assigned
            // value must not be null, because the flag is set on it directly. Only FinalizePrint
            // resets the field to null.
            internal set
            {
                if (this._printChangeEventArgs != null)
                {
                    this._printChangeEventArgs.Merge(value);
                }
                else
                {
                    this._printChangeEventArgs = value;
                    this._printChangeEventArgs.IsChangedSettingsByOutputPrint = true;
                }
            }
        }

        /// <summary>
        /// Created once per handler and passed to every adaptor that GetPrinterPropertyAdaptor
        /// creates; Dispose releases it.
        /// </summary>
        private CDtPrinterPropertyDialog m_propertyDialog;

        /// <summary>
        /// Guards Dispose(bool) so that resources are released at most once.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// <see cref="CDtOutputPrintHandler"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        private CDtOutputPrintHandler()
        {
        }

        /// <summary>
        /// <see cref="CDtOutputPrintHandler"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_outputHandler">出力ハンドラ</param>
        /// <param name="i_conflictHandler">競合ハンドラ</param>
        /// <param name="i_variableHandler">Variable機能ハンドラ</param>
        /// <param name="i_printSettingsHandler">印刷設定ハンドラ</param>
        internal CDtOutputPrintHandler(
                CDtOutputHandler i_outputHandler,
                CDtConflictHandler i_conflictHandler,
                CDtVariableHandler i_variableHandler,
                CDtPrintSettingsHandler i_printSettingsHandler)
        {
            // Each method builds its log name this way and pairs a start entry with an end entry
            // written in finally, so the end entry is logged even when the method throws.
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0}", i_outputHandler);
                // All four handlers are required. The checks run before any field is assigned, so
                // ArgumentNullException is raised before the instance holds any collaborator.
                if (i_outputHandler == null)
                    throw new ArgumentNullException("i_outputHandler");
                if (i_conflictHandler == null)
                    throw new ArgumentNullException("i_conflictHandler");
                if (i_variableHandler == null)
                    throw new ArgumentNullException("i_variableHandler");
                if (i_printSettingsHandler == null)
                    throw new ArgumentNullException("i_printSettingsHandler");

                m_outputHandler = i_outputHandler;
                m_conflictHandler = i_conflictHandler;
                m_variableHandler = i_variableHandler;
                m_printSettingsHandler = i_printSettingsHandler;

                // The job device, end event and prepress list stay null here; InitializePrint and
                // Print create them later.
                _printDevice = null;
                m_outputEndEvent = null;

                this._isChangedDriverMode = false;
                this.m_isClickOKPrinterPropertyDialog = false;

                this._printChangeEventArgs = null;

                // The property dialog is the only disposable object created by the constructor,
                // and Dispose releases it.
                m_propertyDialog = new CDtPrinterPropertyDialog();

                m_printPrepressList = null;

                m_disposed = false;
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 示された <see cref="System.String"/> を取得します。
        /// </summary>
        /// <returns>現在の <see cref="System.String"/></returns>
        public override string ToString()
        {
            // Logs the job device field itself, not the PrintDevice fallback, together with the
            // pending change arguments and the driver-mode flag.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                    "Base: {0}",
                    base.ToString(),
                    "PrintDevice", _printDevice,
                    "PrintChangeEventArgs", _printChangeEventArgs,
                    "IsChangedDriverMode", _isChangedDriverMode);
        }

        #region IDisposable メンバ

        /// <summary>
        /// リソースの解放を行います。
        /// </summary>
        public void Dispose()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);
                // マネージドリソースとアンマネージドリソースの解放を行います。
                Dispose(true);
                // ガベージコレクションがファイナライザを呼ばないようにします。
                GC.SuppressFinalize(this);
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME); }
        }

        #endregion

        /// <summary>
        /// リソースの解放処理(共通処理)を行います
        /// </summary>
        /// <param name="i_disposing">マネージドリソースを解放する場合はtrue、アンマネージドリソースを解放する場合はfalse。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose");
            try
            {
                // ログを記録する
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_disposing);
                // マネージドリソースとアンマネージドリソースの解放を行う
                if (!m_disposed)
                {
                    // Members are released only on the explicit Dispose path. m_disposed is set in
                    // either case, so a second call does nothing.
                    if (i_disposing)
                    {
                        if (m_propertyDialog != null)
                        {
                            // The dialog and end event are released first, then the job device.
                            // The handler references are dropped last, because deletePrintDevice
                            // runs while they are still set.
                            m_propertyDialog.Dispose();
                            m_propertyDialog = null;
                        }

                        if (m_outputEndEvent != null)
                        {
                            // Print does not close the end event after its wait, so the event of
                            // the last job is closed here.
                            m_outputEndEvent.Close();
                            m_outputEndEvent = null;
                        }
                        // 印刷用デバイスを解放
                        deletePrintDevice();

                        // 解放処理
                        m_conflictHandler = null;
                        m_printSettingsHandler = null;
                        m_variableHandler = null;
                        m_outputHandler = null;
                    }
                    m_disposed = true;
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 印刷処理を行います。
        /// </summary>
        /// <param name="i_printProcessInfo">印刷処理情報</param>
        /// <param name="i_cancellationToken">印刷出力処理のキャンセル要求通知</param>
        /// <returns>出力結果情報</returns>
        internal CDtOutputResult Print(CDtPrintProcessInfo i_printProcessInfo, CancellationToken i_cancellationToken)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Print");
            CDtOutputResult result = null;

            try
            {
                // Print expects InitializePrint to have built the job device and prepress list. It
                // runs the confirmation chain chosen by the check type, asks for a final Confirm,
                // and then prints and waits for the outputter's result.
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", i_printProcessInfo, i_cancellationToken);

                if (i_printProcessInfo == null)
                    throw new ArgumentNullException("i_printProcessInfo");

                // 印刷前処理
                CDtDefines.LOGGER.LogPerformanceStart("#PrintPerformance : PrintReady");
                // The requested copy count is written to the device only when it differs from the
                // current value.
                if (PrintDevice.GetCopies() != i_printProcessInfo.Copies)
                {
                    PrintDevice.SetCopies(i_printProcessInfo.Copies);
                }

                CDtOutputSettingEventArgs e = null;
                // The check type chooses the confirmation chain. Output runs the device-capability
                // checks; CommandLine first shows the command-line settings prompt and may load a
                // device mode file. Any other value is rejected with ArgumentException, so e is
                // never null below.
                if (i_printProcessInfo.OutputSettingCheckType == DtOutputSettingCheckType.Output)
                {
                    // Output印刷時の印刷確認処理
                    e = resolveOutputSettingsForDeviceCapability(
                                i_printProcessInfo.PrintRange,
                                i_printProcessInfo.Copies,
                                i_printProcessInfo.CheckOutputSettingsMethod);
                }
                else if (i_printProcessInfo.OutputSettingCheckType == DtOutputSettingCheckType.CommandLine)
                {
                    // コマンドラインのフィル実行時の印刷確認処理
                    e = resolveOutputSettingsForAlreadyConflicted(
                                i_printProcessInfo.PrintRange,
                                i_printProcessInfo.Copies,
                                i_printProcessInfo.CheckOutputSettingsMethod);
                }
                else
                {
                    throw new ArgumentException("予期しない確認形式が指定されています." + i_printProcessInfo.OutputSettingCheckType.ToString());
                }

                // The final Confirm prompt is raised only when every earlier check left Continue
                // true. It carries the job device's current device mode handle, and the callback
                // can still clear Continue to abort.
                if (e.Continue == true)
                {
                    // 印刷実行の確認を行う
                    e.OutputSettingType = DtOutputSettingType.Confirm;
                    e.DevMode = PrintDevice.DevMode.GetDevMode();
                    i_printProcessInfo.CheckOutputSettingsMethod(this, e);
                }
                CDtDefines.LOGGER.LogPerformanceEnd("#PrintPerformance : PrintReady");

                CDtDefines.LOGGER.LogPerformanceStart("#PrintPerformance : PrintMain");

                // Continue now reflects all prompts. When it is false, a Cancel result is returned
                // and no outputter is created.
                if (e.Continue)
                {
                    // 出力実施ハンドラを生成
                    m_outputHandler.Outputter = new CDtOutputter(m_outputHandler.BinderFile, m_printPrepressList);

                    // 印刷処理用メソッドをコール
                    if (i_cancellationToken.IsCancellationRequested == false)
                    {
                        // キャンセル要求通知登録
                        using (i_cancellationToken.Register(cancel))
                        {
                            m_outputHandler.Outputter.Device = PrintDevice;
                            m_outputHandler.Outputter.PrintingOption.AnnotationOption = i_printProcessInfo.IsOutputAnnotation;
                            m_outputHandler.Outputter.PrintingOption.ImageResolution = i_printProcessInfo.ImageResolution;
                            // アノテーション印刷パラメータの設定
                            bool isOutputOutsidePageAnnoation = checkOutputOutsidePageAnnoation(i_printProcessInfo);
                            m_outputHandler.Outputter.PrintingOption.IsOutputOutsidePageAnnoation = isOutputOutsidePageAnnoation;
                            m_outputHandler.Outputter.PrintCancelEventName = i_printProcessInfo.CancelEventName;
                            m_outputHandler.Outputter.SetVariableRecordIndexList(i_printProcessInfo.VariableRecordIndexList);
                            // The manuscript options are computed right before printing, from
                            // settings and prepress pages that the confirmation steps may have
                            // rewritten.
                            m_outputHandler.Outputter.ManuscriptPrintOption.IsManuscriptPrint = this.isManuscriptPrint(i_printProcessInfo);
                            m_outputHandler.Outputter.ManuscriptPrintOption.IsFitPrintableArea = this.IsFitPrintableArea();
                            // One entry per document page, keyed by running page index across
                            // chapters.
                            Dictionary<int, CDtManuscriptPrintSettings> dicManuscriptPrintSettings = getManuscriptPrintSettings();
                            m_outputHandler.Outputter.SetManuscriptPrintSettingsList(dicManuscriptPrintSettings);
                            // The result handler must be attached before printing starts, because
                            // it alone sets the end event that the wait below depends on.
                            m_outputHandler.Outputter.ResultEventHandler += printResultEventHandler;
                            m_outputHandler.Outputter.CheckContinueEventHandler += i_printProcessInfo.CheckOutputContinueMethod;
                            // The invalid-font handler is attached only when variable records were
                            // selected; a null or empty record list skips it.
                            if ((i_printProcessInfo.VariableRecordIndexList != null) && (i_printProcessInfo.VariableRecordIndexList.Count > 0))
                            {
                                m_outputHandler.Outputter.VariablePrintInvalidFontEventHandler += i_printProcessInfo.VariablePrintInvalidFontMethod;
                            }
                            // WaitOne has no timeout, so Print returns only after the outputter
                            // has raised its result event and printResultEventHandler has set this
                            // event.
                            m_outputEndEvent = new AutoResetEvent(false);
                            m_outputHandler.Outputter.Print(e.JobName);
                            m_outputEndEvent.WaitOne();
                            // Built from the event arguments that printResultEventHandler stored
                            // on the output handler before it set the end event.
                            result = new CDtOutputResult(m_outputHandler.OutputEventArgs);
                        }
                    }
                    else
                    {
                        // A token cancelled before output began gives the same Cancel result as a
                        // declined prompt.
                        result = new CDtOutputResult("MBL", DtOutputResultCode.Cancel);
                    }
                }
                else
                {
                    // 印刷キャンセルの場合
                    result = new CDtOutputResult("MBL", DtOutputResultCode.Cancel);
                }

                CDtDefines.LOGGER.LogPerformanceEnd("#PrintPerformance : PrintMain");
            }
            catch (Exception oEx)
            {
                // Exceptions are logged and rethrown unchanged. The finally block still logs the
                // result, which is null in that case.
                CDtDefines.LOGGER.LogErrorException(oEx);
                throw;
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", result); }
            return result;
        }

        /// <summary>
        /// プリンタプロパティアダプターを取得します。
        /// </summary>
        /// <param name="i_taskScheduler">タスクスケジューラー</param>
        /// <returns>プリンタプロパティアダプター</returns>
        internal CDtPrinterPropertyAdaptor GetPrinterPropertyAdaptor(CDtModelTaskScheduler i_taskScheduler)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetPrinterPropertyAdaptor");

            CDtPrinterPropertyAdaptor oPrinterPropertyAdaptor = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0}", i_taskScheduler);

                // The adaptor receives callbacks rather than values, so it reads PrintDevice, the
                // output paper size and the limit decision at the time it needs them, not when it
                // is created.
                oPrinterPropertyAdaptor = new CDtPrinterPropertyAdaptor(i_taskScheduler, m_propertyDialog);
                oPrinterPropertyAdaptor.GetDeviceHandler = () => { return PrintDevice; };
                oPrinterPropertyAdaptor.UpdateDeviceHandler =
                    delegate(CDtDevModeHandle i_devMode, short i_copies)
                    {
                        // A non-null device mode means the dialog returned one. It is applied to
                        // the device, and the flag that can suppress the limit checks in Print is
                        // raised. A null mode lowers that flag again.
                        if (i_devMode != null)
                        {
                            this.m_isClickOKPrinterPropertyDialog = true;
                            PrintDevice.ChangeDevMode(i_devMode);
                            PrintDevice.SetCopies(i_copies);//デバイスモードの変更によりデバイスモード保持しているコピー部数が変ってしまうので、ここでセットをする。
                        }
                        else
                        {
                            this.m_isClickOKPrinterPropertyDialog = false;
                        }
                    };
                // Paper size and the property-limit decision come from the document settings at
                // the time the adaptor calls these methods.
                oPrinterPropertyAdaptor.GetOutputPaperSizeHandler = getOutputPaperSize;
                oPrinterPropertyAdaptor.GetIsNecessaryLimitHandler = isNecessaryLimitOfPrinterProperty;
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", oPrinterPropertyAdaptor); }

            return oPrinterPropertyAdaptor;
        }

        /// <summary>
        /// デバイスモードの変更が必要かどうかを判定します
        /// </summary>
        /// <returns>デバイスモードの変更が必要な場合はDtChangeDevModeStatus.Necessaryを、ドライバーモードの場合はDtChangeDevModeStatus.DriverModeNothingを、それ以外の場合はDtChangeDevModeStatus.NotNecessary</returns>
        internal DtChangeDevModeStatus IsChangeDevmodeNecessary()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsChangeDevmodeNecessary");
            // The result stays NotNecessary unless the binder is in application mode and the
            // device's mode differs byte for byte from the current device's mode, copies aside. A
            // binder in any other print mode gives DriverModeNothing.
            DtChangeDevModeStatus oChangeDevModeStatus = DtChangeDevModeStatus.NotNecessary;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // 判定：アプリモードで印刷を行っているか
                if (m_outputHandler.BinderFile.GetPrintMode() == DtPrintMode.ApplicationMode)
                {
                    // 判定： 現在のデバイスモードがアプリモードのデバイスモードと一緒かどうか。
                    if (equalsDevModeForApplicationMode(PrintDevice.DevMode))
                    {
                        // 一緒の場合「切り替える必要はない」と判定する
                    }
                    else
                    {
                        // 一緒じゃない場合「切り替える必要はある」と判定する
                        oChangeDevModeStatus = DtChangeDevModeStatus.Necessary;
                    }
                }
                else
                {
                    // ドライバーモード時は何もしない
                    oChangeDevModeStatus = DtChangeDevModeStatus.DriverModeNothing;
                }
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", oChangeDevModeStatus); }

            return oChangeDevModeStatus;
        }

        /// <summary>
        /// PrinterPropertyの変更を印刷デバイスに反映します。
        /// </summary>
        internal void ChangeDevModeFromPrinterProperty()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ChangeDevModeFromPrinterProperty");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // The flag is raised only in application mode. While it is set,
                // isCheckDeviceLimitCapability keeps the limit checks running even after the
                // dialog was accepted.
                if (m_outputHandler.BinderFile.GetPrintMode() == DtPrintMode.ApplicationMode)
                {
                    this._isChangedDriverMode = true;
                }

                // PrinterPropertyの変更内容を出力印刷用のデバイスモードとして保持する
                CDtDevModeHandle printDevMode = CDtDevice.CopyDevMode(PrintDevice.DevMode);
                // The stored copy is set to one copy, and Print sets the real count on the device.
                // The copy becomes the binder's output print device mode, which createPrintDevice
                // applies to jobs started outside application mode.
                CDtDevice.SetCopies(1, printDevMode.GetDevMode(), PrintDevice.Name);
                m_outputHandler.BinderFile.OutputPrintDevmode = printDevMode;
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 管理IDと認証パスが一致するか検証する
        /// </summary>
        /// <param name="i_accountID">管理ID</param>
        /// <param name="i_passWord">認証パス</param>
        /// <returns>一致する場合は<c>true</c>を、それ以外は<c>false</c></returns>
        internal bool VerifyDepartmentAccount(string i_accountID, string i_passWord)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("VerifyDepartmentAccount");
            bool isVerrify = false;
            try
            {
                // Both arguments are logged as empty strings so that the account ID and password
                // are not written to the log.
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", string.Empty, string.Empty);
                isVerrify = PrintDevice.VerifyAccountSetting(i_accountID, i_passWord);
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", isVerrify); }

            return isVerrify;
        }

        /// <summary>
        /// プリンターデバイスに部門管理設定を行います。
        /// </summary>
        /// <param name="i_accountID">管理ID</param>
        /// <param name="i_passWord">認証PASS</param>
        internal void SetDepartmentAccount(string i_accountID, string i_passWord)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SetDepartmentAccount");
            try
            {
                // As in VerifyDepartmentAccount, the credentials are logged as empty strings.
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", string.Empty, string.Empty);
                PrintDevice.SetAccountSetting(i_accountID, i_passWord);
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 出力印刷時の競合解消処理を行います
        /// </summary>
        /// <param name="i_templatePrintSettings">出力印刷テンプレート</param>
        /// <returns>競合解消されたかどうか</returns>
        internal bool ApplyOutputPrintConflict(CDtPrintTemplate i_templatePrintSettings)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ApplyOutputPrintConflict");
            bool isAnyConlict = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // With a template, the print mode is reset and the template's settings, preset
                // flag and auto-orient flag are applied. The history's preset flag then seeds the
                // import resolution, whose IsConflict becomes the result. Without a template,
                // every setting is re-resolved.
                if (i_templatePrintSettings != null)
                {
                    // 出力印刷でPrintSettingsに競合解決
                    m_printSettingsHandler.ResetPrintMode();
                    CDtPrintSettings templatePrintSettings = new CDtPrintSettings(i_templatePrintSettings.PrintSettings);
                    m_printSettingsHandler.SetPrintTemplate(templatePrintSettings, i_templatePrintSettings.IsPreset, i_templatePrintSettings.IsAutoPaperOrient);

                    // ConflictHandlerの競合を解決する
                    isAnyConlict = m_printSettingsHandler.HistoryPrintSettings.IsPresetPrintTemplate.Value;
                    isAnyConlict = m_conflictHandler.ResolveConflictPrintTemplateByImport(isAnyConlict).IsConflict;
                }
                else
                {
                    // テンプレートがない場合はすべての設定の競合を解決する
                    isAnyConlict = m_conflictHandler.ResolveConflictAllSettings();
                }

                // The resolution is applied on both branches. Its returned change arguments are
                // not kept, so PrintChangeEventArgs is not updated here.
                m_conflictHandler.ApplyConflictResolutionResult();
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", isAnyConlict); }

            return isAnyConlict;
        }

        /// <summary>
        /// 印刷ハンドラの初期化処理します。<para/>
        /// 印刷対象のプリペアプレス情報の生成<para/>
        /// 印刷デバイスの生成<para/>
        /// 可変印刷の初期化
        /// </summary>
        /// <param name="i_resetLayout">デバイスのレイアウト情報を初期化する場合は<c>true</c> / <c>false</c></param>
        /// <param name="i_isCheckVariablePrint">可変印刷の使用可能状態をチェックする場合は<c>true</c>をそれ以外は<c>false</c>を設定</param>
        /// <param name="i_isCommandLinePrint">コマンドライン印刷の場合はtrue</param>
        /// <returns>印刷初期化結果情報</returns>
        internal CDtOutputInitializeResult InitializePrint(bool i_resetLayout, bool i_isCheckVariablePrint, bool i_isCommandLinePrint)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("InitializePrint");
            CDtOutputInitializeResult result = null;

            try
            {
                // ログを記録する
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_resetLayout, i_isCheckVariablePrint, i_isCommandLinePrint);

                // Initialisation always lays out the whole document, with copy pages included and
                // forced. The list must exist before createPrintDevice, because
                // setPrintSettingsToPrintDevice reads it for mixed paper.
                CDtOutputRange printRange = new CDtOutputRange(DtOutputRangeMode.DtAll);

                // 印刷対象のプリペアプレス情報を生成する
                CreatePrepressList(printRange, true, true);

                // 出力デバイスの生成
                createPrintDevice(i_resetLayout, i_isCommandLinePrint);

                // Variable print mode is set up only when the caller asks for the check and the
                // binder can variable-print; otherwise a Success result is returned directly.
                if (i_isCheckVariablePrint && this.CanVariablePrint())
                {
                    result = m_variableHandler.InitializeVariablePrintMode();
                }
                else
                {
                    result = new CDtOutputInitializeResult("MBL", DtOutputInitializeResult.Success);
                }

                // A new job starts with both property-dialog flags cleared, so the limit checks
                // run unless the dialog is accepted again.
                this._isChangedDriverMode = false;
                this.m_isClickOKPrinterPropertyDialog = false;
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", result); }

            return result;
        }

        /// <summary>
        /// 印刷の後始末
        /// </summary>
        internal void FinalizePrint()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("FinalizePrint");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // 出力実施ハンドラを解放
                if (m_outputHandler.Outputter != null)
                {
                    // The outputter is disposed before the prepress list and device it was built
                    // from are released.
                    m_outputHandler.Outputter.Dispose();
                    m_outputHandler.Outputter = null;
                }

                // プリペアプレスリストを解放
                m_printPrepressList = null;
                // Both this handler's reference and the output handler's own prepress list are
                // dropped.
                m_outputHandler.DeletePrepressList();

                // 印刷用デバイスを解放
                deletePrintDevice();

                // 可変ハンドラの後始末
                m_variableHandler.FinalizeVariablePrintMode();

                // Clearing the change arguments makes the next PrintChangeEventArgs assignment
                // start a fresh object instead of merging into the previous job's changes.
                this._isChangedDriverMode = false;
                this.m_isClickOKPrinterPropertyDialog = false;

                this._printChangeEventArgs = null;
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// プリンタドライバーモードへ変更
        /// </summary>
        internal void ChangeDriverMode()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ChangeDriverMode");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // アプリケーションモードからプリンタ－ドライバーモードへ変更
                m_printSettingsHandler.SetPrintMode(DtPrintMode.DriverMode);
                // After the switch to driver mode, every setting is re-resolved. The applied
                // result becomes PrintChangeEventArgs or is merged into it, and is then marked as
                // a print-mode change together with whether a page range can be selected for the
                // current document.
                m_conflictHandler.ResolveConflictAllSettings();
                this.PrintChangeEventArgs = m_conflictHandler.ApplyConflictResolutionResult();
                this.PrintChangeEventArgs.IsChangedPrintMode = true;
                this.PrintChangeEventArgs.CanSelectPrint = m_outputHandler.CanSetOutputPageRange(DtOutputMode.CurrentDocument);

            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 現在のプリンターのプリント品質を取得します
        /// </summary>
        /// <returns>現在のプリンターのプリント品質</returns>
        internal int GetPrintQuality()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetPrintQuality");
            int printQuality = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);
                // Like every PrintDevice read, this uses the job device when one exists and the
                // binder's current device otherwise.
                printQuality = PrintDevice.GetPrintQuality();
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", printQuality); }

            return printQuality;
        }

        /// <summary>
        /// 現在のプリンターのステータスを取得します
        /// </summary>
        /// <returns>現在のプリンターステータス</returns>
        internal CDtCurrentPrinterStatus GetCurrentPrinterStatus()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetCurrentPrinterStatus");
            CDtCurrentPrinterStatus printerStatus = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);
                printerStatus = PrintDevice.GetCurrentPrinterStatus();
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", printerStatus); }

            return printerStatus;
        }

        /// <summary>
        /// デバイスからコピー部数を取得します。
        /// </summary>
        /// <returns>部数</returns>
        internal short GetCopies()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetCopies");
            short copyCount = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);
                copyCount = PrintDevice.GetCopies();
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", copyCount); }

            return copyCount;
        }

        /// <summary>
        /// 用紙サイズに合わせて印刷するかどうかを判定する。
        /// </summary>
        /// <returns>true:用紙サイズに合わせて印刷する ／ false:用紙サイズに合わせて印刷しない</returns>
        internal bool IsFitPrintableArea()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsFitPrintableArea");
            bool isFitPrintableArea = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // Both conditions are required: scaling to the printable area must be Valid, and
                // the area type must be DevicePrintableArea.
                if (((DtScaleAccordingPrintArea)m_printSettingsHandler.GetDocumentValue(DtAttribute.ScaleAccordingPrintArea)
                            == DtScaleAccordingPrintArea.FitPrintArea)
                    && ((DtPrintAreaType)m_printSettingsHandler.GetDocumentValue(DtAttribute.PrintAreaType)
                            == DtPrintAreaType.DevicePrintableArea))
                {
                    isFitPrintableArea = true;
                }
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", isFitPrintableArea); }

            return isFitPrintableArea;
        }

        /// <summary>
        /// 印刷範囲内にデータベース接続のVariableFieldがあるかどうかを返します。
        /// </summary>
        /// <returns>データベース接続のVariableFieldが含まれる場合は<c>true</c>、<para/>
        /// それ以外は<c>false</c>。</returns>
        internal bool IsExistVariableDBFieldInPrintRange()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsExistVariableDBFieldInPrintRange");
            bool isExist = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);
                // Without variable print ability, the answer is false and no page is scanned.
                // Otherwise field IDs are gathered from every layout on printable pages of the
                // prepress list, duplicates included, and the variable manager decides whether any
                // of them refers to a database field.
                if (this.CanVariablePrint())
                {
                    List<string> variableFieldIdList = new List<string>();
                    foreach (CDtPrepress prepress in m_printPrepressList)
                    {
                        // レイアウトページを取得
                        foreach (CDtLayoutedPage layoutedPage in prepress.LayoutedPageList)
                        {
                            // IsPrintable ＝ false レイアウトページは対象外
                            if (layoutedPage.IsPrintable == false)
                            {
                                continue;
                            }

                            // layoutを取得
                            foreach (CDtLayout layout in layoutedPage.LayoutList)
                            {
                                // VariableFieldId
                                if (layout.VariableFieldIdList.Count > 0)
                                {
                                    variableFieldIdList.AddRange(layout.VariableFieldIdList);
                                }
                            }
                        }
                    }

                    // VariableFieldIdがなければ、結果はfalse
                    if (variableFieldIdList.Count > 0)
                    {
                        // An empty ID list is never passed to the variable manager, so the result
                        // stays false in that case.
                        isExist = m_outputHandler.BinderFile.GetVariableManagerInstance().ExistDBField(new Collection<string>(variableFieldIdList));
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", isExist); }

            return isExist;
        }

        /// <summary>
        /// 管理IDと認証パスが一致するかを確認します。
        /// </summary>
        /// <returns>管理ID及び認証パス情報</returns>
        internal CDtConfirmDepartmentIDInfo IsConfirmDepartmentIDandPIN()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsConfirmDepartmentIDandPIN");
            CDtConfirmDepartmentIDInfo result = new CDtConfirmDepartmentIDInfo();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // NotConfirm means no prompt is needed: department management is off, or only
                // monochrome pages print while monochrome printing is exempt. A successful
                // verification also leaves NotConfirm.
                CDtConfirmDepartmentIDInfo.DtResultType resultType = CDtConfirmDepartmentIDInfo.DtResultType.NotConfirm;

                // 部門モードでなければ何もしない。
                CDtAccountInformation accountInformation = PrintDevice.GetAccountInformation();
                // Needs the prepress list when monochrome printing is exempt, because
                // checkPrintPageAllMonochrome throws while the list is null.
                if (accountInformation.IsAccountSetting == true)
                {
                    // 白黒印刷も部門管理の対象か、カラーページが含まれている場合のみ部門IDを確認する
                    if (accountInformation.IsAccountBwPrint || !checkPrintPageAllMonochrome())
                    {
                        if (accountInformation.IsRegistPassword == true)
                        {
                            // An account setting already marked as confirmed is accepted without
                            // asking the device again.
                            if (accountInformation.IsConfirmAccountSetting == true)
                            {
                                // すでにチェック済みの場合はチェックしない
                                resultType = CDtConfirmDepartmentIDInfo.DtResultType.ConfirmID;
                            }
                            else
                            {
                                try
                                {
                                    // PINが登録されている場合「管理ID」と「PIN(認証パス)」の整合性を確認する。
                                    if (PrintDevice.VerifyAccountSetting(accountInformation.AccountID, accountInformation.PassWord) == false)
                                    {
                                        // Only a failed verification asks for a device-change
                                        // check plus confirmation. A successful one leaves
                                        // NotConfirm, so the result then carries empty
                                        // credentials.
                                        resultType = CDtConfirmDepartmentIDInfo.DtResultType.CheckDeviceChangeAndConfirm;
                                    }
                                }
                                catch (CDtDeviceException oEx)
                                {
                                    // A device exception during verification is logged and treated
                                    // as confirmed instead of being propagated.
                                    CDtDefines.LOGGER.LogErrorException(oEx);

                                    // 確認できない場合は確認済みとして扱う
                                    resultType = CDtConfirmDepartmentIDInfo.DtResultType.ConfirmID;
                                }
                            }
                        }
                        else
                        {
                            // PINが未登録の場合、チェックは不要なのでダイアログ表示は不要
                            resultType = CDtConfirmDepartmentIDInfo.DtResultType.ConfirmID;
                        }
                    }
                }

                // The stored account ID and password are copied into the result only for results
                // other than NotConfirm; NotConfirm carries empty strings.
                if (resultType != CDtConfirmDepartmentIDInfo.DtResultType.NotConfirm)
                {
                    result = new CDtConfirmDepartmentIDInfo(resultType, accountInformation.AccountID, accountInformation.PassWord);
                }
                else
                {
                    result = new CDtConfirmDepartmentIDInfo(resultType, string.Empty, string.Empty);
                }
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", result); }

            return result;
        }

        /// <summary>
        /// 可変印刷を行うか。
        /// </summary>
        /// <returns>可変印刷を行う場合はtrue、それ以外はfalse</returns>
        internal bool CanVariablePrint()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CanVariablePrint");
            bool canVariablePrint = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);

                // Web driver types are excluded first. After that the binder must allow variables,
                // have a variable manager, and have a database file path set before the document's
                // own field check decides.
                if (m_outputHandler.BinderFile.GetDriverType() == DtDeviceDriverType.Web)
                {
                    // Web機のVariable印刷はサポート外とする
                    canVariablePrint = false;
                }
                else if ((m_outputHandler.BinderFile.IsAvailableVariable == true) &&
                    (m_outputHandler.BinderFile.VariableManager != null) &&
                    (m_outputHandler.BinderFile.VariableManager.IsSettingDBFilePath() == true))
                {
                    // 有効なVariableDBに接続しVariableFieldを持っている文章を開いていること。
                    canVariablePrint = m_outputHandler.BinderFile.HasVariableDBFeild();
                }
                else
                {
                    canVariablePrint = false;
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", canVariablePrint); }

            return canVariablePrint;
        }

        /// <summary>
        /// デバイスに「1」を部数として設定する。
        /// </summary>
        internal void InitializeDeviceCopies()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("InitializeDeviceCopies");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);
                // With no job device built, this sets the binder's current device to one copy.
                PrintDevice.SetCopies(1);
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 用紙サイズに合わせて印刷。指定した印刷範囲を印刷する。
        /// </summary>
        /// <param name="i_isFitPrintableArea">用紙サイズに合わせて印刷する場合は<c>true</c>を、しない場合は<c>false</c>。</param>
        /// <param name="i_printRange">印刷範囲</param>
        internal void SetFitPrintableArea(bool i_isFitPrintableArea, CDtOutputRange i_printRange)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SetFitPrintableArea");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", i_isFitPrintableArea, i_printRange);

                // Nothing happens when the requested value equals the current one. A change is
                // followed by resolution of the changed settings, merging of the resulting change
                // arguments, and a rebuild of the prepress list for the given range, so the list
                // reflects the new setting.
                DtScaleAccordingPrintArea newValue =
                    (i_isFitPrintableArea == true) ? DtScaleAccordingPrintArea.FitPrintArea : DtScaleAccordingPrintArea.OriginalSize;
                DtScaleAccordingPrintArea oldValue =
                    (DtScaleAccordingPrintArea)m_printSettingsHandler.GetDocumentValue(DtAttribute.ScaleAccordingPrintArea);

                if (newValue != oldValue)
                {
                    m_printSettingsHandler.SetDocumentValue(DtAttribute.ScaleAccordingPrintArea, newValue);
                    m_conflictHandler.ResolveConflictOnlyChangedSettings();
                    this.PrintChangeEventArgs = m_conflictHandler.ApplyConflictResolutionResult();
                    CreatePrepressList(i_printRange, true, true);
                }
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 指定したドキュメントページから、印刷枚数の値に変換したページ数一覧を取得します。
        /// </summary>
        /// <param name="i_documentPageIndexList">ドキュメントページのインデックス番号  </param>
        /// <returns>印刷枚数の値に変換したページ数一覧を返却します。</returns>
        internal IList<int> ConvertDocumentPageToPrintPage(IList<int> i_documentPageIndexList)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ConvertDocumentPageToPrintPage");
            IList<int> printPageList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, "Argument1 = {0}", i_documentPageIndexList);
                // A prepress list with no entries returns null, not an empty list, so callers have
                // to handle both null and a filled list.
                ReadOnlyCollection<CDtPrepress> prepressList = this.m_printPrepressList;
                if (prepressList.Count > 0)
                {
                    // 印刷枚数の分析
                    using (CDtPrepressAnalyzer analyzer = new CDtPrepressAnalyzer())
                    {
                        printPageList = new List<int>();
                        analyzer.Setup(prepressList, m_outputHandler.BinderFile.EditDocument);
                        // Each document page index is mapped to a tree position and then to its
                        // layouted page. The output is 1-based and without duplicates, in
                        // first-seen order. Example: document pages 0 and 1 on layouted page 0 and
                        // page 2 on layouted page 1 give [1, 2].
                        foreach (int documentPageIndex in i_documentPageIndexList)
                        {

                            CDtTreePosition position
                                = new CDtTreePosition(m_outputHandler.BinderFile.EditDocument.GetPositionFromPageIndex(documentPageIndex));
                            CDtPrepressPosition prepressPosition = analyzer.GetLayoutedPagePosition(position);
                            int printPageIndex = analyzer.GetLayoutedPageIndex(prepressPosition);
                            if (!printPageList.Contains(printPageIndex + 1))
                            {
                                printPageList.Add(printPageIndex + 1);
                            }
                        }
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", printPageList); }

            return printPageList;
        }

        /// <summary>
        /// 印刷対象のプリペアプレス情報を生成します。
        /// </summary>
        /// <param name="i_printRange">出力範囲</param>
        /// <param name="i_copy">コピーページの出力を行うか(true=出力を行う)</param>
        /// <param name="i_forced">コピーページの出力強制可不可(true=出力強制を行う)</param>
        internal void CreatePrepressList(CDtOutputRange i_printRange, bool i_copy, bool i_forced)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreatePrepressList");

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                        , i_printRange, i_copy, i_forced);

                // Only the reference is swapped. Code that keeps the old reference, such as an
                // outputter already created, keeps the old pages, so readers here always go
                // through m_printPrepressList.
                m_printPrepressList = m_outputHandler.CreatePrepressList(i_printRange, i_copy, i_forced);
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME); }
        }

        #region 競合検出用メソッド群

        /// <summary>
        /// レイアウト結果の用紙サイズが範囲外かどうかを判定する
        /// </summary>
        /// <returns>範囲外の場合はtrue、範囲内の場合はfalse</returns>
        private bool isPaperSizeOutOfRange()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("isPaperSizeOutOfRange");
            bool result = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);
                result = false;

                // The result becomes true at the first prepress that reports a rounded paper size,
                // and the loop stops there. An empty list gives false.
                for (int i = 0; i < m_printPrepressList.Count && !result; i++)
                {
                    result = m_printPrepressList[i].IsRoundedPaperSize();
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", result); }

            return result;
        }

        /// <summary>
        /// 印刷対象のすべてのページがモノクロかどうか。
        /// </summary>
        /// <returns>すべてのページがモノクロの場合はtrue</returns>
        private bool checkPrintPageAllMonochrome()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("checkPrintPageAllMonochrome");
            bool isAll = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);
                // 印刷対象ページをチェックをする
                if (m_printPrepressList != null)
                {
                    // Stops at the first layouted page whose colour mode is not Monochrome. Pages
                    // are checked whether printable or not, and an empty list gives true.
                    foreach (CDtPrepress prepress in m_printPrepressList)
                    {
                        foreach (CDtLayoutedPage layoutedPage in prepress.LayoutedPageList)
                        {
                            if (layoutedPage.ColorMode != DtColorMode.Monochrome)
                            {
                                // ひとつでもカラーページが含まれていればすべてのページがモノクロではない
                                isAll = false;
                                break;
                            }
                        }
                        if (!isAll)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // A missing list is treated as an error rather than a default. It is logged
                    // and thrown, so callers must have built the list first.
                    InvalidOperationException oEx = new InvalidOperationException(METHOD_NAME);
                    CDtDefines.LOGGER.LogError("{0}", oEx.Message);
                    throw oEx;
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", isAll); }

            return isAll;
        }

        /// <summary>
        /// 折丁印刷を行うことができるかを判定します
        /// </summary>
        /// <returns>行うことができる場合はtrue、行うことができない場合はfalse</returns>
        private bool canManuscriptPrintAtPrepressList()
        {
            // Only consecutive printable landscape pages are compared, and each pair must share
            // width and height. The orientation is stored for every printable page, so a portrait
            // page in between ends the comparison. The initial Portrait value keeps the first page
            // from being compared. Example: landscape 420x297 then landscape 297x210 gives false;
            // landscape, portrait, landscape of different sizes gives true.
            bool canManuscriptPrint = true;
            DtPaperOrient oldPaperOrient = DtPaperOrient.Portrait;
            int oldPaperWidth = 0;
            int oldPaperHeight = 0;
            // 用紙サイズ、用紙方向のチェック
            foreach (CDtPrepress prepress in this.m_printPrepressList)
            {
                foreach (CDtLayoutedPage page in prepress.LayoutedPageList)
                {
                    if (page.IsPrintable)
                    {
                        DtPaperOrient paperOrient = prepress.PaperOrient;
                        int paperWidth = prepress.PaperWidth;
                        int paperHeight = prepress.PaperHeight;
                        if ((oldPaperOrient == DtPaperOrient.Landscape) && (paperOrient == DtPaperOrient.Landscape))
                        {
                            // 用紙方向が横のものが連続した場合はサイズが同じであれば出力可能
                            if ((oldPaperWidth != paperWidth) || (oldPaperHeight != paperHeight))
                            {
                                canManuscriptPrint = false;
                            }
                        }
                        oldPaperOrient = paperOrient;
                        oldPaperWidth = paperWidth;
                        oldPaperHeight = paperHeight;
                    }
                    if (!canManuscriptPrint)
                    {
                        break;
                    }
                }
                if (!canManuscriptPrint)
                {
                    break;
                }
            }
            return canManuscriptPrint;
        }

        /// <summary>
        /// 折りたたみ数が最大値を超えているかどうかを判定する
        /// PaperClipのみ判定
        /// </summary>
        /// <returns>超えている場合は<c>true</c>、超えていない場合は<c>false</c></returns>
        private bool isOverLimit1()
        {
            // 折りタタミ数の取得
            int maxCount = 0;
            // Without a binder file the limit stays 0, so any positive paper count exceeds it. The
            // limit comes from the binder's current device for the SaddleStech divide setting, not
            // from the job device.
            if (m_outputHandler.BinderFile != null)
            {
                maxCount = m_outputHandler.BinderFile.CurrentDevice.GetMaxFoldingNumber(DtBookletDivideSetting.SaddleStech);
            }

            // 出力用紙数の判定
            return (CDtPrepressAnalyzer.GetPaperCount(m_printPrepressList) > maxCount);
        }

        #region iWDT独自関数

        /// <summary>
        /// 折丁印刷を行うかどうかを判定します。以下の場合は折丁印刷を行いません。
        /// ・用紙サイズが任意サイズでない
        /// ・章の終わりが個別ページでない
        /// ・スタック展開：ビーチング効果、階段効果、ひし形効果
        /// ・PDFドキュメントに「認定PDF文書」が含まれている
        /// ・PDFドキュメントに「Readerの拡張機能」が含まれている
        /// ・可変印刷のレコードが指定されている
        /// ・章またはページに印刷設定がある
        /// ・用紙サイズ、用紙方向が折丁印刷に適さない
        /// ・用紙外アノテーションを出力する
        /// </summary>
        /// <param name="i_printProcessInfo">印刷処理情報</param>
        /// <returns>折丁印刷の場合はtrue</returns>
        private bool isManuscriptPrint(CDtPrintProcessInfo i_printProcessInfo)
        {
            // Each check runs only while the result is still true, so the first failing condition
            // decides and later checks, such as the prepress scan, are skipped. Header/footer on
            // layouted pages or on document pages also disables manuscript printing.
            bool isManuscriptPrint = true;

            // 用紙サイズが任意サイズでない場合は折丁印刷を行わない。
            if (isManuscriptPrint == true)
            {
                // Only a document paper size value of 0 qualifies; any other value disables
                // manuscript printing.
                if ((int)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperSize) != 0)
                {
                    isManuscriptPrint = false;
                }
            }

            // 章の終わりが個別ページでない場合は折丁印刷を行わない。
            if (isManuscriptPrint == true)
            {
                // The chapter end setting must be No; any other value disables manuscript
                // printing.
                if ((DtChapterEnd)m_printSettingsHandler.GetDocumentValue(DtAttribute.ChapterEnd)
                        != DtChapterEnd.No)
                {
                    isManuscriptPrint = false;
                }
            }

            // ビーチング効果、階段効果、ひし形効果を設定している場合は折丁印刷は行わない。
            if (isManuscriptPrint == true)
            {
                // A true Stamp value disables manuscript printing.
                if ((bool)m_printSettingsHandler.GetDocumentValue(DtAttribute.Stamp) == true)
                {
                    isManuscriptPrint = false;
                }
            }

            if (isManuscriptPrint == true)
            {
                if ((bool)m_printSettingsHandler.GetDocumentValue(DtAttribute.HeaderFooterLayoutedPage) == true)
                {
                    isManuscriptPrint = false;
                }
            }

            if (isManuscriptPrint == true)
            {
                if ((bool)m_printSettingsHandler.GetDocumentValue(DtAttribute.HeaderFooterDocumentPage) == true)
                {
                    isManuscriptPrint = false;
                }
            }

            // 認定PDF文書の場合は折丁印刷は行わない。
            if (isManuscriptPrint == true)
            {
                // A certified PDF document and a PDF with reader extensions each disable
                // manuscript printing.
                if (m_outputHandler.BinderFile.Document.IsPdfCertifiedDocument() == true)
                {
                    isManuscriptPrint = false;
                }
            }

            if (isManuscriptPrint == true)
            {
                if (m_outputHandler.BinderFile.Document.HasPdfReaderExtension() == true)
                {
                    isManuscriptPrint = false;
                }
            }

            // 可変印刷のレコードが指定されている場合は折丁印刷は行わない。
            if (isManuscriptPrint == true)
            {
                // A non-empty variable record selection, as judged by the outputter's static
                // check, disables manuscript printing.
                if (CDtOutputter.IsExistVariableRecord(i_printProcessInfo.VariableRecordIndexList) == true)
                {
                    isManuscriptPrint = false;
                }
            }

            // 章またはページに印刷設定がある場合は折丁印刷を行わない。
            if (isManuscriptPrint == true)
            {
                // Print settings on any chapter or page disable manuscript printing.
                if (m_printSettingsHandler.HasPrintSettingsChapterOrPage() == true)
                {
                    isManuscriptPrint = false;
                }
            }

            // 用紙サイズ、用紙方向のチェック
            if (isManuscriptPrint == true)
            {
                // Reached only after every settings check passed. The prepress list must exist
                // here, because the check iterates it directly.
                isManuscriptPrint = canManuscriptPrintAtPrepressList();
            }

            // 用紙外アノテーションを出力する場合は折丁印刷を行わない。
            if (isManuscriptPrint == true)
            {
                // Reads the caller's raw request, not the value that
                // checkOutputOutsidePageAnnoation may have turned off.
                if (i_printProcessInfo.IsOutputOutsidePageAnnoation)
                {
                    isManuscriptPrint = false;
                }
            }

            return isManuscriptPrint;
        }
        #endregion

        #endregion

        #region 出力の終了結果を知るための関数群
        /// <summary>
        /// デバイスのキャンセル処理を行います
        /// </summary>
        private void cancel()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("cancel");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);

                // 出力中（印刷中）の場合はキャンセルする
                if (m_outputHandler.Outputter != null)
                {
                    // Called through the token registration, possibly on another thread while
                    // Print waits. It only forwards the request; Print stays blocked until the
                    // outputter's result event sets the end event.
                    m_outputHandler.Outputter.Cancel();
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 出力デバイスを生成します。
        /// </summary>
        /// <param name="i_resetLayout">ドライバのデバイス情報の初期化を行う場合はtrue</param>
        /// <param name="i_isCommandLinePrint">コマンドライン印刷の場合はtrue</param>
        private void createPrintDevice(bool i_resetLayout, bool i_isCommandLinePrint)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("createPrintDevice");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", i_resetLayout, i_isCommandLinePrint);
                // There are three paths. Without a layout reset in application mode, the print
                // settings are pushed into the binder's current device, which is then cloned.
                // Without a reset in any other mode, a clone without device mode is rebuilt from
                // document values and any stored output print device mode. With a reset, the
                // current device's layout is reset and the device is cloned. Every path applies
                // command-line setup when requested and the paper search list.
                if (!i_resetLayout)
                {
                    if (m_outputHandler.BinderFile.GetPrintMode() == DtPrintMode.ApplicationMode)
                    {
                        // 出力設定をデバイスドライバに設定する
                        setPrintSettingsToPrintDevice(m_outputHandler.BinderFile.CurrentDevice);

                        // The settings are applied before cloning, so the clone inherits them; the
                        // binder's current device is changed as well.
                        _printDevice = m_outputHandler.BinderFile.CurrentDevice.Clone();
                        if (i_isCommandLinePrint)
                        {
                            _printDevice.Setup4CommandLinePrint();
                        }
                        _printDevice.SetOutputPaperToSearch(
                                    m_outputHandler.BinderLibrarySettings.PaperSizeListToSearch);
                    }
                    else
                    {

                        // The paper, orientation, style, binding and layout values are read from
                        // the edited document, not from the print settings handler.
                        int iPaperSize = (int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PaperSize);
                        int iWidth = (int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PaperWidth);
                        int iHeight = (int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PaperHeight);
                        DtPaperOrient oPaperOrient =
                            (DtPaperOrient)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PaperOrient);
                        DtPrintStyle oPrintStyle =
                            (DtPrintStyle)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PrintStyle);
                        DtBindingLocation oBindingLocation =
                            (DtBindingLocation)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.BindingLocation);
                        CDtDevice resultDevice = m_outputHandler.BinderFile.CurrentDevice.CloneWithoutDevmode();
                        if (i_isCommandLinePrint)
                        {
                            resultDevice.Setup4CommandLinePrint();
                        }
                        resultDevice.SetOutputPaperToSearch(
                                        m_outputHandler.BinderLibrarySettings.PaperSizeListToSearch);

                        // 出力印刷用のデバイスモードがある場合は反映する
                        CDtDevModeHandle oOutputPrintDevmode = m_outputHandler.BinderFile.OutputPrintDevmode;
                        // A device mode saved by ChangeDevModeFromPrinterProperty is applied
                        // first, so the paper size, orientation and duplex values set afterwards
                        // take precedence over it.
                        if (oOutputPrintDevmode != null)
                        {
                            resultDevice.ChangeDevMode(oOutputPrintDevmode);
                        }

                        if (iPaperSize != 0)	// 任意サイズのインデックスは変更しない
                        {
                            // 用紙サイズ設定
                            resultDevice.SetPaperSize(iPaperSize, iWidth, iHeight);
                        }

                        // Two-sided printing is derived from orientation, print style and binding
                        // location, with the last argument passed as false.
                        resultDevice.SetPaperOrient(oPaperOrient);
                        resultDevice.Set2SidedPrint((int)oPaperOrient, (int)oPrintStyle, (int)oBindingLocation, false);

                        // アプリ情報の設定
                        DtPageLayout pageLayout =
                            (DtPageLayout)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PageLayout);
                        resultDevice.SetAppLayoutInfo(pageLayout);

                        _printDevice = resultDevice;
                    }
                }
                else
                {
                    // The layout reset acts on the binder's current device before cloning, so that
                    // device is changed too.
                    m_outputHandler.BinderFile.CurrentDevice.ResetLayout();

                    _printDevice = m_outputHandler.BinderFile.CurrentDevice.Clone();
                    if (i_isCommandLinePrint)
                    {
                        _printDevice.Setup4CommandLinePrint();
                    }
                    _printDevice.SetOutputPaperToSearch(
                                m_outputHandler.BinderLibrarySettings.PaperSizeListToSearch);
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 印刷設定をデバイスドライバに設定
        /// </summary>
        /// <param name="io_device">デバイス</param>
        private void setPrintSettingsToPrintDevice(CDtDevice io_device)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("setPrintSettingsToPrintDevice");

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", io_device);
                if (io_device == null)
                {
                    throw new ArgumentNullException("io_device");
                }
                // The device mode is reset before the document's print settings are applied, so
                // values from an earlier application are not carried over.
                io_device.ResetDevMode();

                //PrintSettingsをSortedListに変換する
                SortedList<DtAttribute, object> printSettings =
                    CDtPrintSettingsUtility.ConvertPrintSettingsToSortedList(m_outputHandler.BinderFile.EditDocument.GetDocumentPrintSettings());

                // 混合用紙（Mixed Paper）を含んでいるかどうかチェックする
                if (isMixedPaper())
                {
                    // 印刷対象の先頭ページの用紙サイズを取得する
                    int tempSource = -1;
                    // Mixed paper uses the paper size of the first printable page in prepress
                    // order. The inner break leaves the page loop and the tempSource check leaves
                    // the outer loop. If no page is printable, -1 is passed on.
                    foreach (CDtPrepress prepress in m_printPrepressList)
                    {
                        foreach (CDtLayoutedPage page in prepress.LayoutedPageList)
                        {
                            if (page.IsPrintable)
                            {
                                tempSource = prepress.PaperSize;
                                break;
                            }
                        }
                        if (tempSource >= 0)
                        {
                            break;
                        }
                    }

                    // 混合用紙の場合
                    io_device.ApplyPrintSettingsToDevModeForMixedPaperSetting(printSettings,
                                                                              tempSource,
                                                                              m_outputHandler.BinderFile.GetPrintMode());
                }
                else
                {
                    // 印刷設定をプリンターに反映
                    io_device.ApplyPrintSettingsToDevMode(printSettings,
                                                          m_outputHandler.BinderFile.GetPrintMode());
                }

                // Paper saving and application info are set after the settings on both branches.
                io_device.SetPaperSave();

                // 印刷アプリケーション情報を設定
                io_device.SetPrintingAppInfo();
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Result1 = {0}", io_device); }
        }

        /// <summary>
        /// 印刷用デバイスを解放
        /// </summary>
        private void deletePrintDevice()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("deletePrintDevice");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);
                if (_printDevice != null)
                {
                    // Disposing and clearing the field makes PrintDevice fall back to the binder's
                    // current device. Further calls do nothing, because the field is then null.
                    _printDevice.Dispose();
                    _printDevice = null;
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        ///印刷処理終了時の通知
        /// </summary>
        /// <param name="i_sender">イベント情報</param>
        /// <param name="i_outputEventArgs">出力結果情報</param>
        private void printResultEventHandler(object i_sender, CDtOutputEventArgs i_outputEventArgs)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("printResultEventHandler");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", i_sender, i_outputEventArgs);
                // The arguments are stored before signalling, so Print can read them once WaitOne
                // returns. If Set reports failure, the event is closed and the field cleared.
                m_outputHandler.OutputEventArgs = i_outputEventArgs;
                if (!m_outputEndEvent.Set())
                {
                    m_outputEndEvent.Close();
                    m_outputEndEvent = null;
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// タブ紙の挿入数が最大数を超えているか判定する
        /// </summary>
        /// <returns>超えている場合はtrue、超えていない場合はfalse</returns>
        private bool isOutOfMaxIndexPaperCount()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("isOutOfMaxIndexPaperCount");
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);
                // タブ紙挿入の場合のみ判断
                if ((m_outputHandler.BinderFile.GetPrintMode() == DtPrintMode.ApplicationMode)
                        && (bool)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.TabPaper))
                {
                    // Counted only in application mode with tab paper on. Tab-paper prepress pages
                    // count only when the tab source is not an inserter, so with an inserter the
                    // count stays 0. The result becomes true as soon as the count passes the
                    // current device's maximum. Example: a maximum of 3 with 4 tab pages gives
                    // true at the fourth.
                    uint tabPaperCount = 0;
                    // 挿入数の取得
                    uint maxTabCount = m_outputHandler.BinderFile.CurrentDevice.GetMaxTabInsertPosCount();

                    // 挿入ユニットが利用されているか
                    bool isUsedInserter = CDtDevice.IsInserter((int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(
                                                                                DtAttribute.TabPaperSource));

                    // 出力するタブ紙数を算出して最大数を超えていれば競合とする
                    foreach (CDtPrepress prepress in m_printPrepressList)
                    {
                        if ((prepress.PrintedPaperType == DtPrintedPaperType.TabPaper) && (!isUsedInserter))
                        {
                            tabPaperCount++;

                            if (tabPaperCount > maxTabCount)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", result); }

            return result;
        }

        /// <summary>
        /// 挿入する設定で挿入ユニットが使用されている場合に
        /// デバイスの挿入位置の最大数と挿入する用紙の数を比べて競合を判別する
        /// </summary>
        /// <returns>競合する場合はtrue、競合しない場合はfalse</returns>
        private bool isOutOfMaxInserterPaperCount()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("isOutOfMaxInserterPaperCount");
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);
                // アプリケーションモード時
                if (m_outputHandler.BinderFile.GetPrintMode() == DtPrintMode.ApplicationMode)
                {
                    // The inserter counts as used if the tab-paper source is an inserter, or,
                    // failing that, if inserted sheets are on and their source is an inserter. Tab
                    // or inserted-sheet prepress pages whose own source is an inserter are then
                    // counted, and passing the current device's position maximum gives true.
                    bool isUsedInserter = false;

                    // タブ紙挿入
                    if ((bool)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.TabPaper) == true)
                    {

                        // 挿入ユニットが利用されているか
                        isUsedInserter = CDtDevice.IsInserter((int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(
                                                                                        DtAttribute.TabPaperSource));
                    }

                    // 挿入紙
                    if ((isUsedInserter == false) & (bool)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(
                                                                DtAttribute.InsertedSheet))
                    {

                        // 挿入ユニットが利用されているか
                        isUsedInserter = CDtDevice.IsInserter((int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(
                                                                                    DtAttribute.InsertedSheetSource));
                    }

                    // 挿入ユニットが利用されている場合
                    if (isUsedInserter == true)
                    {
                        // 挿入位置の最大数を取得
                        uint maxInserterCount = m_outputHandler.BinderFile.CurrentDevice.GetMaxInserterPositionCount();

                        // 挿入枚数を初期化
                        int inserterPaperCount = 0;

                        // 印刷対象と比較する
                        foreach (CDtPrepress prepress in m_printPrepressList)
                        {
                            // 挿入設定が入っているかどうかの判定
                            if ((prepress.PrintedPaperType == DtPrintedPaperType.TabPaper)
                                        || (prepress.PrintedPaperType == DtPrintedPaperType.InsertedSheet))
                            {
                                // 挿入ユニットが利用されているか
                                if (CDtDevice.IsInserter(prepress.PaperSource) == true)
                                {
                                    inserterPaperCount++;

                                    if (inserterPaperCount > maxInserterCount)
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", result); }

            return result;
        }

        #endregion

        #region 出力確認処理

        /// <summary>
        /// プリンタデバイスで設定可能な印刷指示確認表示イベントのチェック処理を実施する
        /// </summary>
        /// <param name="i_printRange">印刷範囲</param>
        /// <param name="i_copies">印刷確認対象の部数</param>
        /// <param name="i_checkOutputSettingsMethod">印刷指示確認表示用メソッド</param>
        /// <returns>印刷設定確認イベントの引数</returns>
        private CDtOutputSettingEventArgs resolveOutputSettingsForDeviceCapability(
                            CDtOutputRange i_printRange,
                            short i_copies,
                            EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("resolveOutputSettingsForDeviceCapability");
            CDtOutputSettingEventArgs oOutputSettingsEventArgs = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printRange, i_copies, i_checkOutputSettingsMethod);
                // All prompts share this one argument object. Each step runs only while Continue
                // is true, so a callback that clears Continue stops the remaining prompts. Each
                // step overwrites OutputSettingType before raising its own prompt.
                oOutputSettingsEventArgs = new CDtOutputSettingEventArgs();
                oOutputSettingsEventArgs.Continue = true;

                // 印刷の確認処理を実施
                if (oOutputSettingsEventArgs.Continue)
                {
                    checkPrintableSettings(i_copies, i_checkOutputSettingsMethod, oOutputSettingsEventArgs);
                }
                if (oOutputSettingsEventArgs.Continue)
                {
                    // レイアウト結果の用紙サイズが範囲外の場合は確認する
                    if (isPaperSizeOutOfRange())
                    {
                        // Rounded layout paper sizes raise a DIN prompt, and the callback's answer
                        // decides Continue.
                        oOutputSettingsEventArgs.OutputSettingType = DtOutputSettingType.OutputSettingUnavailableDIN;
                        i_checkOutputSettingsMethod(this, oOutputSettingsEventArgs);
                    }
                }

                // checkConflictPaperSizeToDefault resolves output-print conflicts as a side
                // effect. The pending resolution is then applied when there is no change to the
                // default size or when the user accepts it; if the user declines, all print
                // settings are cancelled instead.
                if (oOutputSettingsEventArgs.Continue)
                {
                    // 用紙サイズが規定用紙サイズと競合するかを確認する
                    if (checkConflictPaperSizeToDefault())
                    {
                        // 印刷確認メッセージ表示用の名称を用意
                        oOutputSettingsEventArgs.OutputSettingType = DtOutputSettingType.PaperSizeConflictConfirm;
                        // The prompt shows the name of the current device's paper that matches the
                        // default paper size.
                        DT_PAPERSIZE? defaultPaperSize = m_outputHandler.BinderFile.CurrentDevice.GetMatchingPaperSize((int)m_outputHandler.DefaultSettings.PaperSize);
                        oOutputSettingsEventArgs.DefaultPaperSizeName = defaultPaperSize.Value.Name;

                        i_checkOutputSettingsMethod(this, oOutputSettingsEventArgs);

                        // Yes
                        if (oOutputSettingsEventArgs.Continue == true)
                        {
                            // Yesの場合、用紙サイズの競合処置を行う。
                            PrintChangeEventArgs = m_conflictHandler.ApplyConflictResolutionResult();

                            // 印刷対象のプリペアプレス情報を再作成する。
                            CreatePrepressList(i_printRange, true, true);
                        }
                        else
                        {
                            // NO
                            m_conflictHandler.CancelAllPrintSettings();
                        }
                    }
                    else
                    {
                        // Without a change to the default size, the pending resolution is still
                        // applied, but its change arguments are not merged into
                        // PrintChangeEventArgs.
                        m_conflictHandler.ApplyConflictResolutionResult();
                    }
                }

                // マニュスクリプト印刷で印刷領域に収まらない場合は確認する
                if (oOutputSettingsEventArgs.Continue &&
                    CDtCheckOutOfAreaUtility.IsManuscriptOutOfArea(m_printPrepressList))
                {
                    // Checked against the prepress list as it stands now, which includes any
                    // rebuild after an accepted paper-size change.
                    oOutputSettingsEventArgs.OutputSettingType = DtOutputSettingType.OutputSettingUnavailableMS;
                    i_checkOutputSettingsMethod(this, oOutputSettingsEventArgs);
                }

                // ヘッダー・フッター・ページ番号
                if (oOutputSettingsEventArgs.Continue)
                {
                    CDtOutOfAreaHeaderFooter oOutOfAreaHeaderFooterInfo = CDtCheckOutOfAreaUtility.CheckOutOfAreaLayoutedPageHeaderFooter(
                        this.m_printPrepressList, m_outputHandler.BinderFile.EditDocument);

                    // A whole-document header/footer setting reports only the paper offsets; a
                    // chapter-level setting also reports the chapter index.
                    if ((oOutOfAreaHeaderFooterInfo != null) && (oOutOfAreaHeaderFooterInfo.IsFoundOutOfArea))
                    {
                        oOutputSettingsEventArgs.OutputSettingType = DtOutputSettingType.OutOfAreaHeaderFooter;

                        if (oOutOfAreaHeaderFooterInfo.SettingType == DtHeaderFooterSettingType.EntireDocument)
                        {
                            oOutputSettingsEventArgs.OutOfAreaHeaderFooterInfo =
                                new CDtOutOfAreaHeaderFooterInfo(oOutOfAreaHeaderFooterInfo.PaperOffsetMm, oOutOfAreaHeaderFooterInfo.PaperOffsetInch);
                        }
                        else
                        {
                            oOutputSettingsEventArgs.OutOfAreaHeaderFooterInfo =
                                new CDtOutOfAreaHeaderFooterInfo(oOutOfAreaHeaderFooterInfo.ChapterIndex,
                                    oOutOfAreaHeaderFooterInfo.PaperOffsetMm, oOutOfAreaHeaderFooterInfo.PaperOffsetInch);
                        }

                        i_checkOutputSettingsMethod(this, oOutputSettingsEventArgs);
                    }
                }

                // プリンタープロパティで設定済みの場合は制限チェックを行わない
                if (isCheckDeviceLimitCapability())
                {
                    // Entry here does not test Continue, but each limit check inside does, so a
                    // cleared Continue still ends the chain.
                    checkOutputSetteingsLimit(i_printRange, i_copies, i_checkOutputSettingsMethod, oOutputSettingsEventArgs);
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", oOutputSettingsEventArgs); }

            return oOutputSettingsEventArgs;
        }

        /// <summary>
        /// コマンドラインから印刷された場合にデバイスで設定可能な印刷指示確認表示イベントのチェック処理を実施する
        /// </summary>
        /// <param name="i_printRange">印刷範囲</param>
        /// <param name="i_copies">印刷確認対象の部数</param>
        /// <param name="i_checkOutputSettingsMethod">印刷指示確認表示用メソッド</param>
        /// <returns>印刷設定確認イベントの引数</returns>
        private CDtOutputSettingEventArgs resolveOutputSettingsForAlreadyConflicted(
                        CDtOutputRange i_printRange,
                        short i_copies,
                        EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("resolveOutputSettingsForAlreadyConflicted");
            CDtOutputSettingEventArgs oOutputSettingsEventArgs = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printRange, i_copies, i_checkOutputSettingsMethod);
                // The command-line settings prompt is always raised first, and the callback may
                // return a device mode file path.
                oOutputSettingsEventArgs = new CDtOutputSettingEventArgs();
                oOutputSettingsEventArgs.Continue = true;

                if (oOutputSettingsEventArgs.Continue)
                {
                    oOutputSettingsEventArgs.OutputSettingType = DtOutputSettingType.ShowPrintSettingForCommandLine;
                    i_checkOutputSettingsMethod(this, oOutputSettingsEventArgs);

                    // デバイスモードファイルが指定された場合は、用紙サイズに合わせて印刷する設定にしてデバイスモードを読み込む
                    if (!string.IsNullOrEmpty(oOutputSettingsEventArgs.DevmodeFilePath))
                    {
                        // A device mode file switches the document to fit-to-printable-area
                        // scaling, resolves and applies the changed settings, and only then reads
                        // the file into the job device.
                        m_printSettingsHandler.SetDocumentValue(DtAttribute.ScaleAccordingPrintArea, DtScaleAccordingPrintArea.FitPrintArea);
                        m_conflictHandler.ResolveConflictOnlyChangedSettings();
                        m_conflictHandler.ApplyConflictResolutionResult();
                        PrintDevice.ReadDevModeFile(oOutputSettingsEventArgs.DevmodeFilePath);
                    }
                }

                // 印刷の確認処理
                if (this.m_outputHandler.BinderFile.CurrentDevice.IsFax() == false)
                {
                    // Fax devices skip both the printable-settings check and the limit checks. The
                    // fax test uses the binder's current device, not the job device.
                    if (oOutputSettingsEventArgs.Continue)
                    {
                        checkPrintableSettings(i_copies, i_checkOutputSettingsMethod, oOutputSettingsEventArgs);
                    }

                    // 制限チェック
                    if (oOutputSettingsEventArgs.Continue)
                    {
                        checkOutputSetteingsLimit(i_printRange, i_copies, i_checkOutputSettingsMethod, oOutputSettingsEventArgs);
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", oOutputSettingsEventArgs); }

            return oOutputSettingsEventArgs;
        }

        /// <summary>
        /// 印刷指示確認表示の制限チェック処理を実施する
        /// </summary>
        /// <param name="i_printRange">印刷範囲</param>
        /// <param name="i_copies">印刷確認対象の部数</param>
        /// <param name="i_checkOutputSettingsMethod">印刷指示確認表示用メソッド</param>
        /// <param name="io_outputSettingsEventArgs">印刷設定情報</param>
        private void checkOutputSetteingsLimit(
                        CDtOutputRange i_printRange,
                        short i_copies,
                        EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod,
                        CDtOutputSettingEventArgs io_outputSettingsEventArgs)
        {
            // エコステープルの限界チェック
            if (io_outputSettingsEventArgs.Continue)
            {
                // Fixed order: eco staple, multi-binder sets, booklet folding, tab paper,
                // inserter. Each accepted prompt may change settings and rebuild the prepress
                // list, so later checks see the results of earlier changes.
                confirmLimitOfEcoStaple(i_printRange, i_copies, i_checkOutputSettingsMethod, io_outputSettingsEventArgs);
            }
            // 組み合わせ中の限界チェック
            if (io_outputSettingsEventArgs.Continue)
            {
                confirmMultiBinderOutofRange(i_printRange, i_checkOutputSettingsMethod, io_outputSettingsEventArgs);
            }
            // 製本時の折丁数の限界チェック
            if (io_outputSettingsEventArgs.Continue)
            {
                confirmPaperCountOutOfBookletFoldingLimit(i_checkOutputSettingsMethod, io_outputSettingsEventArgs);
            }
            // タブ紙挿入の限界チェック
            if (io_outputSettingsEventArgs.Continue)
            {
                confirmLimitOfTabPaper(i_printRange, i_checkOutputSettingsMethod, io_outputSettingsEventArgs);
            }
            // インサータユニットの最大数チェック
            if (io_outputSettingsEventArgs.Continue)
            {
                confirmLimitOfInserterPaper(i_printRange, i_checkOutputSettingsMethod, io_outputSettingsEventArgs);
            }
        }

        /// <summary>
        /// エコステープルの限界の確認を行います
        /// </summary>
        /// <param name="i_printRange">印刷範囲</param>
        /// <param name="i_copies">印刷確認対象の部数</param>
        /// <param name="i_checkOutputSettingsMethod">印刷設定確認イベントの通知先</param>
        /// <param name="io_outputSettingsEventArgs">印刷設定確認イベントの入出力用引数</param>
        private void confirmLimitOfEcoStaple(
            CDtOutputRange i_printRange,
            short i_copies,
            EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod,
            CDtOutputSettingEventArgs io_outputSettingsEventArgs)
        {
            // Booklet printing is never checked against the eco staple limit.
            if ((DtPrintStyle)m_printSettingsHandler.GetDocumentValue(DtAttribute.PrintStyle) != DtPrintStyle.Booklet)
            {
                // ステープル設定
                DtStaple stapleSetting = (DtStaple)m_printSettingsHandler.GetDocumentValue(DtAttribute.Staple);
                // Only the two eco staple modes are limited, and booklet printing is excluded
                // before this point.
                if ((stapleSetting == DtStaple.EcoCollectAllPages) || (stapleSetting == DtStaple.EcoCollectSamePage))
                {
                    // 枚数の取得
                    int iPaperCount = 0;
                    // EcoCollectAllPages compares the number of sheets in the print target. EcoCollectSamePage compares the
                    // number of copies.
                    if (stapleSetting == DtStaple.EcoCollectAllPages)
                    {
                        iPaperCount = CDtPrepressAnalyzer.GetPrintTargetPaperCount(this.m_printPrepressList);
                    }
                    else if (stapleSetting == DtStaple.EcoCollectSamePage)
                    {
                        iPaperCount = i_copies;
                    }

                    // 最大枚数を越えているか判定
                    uint uiMaxEcoStaple = m_outputHandler.BinderFile.CurrentDevice.GetMaxEcoStaple();
                    // The maximum is stored for the prompt even when no prompt follows.
                    io_outputSettingsEventArgs.SettableMaximumValue = uiMaxEcoStaple.ToString(CultureInfo.CurrentCulture);

                    // Above the maximum, the user is asked whether to drop stapling. Example: a
                    // maximum of 5 with 6 sheets prompts; 5 sheets does not.
                    if (uiMaxEcoStaple < iPaperCount)
                    {
                        io_outputSettingsEventArgs.OutputSettingType = DtOutputSettingType.EcoStapleConfirm;
                        i_checkOutputSettingsMethod(this, io_outputSettingsEventArgs);

                        // Yesの場合
                        if (io_outputSettingsEventArgs.Continue == true)
                        {
                            // On acceptance, stapling is turned off and only the changed settings
                            // are resolved, with the result merged into PrintChangeEventArgs.
                            m_printSettingsHandler.SetDocumentValue(DtAttribute.Staple, DtStaple.Off);
                            m_conflictHandler.ResolveConflictOnlyChangedSettings();
                            this.PrintChangeEventArgs = m_conflictHandler.ApplyConflictResolutionResult();

                            // The prepress list is rebuilt before the settings are pushed into the
                            // job device, because mixed-paper handling in
                            // setPrintSettingsToPrintDevice reads the rebuilt list.
                            CreatePrepressList(i_printRange, true, true);
                            setPrintSettingsToPrintDevice(this.PrintDevice);
                        }
                    }
                    else if ((uiMaxEcoStaple >= iPaperCount) && (iPaperCount >= 3))
                    {
                        // Within the maximum, three or more sheets raise a separate local
                        // confirmation without any settings change; one or two sheets raise
                        // nothing. Example: a maximum of 5 with 4 sheets gives this prompt.
                        io_outputSettingsEventArgs.OutputSettingType = DtOutputSettingType.EcoStapleConfirmLocal;
                        i_checkOutputSettingsMethod(this, io_outputSettingsEventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// 組み合わせ中の枚数限界のチェック
        /// </summary>
        /// <param name="i_printRange">印刷範囲</param>
        /// <param name="i_checkOutputSettingsMethod">印刷設定確認イベントの通知先</param>
        /// <param name="io_outputSettingsEventArgs">印刷設定確認イベントの入出力用引数</param>
        private void confirmMultiBinderOutofRange(
            CDtOutputRange i_printRange,
            EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod,
            CDtOutputSettingEventArgs io_outputSettingsEventArgs)
        {
            // ステープル設定
            object stapleSetting = m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.Staple);
            // The staple value is read from the edited document rather than the print settings
            // handler. Only CollectEveryChapter is checked, and a missing value skips the check.
            if ((stapleSetting != null) && ((DtStaple)stapleSetting == DtStaple.CollectEveryChapter))
            {
                // Multi-Binder設定値の変更が必要な場合
                if (this.isMultiBinderWithinMaxRange() == false)
                {
                    // 組合わせ可能な印刷設定の限界値
                    io_outputSettingsEventArgs.OutputSettingType = DtOutputSettingType.ExceedPrintingSetsLimit;
                    // The maximum shown comes from the binder's current device, while
                    // isMultiBinderWithinMaxRange compares the count against the job device.
                    io_outputSettingsEventArgs.SettableMaximumValue = m_outputHandler.BinderFile.CurrentDevice.GetMaxMultiBinder().ToString(CultureInfo.CurrentCulture);

                    i_checkOutputSettingsMethod(this, io_outputSettingsEventArgs);

                    if (io_outputSettingsEventArgs.Continue == true)
                    {
                        // On acceptance, stapling is turned off, then the prepress list is rebuilt
                        // and the settings are pushed into the job device, in that order.
                        resolveMultiBinderConflict();

                        CreatePrepressList(i_printRange, true, true);
                        setPrintSettingsToPrintDevice(this.PrintDevice);
                    }
                }
            }
        }

        /// <summary>
        /// 製本時の折丁数の限界チェック
        /// </summary>
        /// <param name="i_checkOutputSettingsMethod">印刷設定確認イベントの通知先</param>
        /// <param name="io_outputSettingsEventArgs">印刷設定確認イベントの入出力用引数</param>
        private void confirmPaperCountOutOfBookletFoldingLimit(
            EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod,
            CDtOutputSettingEventArgs io_outputSettingsEventArgs)
        {
            // Only a prompt; nothing is changed here, and the callback alone decides Continue.
            if (isPaperCountOutOfBookletFoldingLimit())
            {
                io_outputSettingsEventArgs.OutputSettingType = DtOutputSettingType.NonFeedableBooklet;
                i_checkOutputSettingsMethod(this, io_outputSettingsEventArgs);
            }
        }

        /// <summary>
        /// タブ紙挿入の限界の確認を行います
        /// </summary>
        /// <param name="i_printRange">印刷範囲</param>
        /// <param name="i_checkOutputSettingsMethod">印刷設定確認イベントの通知先</param>
        /// <param name="io_outputSettingsEventArgs">印刷設定確認イベントの入出力用引数</param>
        private void confirmLimitOfTabPaper(
            CDtOutputRange i_printRange,
            EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod,
            CDtOutputSettingEventArgs io_outputSettingsEventArgs)
        {
            if (isOutOfMaxIndexPaperCount())
            {
                io_outputSettingsEventArgs.OutputSettingType = DtOutputSettingType.TabPaperCountConfirm;
                io_outputSettingsEventArgs.SettableMaximumValue = m_outputHandler.BinderFile.CurrentDevice.GetMaxTabInsertPosCount().ToString(CultureInfo.CurrentCulture);
                i_checkOutputSettingsMethod(this, io_outputSettingsEventArgs);

                if (io_outputSettingsEventArgs.Continue == true)
                {
                    // Only tab paper is turned off; inserted sheets are kept. Unlike the eco
                    // staple and multi-binder paths, the settings are not pushed into the device
                    // afterwards.
                    insertSheetConflict(false, true);

                    CreatePrepressList(i_printRange, true, true);
                }
            }
        }

        /// <summary>
        /// インサータユニットの最大数の確認を行います
        /// </summary>
        /// <param name="i_printRange">印刷範囲</param>
        /// <param name="i_checkOutputSettingsMethod">印刷設定確認イベントの通知先</param>
        /// <param name="io_outputSettingsEventArgs">印刷設定確認イベントの入出力用引数</param>
        private void confirmLimitOfInserterPaper(
            CDtOutputRange i_printRange,
            EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod,
            CDtOutputSettingEventArgs io_outputSettingsEventArgs)
        {
            if (isOutOfMaxInserterPaperCount())
            {
                io_outputSettingsEventArgs.OutputSettingType = DtOutputSettingType.InserterPaperCountConfirm;
                io_outputSettingsEventArgs.SettableMaximumValue = m_outputHandler.BinderFile.CurrentDevice.GetMaxInserterPositionCount().ToString(CultureInfo.CurrentCulture);

                i_checkOutputSettingsMethod(this, io_outputSettingsEventArgs);

                if (io_outputSettingsEventArgs.Continue == true)
                {
                    // Each feature is turned off only if its own source is an inserter, so a
                    // feature fed from a normal tray remains. Example: tabs from an inserter and
                    // inserted sheets from a tray disable only tab paper.
                    bool isConflictInsertedSheet = CDtDevice.IsInserter((int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(
                                                                                DtAttribute.InsertedSheetSource));
                    bool isConflictTabPaper = CDtDevice.IsInserter((int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(
                                                                                DtAttribute.TabPaperSource));

                    insertSheetConflict(isConflictInsertedSheet, isConflictTabPaper);

                    CreatePrepressList(i_printRange, true, true);
                }
            }
        }

        /// <summary>
        /// 出力印刷の競合解決により用紙サイズが規定用紙サイズに変更されるかどうかを判定します。
        /// </summary>
        /// <returns>規定用紙サイズに変更される場合はtrue、ない場合はfalse</returns>
        private bool checkConflictPaperSizeToDefault()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("checkConflictPaperSizeToDefault");
            // 競合したかどうかのフラグ
            bool isConflict = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);

                // 出力印刷の競合を解決する
                m_conflictHandler.ResolveConflictOutputPrint();

                // 規定用紙サイズ
                int defaultPaperSize = (int)m_outputHandler.DefaultSettings.PaperSize;

                // 用紙サイズの競合チェック
                int orgPaperSize = (int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PaperSize);
                // The edited document holds the original value, and the print settings handler
                // holds the value after output-print resolution; comparing the two finds changes
                // made by that resolution.
                int outputPrintPaperSize = (int)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperSize);

                // 文書の用紙サイズから変更があり、変更後が規定用紙サイズだった場合
                if ((outputPrintPaperSize != orgPaperSize) && (outputPrintPaperSize == defaultPaperSize))
                {
                    // A change counts only when the new value equals the default size. Example:
                    // original A, resolved D, default D gives true; original A resolved to C gives
                    // false.
                    isConflict = true;
                }

                // 章の用紙サイズの判定
                if (isConflict == false)
                {
                    // 章の印刷設定用紙サイズを取得
                    for (int i = 0; i < m_outputHandler.BinderFile.EditDocument.GetChapterCount(); i++)
                    {
                        // ドキュメントから章の印刷設定用紙サイズを取得
                        object orgChapterPaperSize = m_outputHandler.BinderFile.EditDocument.GetChapterValue(i, DtAttribute.PaperSize);
                        object outputPrintChapterPaperSize = m_printSettingsHandler.GetChapterValue(i, DtAttribute.PaperSize);

                        // 値が取得できなかった場合
                        if (orgChapterPaperSize == null || outputPrintChapterPaperSize == null)
                        {
                            // Chapters without a paper size on either side are skipped. The first
                            // chapter whose size changed to the default ends the search.
                            continue;
                        }

                        int orgPaperSizeValue = (int)orgChapterPaperSize;
                        int outputPrintSizeValue = (int)outputPrintChapterPaperSize;

                        if ((outputPrintSizeValue != orgPaperSizeValue) && (outputPrintSizeValue == defaultPaperSize))
                        {
                            // isConflictを設定しforを抜ける
                            isConflict = true;
                            break;
                        }
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", isConflict); }

            return isConflict;
        }

        /// <summary>
        /// Multi-Binder 設定値の印刷時のチェック
        /// </summary>
        /// <returns>最大集積部数以内の印刷時はtrue</returns>
        /// <remarks>
        /// ①プレ印刷リストを抽出して塊の数を抽出する。
        /// ②塊の数が Multi-Binder 最大集積数以下であることを判定する
        /// </remarks>
        private bool isMultiBinderWithinMaxRange()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("isMultiBinderWithinMaxRange");
            // Outside application mode the check passes without counting.
            bool areWithin = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);
                // ドライバーモードを選択している時は常にTRUEを設定する
                if (this.m_outputHandler.BinderFile.GetPrintMode() == DtPrintMode.ApplicationMode)
                {
                    // ①印刷対象の印刷単位ごとのページ塊の集積数を抽出する
                    DtSubsetStapleState previous = DtSubsetStapleState.Staple;
                    // This counts runs of subset-staple states in prepress order. The first
                    // prepress starts the count at 1. Continue never adds a run and never updates
                    // previous. Staple always adds one. Any other state adds one only when it differs
                    // from previous. Example: X, X, Down, X, Mix, Mix, with X standing for any
                    // other state, gives 3. An empty list gives 0.
                    int count = 0;

                    foreach (CDtPrepress pre in this.m_printPrepressList)
                    {
                        DtSubsetStapleState current = pre.SubsetStapleState;

                        if (count == 0)
                        {
                            // 最初に当たる数を設定する
                            previous = current;

                            count++;
                        }
                        else
                        {
                            bool isAddCount = false;

                            // １．集積不可でない場合は前の集積状態が違うときのみ繰り上げる
                            // ２．集積状態が混合の場合は前集積の状態がなんであっても繰り上げる
                            if (current != DtSubsetStapleState.Continue)
                            {
                                if ((current == DtSubsetStapleState.Staple) || (previous != current))
                                {
                                    isAddCount = true;
                                }
                            }

                            if (isAddCount == true)
                            {
                                // 集積状態を設定する
                                previous = pre.SubsetStapleState;

                                // 集積数をカウントアップする
                                count++;
                            }
                        }
                    }

                    // ②デバイスの最大集積数を上回っていた時のみFALSEを返す
                    if (this.PrintDevice.GetMaxMultiBinder() >= count)
                    {
                        // A count equal to the device maximum still passes; only a larger count
                        // fails.
                        areWithin = true;
                    }
                    else
                    {
                        areWithin = false;
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", areWithin); }

            return areWithin;
        }

        /// <summary>
        /// デバイスライミットのチェック処理を含む印刷設定のチェック
        /// </summary>
        /// <param name="i_copies">印刷確認対象の部数</param>
        /// <param name="i_checkOutputSettingsMethod">OutputSettingsの確認イベント</param>
        /// <param name="io_outputSettingsEventArgs">印刷設定情報</param>
        private void checkPrintableSettings(short i_copies,
                                            EventHandler<CDtOutputSettingEventArgs> i_checkOutputSettingsMethod,
                                            CDtOutputSettingEventArgs io_outputSettingsEventArgs)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("checkPrintableSettings");

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_copies, i_checkOutputSettingsMethod, io_outputSettingsEventArgs);
                // Only a single-copy job is checked. The prompt is raised when CollectEveryChapter staple and
                // tab sheet insertion are both on and the device does not support job-only copies.
                if (io_outputSettingsEventArgs.Continue && (i_copies == 1))
                {
                    // 部数が1でステープルとタブ紙挿入が設定されており、
                    // デバイスがジョブ単位の部数指定に対応していない場合は確認する
                    DtStaple stapleSetting = (DtStaple)m_printSettingsHandler.GetDocumentValue(DtAttribute.Staple);
                    bool isEntryTabSheetAdd = (bool)m_printSettingsHandler.GetDocumentValue(DtAttribute.TabPaper);
                    if ((stapleSetting == DtStaple.CollectEveryChapter) && isEntryTabSheetAdd && (!m_outputHandler.BinderFile.CurrentDevice.IsAvailableJobCopiesJobOnly()))
                    {
                        // Only a prompt; no setting is changed here.
                        io_outputSettingsEventArgs.OutputSettingType = DtOutputSettingType.OutPutConfirmWithDocStaple;
                        i_checkOutputSettingsMethod(this, io_outputSettingsEventArgs);
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Result1 = {0}", io_outputSettingsEventArgs); }
        }

        /// <summary>
        /// Multi-Binder競合の解決
        /// </summary>
        /// <remarks>
        /// ステープル設定を解除して競合を解決する。
        /// </remarks>
        private void resolveMultiBinderConflict()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("resolveMultiBinderConflict");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);

                // ステープルを「なし」に変更する
                m_printSettingsHandler.SetDocumentValue(DtAttribute.Staple, DtStaple.Off);
                // Only the changed settings are re-resolved after stapling is turned off, and the
                // result is merged into PrintChangeEventArgs.
                m_conflictHandler.ResolveConflictOnlyChangedSettings();
                this.PrintChangeEventArgs = m_conflictHandler.ApplyConflictResolutionResult();

            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// 製本印刷を行った場合の折り丁数が、製本時に送りこまれる限界枚数以内かどうかチェックします
        /// </summary>
        /// <returns>折り丁数が最大送りこみ枚数を超えている場合は<c>true</c>、超えていない場合は<c>false</c></returns>
        private bool isPaperCountOutOfBookletFoldingLimit()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("isPaperCountOutOfBookletFoldingLimit");
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME);

                // Each gate runs only if the previous one passed: application mode, booklet style,
                // SaddleStitch booklet type, all pages at once, and finally the saddle-stitch folding
                // limit.
                bool bDoNextProcess = true;

                // 製本印刷を行うかどうかの判定
                if (bDoNextProcess == true)
                {
                    // 印刷方式がアプリケーションモードかどうかの判定
                    bDoNextProcess = (m_outputHandler.BinderFile.GetPrintMode() == DtPrintMode.ApplicationMode);
                }

                if (bDoNextProcess == true)
                {
                    // 仕上げ設定が製本かどうかの判定
                    object printStyle = m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PrintStyle);
                    // A missing print style fails the gate instead of throwing.
                    if (printStyle != null)
                    {
                        bDoNextProcess = ((DtPrintStyle)printStyle == DtPrintStyle.Booklet);
                    }
                    else
                    {
                        bDoNextProcess = false;
                    }
                }

                if (bDoNextProcess == true)
                {
                    // 製本の種類のチェック

                    bDoNextProcess = isSaddleStitch();
                }

                if (bDoNextProcess == true)
                {
                    // 折り丁を一度に製本処理するかどうかチェック

                    bDoNextProcess = isAllPagesAtOnce();
                }

                // 折り丁数が限界枚数を超えているか
                if (bDoNextProcess == true)
                {
                    result = isOverLimit1();
                }
            }
            catch (Exception oEx)
            {
                // Errors are logged and rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(oEx);
                throw;
            }
            finally { CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, "Return = {0}", result); }

            return result;
        }
        #endregion

        #region DevModeの設定や再作成処理

        /// <summary>
        /// 印刷設定から出力用紙サイズを取得する.
        /// </summary>
        /// <param name="i_customPaperMode">原寸指定の場合に自動的に適切な用紙を選択するかどうか。</param>
        /// <returns>印刷設定から出力用紙サイズを返却。任意サイズでも混合用紙でもない場合はnull</returns>
        private DT_PAPERSIZE? getOutputPaperSize(DtCustomPaperMode i_customPaperMode)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("getOutputPaperSize");
            DT_PAPERSIZE? result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_customPaperMode);
                // A missing document paper size throws InvalidOperationException. Custom size
                // picks a paper from the first page, and mixed paper gives its small fixed size
                // with the document's width and height. Any other size yields null.
                object paperSize = m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PaperSize);
                if (paperSize != null)
                {
                    int paperSizeValue = Convert.ToInt32(paperSize, CultureInfo.InvariantCulture);

                    // 用紙サイズが任意サイズの場合、先頭ページで指定したサイズを取得する
                    const int CUSTOM = (int)PaperKind.Custom;
                    if (paperSizeValue == CUSTOM)
                    {
                        result = getFirstPagePaperSize(i_customPaperMode);
                    }
                    // 混合用紙の場合は、固定用紙サイズの用紙を返却する
                    else if (isMixedPaper())
                    {
                        int fixedPaperSizeID = CDtMixedPaperInformation.GetFixedPaperSizeID(
                                                    paperSizeValue, DtComponentMixedPaper.SmallPaper);
                        int height = Convert.ToInt32(m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PaperHeight), CultureInfo.InvariantCulture);
                        int width = Convert.ToInt32(m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PaperWidth), CultureInfo.InvariantCulture);

                        result = new DT_PAPERSIZE(fixedPaperSizeID, width, height, string.Empty);
                    }
                }
                else
                {
                    throw new InvalidOperationException("印刷設定に用紙サイズが存在しないです。");
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", result); }

            return result;
        }

        /// <summary>
        /// 先頭ページの用紙サイズを取得
        /// </summary>
        /// <param name="i_customPaperMode">原寸指定の場合に自動的に適切な用紙を選択するかどうか。</param>
        /// <returns>先頭ページの用紙サイズ</returns>
        private DT_PAPERSIZE getFirstPagePaperSize(DtCustomPaperMode i_customPaperMode)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("getFirstPagePaperSize");
            DT_PAPERSIZE? paperSize = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_customPaperMode);

                Size? pageSize = null;

                // ドキュメント内の先頭ページを含む章を探す
                for (int i = 0; i < m_outputHandler.BinderFile.EditDocument.GetChapterCount(); i++)
                {
                    // Chapters that are not CDtChapter or that have no pages are skipped; the
                    // first page of the first non-empty chapter decides.
                    CDtChapter chapter = m_outputHandler.BinderFile.EditDocument.GetChapter(i) as CDtChapter;

                    if (chapter != null)
                    {
                        if (chapter.Pages.Count > 0)
                        {
                            pageSize = chapter.Pages[0].Size;
                            break;
                        }
                    }
                }

                if (pageSize.HasValue)
                {
                    Size size = pageSize.Value;

                    // Pageが横方向の場合、PrinterPropertyに合わせるため縦方向に設定し直す
                    if (pageSize.Value.Height < pageSize.Value.Width)
                    {
                        // Width and height are swapped for landscape pages so that the lookup
                        // always uses portrait dimensions. Example: 297 x 210 becomes 210 x 297.
                        size.Width = pageSize.Value.Height;
                        size.Height = pageSize.Value.Width;
                    }

                    paperSize = this.PrintDevice.GetNearestPaperSize(size, i_customPaperMode);
                }

                // 用紙サイズが取得できない場合は、規定用紙サイズを返す
                if (paperSize == null)
                {
                    // With no page found or no nearest match, the job device's match for the
                    // default paper size is returned.
                    paperSize = this.PrintDevice.GetMatchingPaperSize((int)m_outputHandler.DefaultSettings.PaperSize);
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", paperSize); }

            return paperSize.Value;
        }

        /// <summary>
        /// アプリケーションモードのデバイスモードが同じかを判定する
        /// </summary>
        /// <param name="i_targetDevMode">比較の対象となるデバイスモード</param>
        /// <returns>同じ時は<c>true</c>、異なった場合は<c>false</c></returns>
        private bool equalsDevModeForApplicationMode(CDtDevModeHandle i_targetDevMode)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("equalsDevModeForApplicationMode");
            bool isSame = false;
            CDtDevModeHandle oCopyedDevMode = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);

                // 現在のデバイスモードのコピーを作成する
                oCopyedDevMode = CDtDevice.CopyDevMode(m_outputHandler.BinderFile.CurrentDevice.DevMode);
                IntPtr copyedDevMode = oCopyedDevMode.GetDevMode();
                IntPtr targetDevMode = i_targetDevMode.GetDevMode();

                // 比較対象の印刷部数を設定する
                CDtDevice.SetCopies(CDtDevice.GetCopies(targetDevMode), copyedDevMode, PrintDevice.Name);

                // Both handles are sized with GlobalSize and copied into managed arrays. Different
                // sizes mean different modes without a byte comparison.
                int copyedDevModeSize = (int)NativeMethods.GlobalSize(copyedDevMode).ToUInt32();
                Byte[] copyedDevModeArray = new Byte[copyedDevModeSize];
                Marshal.Copy(copyedDevMode, copyedDevModeArray, 0, copyedDevModeSize);

                int targetDevModeSize = (int)NativeMethods.GlobalSize(targetDevMode).ToUInt32();
                Byte[] targetDevModeArray = new Byte[targetDevModeSize];
                Marshal.Copy(targetDevMode, targetDevModeArray, 0, targetDevModeSize);

                if (copyedDevModeSize == targetDevModeSize)
                {
                    IntPtr uiSize = new IntPtr(targetDevModeSize);
                    // memcmp returns zero for identical bytes, and the result is compared against
                    // IntPtr.Zero.
                    IntPtr result = NativeMethods.memcmp(copyedDevModeArray, targetDevModeArray, uiSize);
                    IntPtr iSuccess = IntPtr.Zero;
                    if (iSuccess.Equals(result))
                    {
                        isSame = true;
                    }
                    else
                    {
                        isSame = false;
                    }
                }
                else
                {
                    isSame = false;
                }
            }
            catch (Exception oEx)
            {
                CDtDefines.LOGGER.LogErrorException(oEx);
                throw;
            }
            finally
            {
                if (oCopyedDevMode != null)
                {
                    // The temporary copy is disposed even when the comparison throws.
                    oCopyedDevMode.Dispose();
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", isSame);
            }

            return isSame;
        }

        #endregion

        #region 印刷設定の変更による競合の解決
        /// <summary>
        /// 【内部処理】差し込み紙条件を解消するために文書の印刷設定を設定します。
        /// </summary>
        /// <param name="i_isConflictInsertedSheet">挿入紙の指定を無効に設定する場合は<c>true</c> / <c>false</c>。</param>
        /// <param name="i_isConflictTabPaper">タブ紙挿入の指定を無効に設定する場合は<c>true</c> / <c>false</c>。</param>
        private void insertSheetConflict(bool i_isConflictInsertedSheet, bool i_isConflictTabPaper)
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("insertSheetConflict");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0} : Argument2 = {1}", i_isConflictInsertedSheet, i_isConflictTabPaper);
                // Only the flagged features are turned off. With both flags false, only the
                // changed-settings resolution and the merge of its result run.
                if (i_isConflictInsertedSheet == true)
                {
                    m_printSettingsHandler.SetDocumentValue(DtAttribute.InsertedSheet, false);
                }

                if (i_isConflictTabPaper == true)
                {
                    m_printSettingsHandler.SetDocumentValue(DtAttribute.TabPaper, false);
                }

                m_conflictHandler.ResolveConflictOnlyChangedSettings();
                this.PrintChangeEventArgs = m_conflictHandler.ApplyConflictResolutionResult();
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME); }
        }

        /// <summary>
        /// Device制限チェック処理を行う可否を返します。
        /// プリンタープロパティでOKが押され、ドライバーモードに変更されていない場合は制限チェックを行いません。
        /// </summary>
        /// <returns>制限チェック処理を行う場合は<c>true</c>、行わない場合は<c>false</c></returns>
        private bool isCheckDeviceLimitCapability()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("isCheckDeviceLimitCapability");
            bool isCheckDeviceLimitCapability = true;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME);

                // Checks are skipped only when the dialog was accepted and the driver-mode flag is
                // still false. If ChangeDevModeFromPrinterProperty ran in application mode, the
                // flag is true and the checks still run.
                if (m_isClickOKPrinterPropertyDialog == true)
                {
                    if (this.IsChangedDriverMode == false)
                    {
                        isCheckDeviceLimitCapability = false;
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, "Return = {0}", isCheckDeviceLimitCapability); }

            return isCheckDeviceLimitCapability;
        }
        #endregion

        #region 文書設定の部分判別

        /// <summary>
        /// 混合用紙かどうかを判定する
        /// </summary>
        /// <returns> true:混合用紙 / false:混合用紙ではない </returns>
        private bool isMixedPaper()
        {
            // Without a binder file the size stays 0, and that value is what the mixed-paper test
            // receives.
            int documentPaperSize = 0;

            //文書設定の用紙サイズを取得
            if (m_outputHandler.BinderFile != null)
            {
                documentPaperSize = (int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.PaperSize);
            }

            return CDtMixedPaperInformation.IsMixedPaper(documentPaperSize);
        }

        /// <summary>
        /// 出力時の製本の種類が対象の折り方かを確認する。
        /// </summary>
        /// <returns>対象の折り方ならtrue</returns>
        private bool isSaddleStitch()
        {
            bool result = false;

            object bookletType = null;

            // A missing binder file leaves the value null, which gives false.
            if (m_outputHandler.BinderFile != null)
            {
                bookletType = m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.BookletType);
            }

            if (bookletType != null)
            {
                // Only the SaddleStitch booklet type counts, and a missing value gives false.
                result = ((DtBookletType)(bookletType) == DtBookletType.SaddleStitch);
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 割り付けた折丁を製本時に一度に処理を行うかどうかチェックします
        /// </summary>
        /// <returns>割り付けた折丁を一度に製本するか</returns>
        private bool isAllPagesAtOnce()
        {
            bool result = false;

            object enableBookletPrintMethod = null;

            if (m_outputHandler.BinderFile != null)
            {
                // Only AllPagesAtOnce qualifies; a missing binder file or value gives false.
                enableBookletPrintMethod = m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.BookletPrintMethod);
            }

            if (enableBookletPrintMethod != null)
            {
                result = ((DtBookletPrintMethod)(enableBookletPrintMethod) == DtBookletPrintMethod.AllPagesAtOnce);
            }
            else
            {
                result = false;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// プリンタープロパティの限定実施が必要か
        /// </summary>
        /// <returns>true=限定実施必要 false=限定実施不要</returns>
        internal bool isNecessaryLimitOfPrinterProperty()
        {
            // Outside application mode the answer is false. Otherwise three stages stop at the
            // first hit: document-level front cover, back cover, inserted sheet and tab flags;
            // then a chapter print style or inserted sheet value; then a page inserted sheet
            // value.
            bool IsNecessary = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtOutputPrintHandler.IsNecessaryLimitOfPrinterProperty");

                // アプリケーションモード印刷でない場合、判定する必要がない為
                if (m_outputHandler.BinderFile.GetPrintMode() == DtPrintMode.ApplicationMode)
                {
                    // 1.文書の設定をチェックし、有効が一つでもあれば「限定実施する」と判定する
                    var checkAttribute = new[]{
                        DtAttribute.FrontCover,
                        DtAttribute.BackCover,
                        DtAttribute.InsertedSheet,
                        DtAttribute.TabPaper
                    };

                    foreach (DtAttribute attribute in checkAttribute)
                    {
                        object documentValue = m_outputHandler.BinderFile.EditDocument.GetDocumentValue(attribute);

                        // A null or false document value does not count; only an explicit true
                        // does.
                        if ((documentValue != null) && ((bool)documentValue == true))
                        {
                            IsNecessary = true;
                            break;
                        }
                    }

                    // 2.章単位に設定があるかどうかチェックし、
                    // 一つでもあれば「限定実施する」と判定する
                    if (IsNecessary == false)
                    {
                        for (int i = 0; i < m_outputHandler.BinderFile.EditDocument.GetChapterCount(); i++)
                        {
                            object chapterPrintStyle = m_outputHandler.BinderFile.EditDocument.GetChapterValue(i, DtAttribute.PrintStyle);
                            object chapterNewPartInserter = m_outputHandler.BinderFile.EditDocument.GetChapterValue(i, DtAttribute.InsertedSheet);

                            // Any chapter value for print style or inserted sheet counts,
                            // whatever it is; only its presence matters.
                            if ((chapterPrintStyle != null) || (chapterNewPartInserter != null))
                            {
                                IsNecessary = true;
                                break;
                            }

                        }
                    }

                    // 3.ページ単位に設定があるかどうかチェックし、
                    //  あれば「限定実施する」と判定する
                    if (IsNecessary == false)
                    {
                        for (int i = 0; i < m_outputHandler.BinderFile.EditDocument.GetTotalPageCount(); i++)
                        {
                            // Only the inserted sheet value is checked per page, and any non-null
                            // value counts.
                            object pageNewPartInserter = m_outputHandler.BinderFile.EditDocument.GetPageValue(i, DtAttribute.InsertedSheet);

                            if (pageNewPartInserter != null)
                            {
                                IsNecessary = true;
                                break;
                            }
                        }
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd("CDtOutputPrintHandler.IsNecessaryLimitOfPrinterProperty", "Return = {0}", IsNecessary); }

            return IsNecessary;
        }

        /// <summary>
        /// 折丁印刷設定の取得
        /// 章の印刷設定にも折丁印刷設定情報を保持するので、章にも対応します。
        /// </summary>
        /// <returns>折丁印刷設定を保持する「Dictionary」</returns>
        private Dictionary<int, CDtManuscriptPrintSettings> getManuscriptPrintSettings()
        {
            // Keys are running document page indices across all chapters, assigned in chapter
            // order. Chapter values take precedence over document values for scale and
            // arrangement. Example: chapters of 2 and 3 pages give keys 0 to 4, with keys 2 to 4
            // using the second chapter's values.
            Dictionary<int, CDtManuscriptPrintSettings> printSettingsList = new Dictionary<int, CDtManuscriptPrintSettings>();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtOutputPrintHandler." + CIwLogger.GetMethodName("getManuscriptPrintSettings"));

                // 文章の印刷設定を取得する
                DtScaleAccordingPrintArea docScale =
                    (DtScaleAccordingPrintArea)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.ScaleAccordingPrintArea);
                DtManuscriptArrange docArrange =
                    (DtManuscriptArrange)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.ManuscriptArrange);

                int pageIndex = 0;
                int chapterCount = m_outputHandler.BinderFile.EditDocument.GetChapterCount();

                // 章ごとに印刷設定の構造体を作成し、ディクショナリに登録する
                for (int chapterIndex = 0; chapterIndex < chapterCount; chapterIndex++)
                {
                    // 章に印刷設定が設定されている場合は、章の印刷設定を有効とする
                    // 章に印刷設定が設定されていない場合は、文書の印刷設定を適用する
                    object chapterScale =
                        m_outputHandler.BinderFile.EditDocument.GetChapterValue(chapterIndex, DtAttribute.ScaleAccordingPrintArea);

                    DtScaleAccordingPrintArea scale = (chapterScale != null) ? (DtScaleAccordingPrintArea)chapterScale : docScale;

                    object chapterArrange =
                        m_outputHandler.BinderFile.EditDocument.GetChapterValue(chapterIndex, DtAttribute.ManuscriptArrange);

                    DtManuscriptArrange arrange = (chapterArrange != null) ? (DtManuscriptArrange)chapterArrange : docArrange;

                    int pageCountInChapter = m_outputHandler.BinderFile.EditDocument.GetPageCountInChapter(chapterIndex);

                    // 章のページ数分ループして、ディクショナリにセットする
                    for (int pageIndexInChapter = 0; pageIndexInChapter < pageCountInChapter; pageIndexInChapter++)
                    {
                        // ページにアノテーションのオフセット調整が設定されているかどうか
                        bool isSetAnnotationOffsetPaperAdjust = false;
                        // The annotation offset flag is true when the page's own print settings
                        // contain the arrangement offset attribute, whatever its value.
                        if (m_outputHandler.BinderFile.EditDocument.GetPagePrintSettings(pageIndex).IsExistAttribute(DtAttribute.ManuscriptArrangeOffset))
                        {
                            isSetAnnotationOffsetPaperAdjust = true;
                        }
                        // The post-increment keeps the keys continuous across chapter boundaries.
                        printSettingsList.Add(pageIndex++, new CDtManuscriptPrintSettings(scale, arrange, isSetAnnotationOffsetPaperAdjust));
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd("CDtOutputPrintHandler." + CIwLogger.GetMethodName("getManuscriptPrintSettings"), "Return = {0}", printSettingsList); }

            return printSettingsList;
        }

        /// <summary>
        /// 用紙外アノテーションを出力するかどうかを判定する
        /// </summary>
        /// <param name="i_printProcessInfo">印刷処理情報</param>
        /// <returns>用紙外アノテーションの出力有無</returns>
        private bool checkOutputOutsidePageAnnoation(CDtPrintProcessInfo i_printProcessInfo)
        {
            bool isResult = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtOutputPrintHandler." + CIwLogger.GetMethodName("checkOutputOutsidePageAnnoation"), "Argument1 = {0}", i_printProcessInfo);

                // Starts from the caller's request; a request for no output is returned unchanged.
                isResult = i_printProcessInfo.IsOutputOutsidePageAnnoation;

                // アノテーションのサイズ調整が設定されていた場合はFalseを返す
                if (isResult == true)
                {
                    // 枚数を取得する
                    int docCount = (int)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.ManuscriptScaleRate);
                    DtManuscriptAdjustment docArrange =
                       (DtManuscriptAdjustment)m_outputHandler.BinderFile.EditDocument.GetDocumentValue(DtAttribute.ManuscriptAdjustment);

                    // Suppressed only when the scale count is positive and adjustment is On.
                    // Example: a count of 2 with On gives false; a count of 0 with On keeps true.
                    if ((docCount > 0) && (docArrange == DtManuscriptAdjustment.On))
                    {
                        isResult = false;
                    }
                }
            }
            finally { CDtDefines.LOGGER.LogLocalFunctionEnd("CDtOutputPrintHandler." + CIwLogger.GetMethodName("checkOutputOutsidePageAnnoation"), "Return = {0}", isResult); }

            return isResult;
        }
    }
}
