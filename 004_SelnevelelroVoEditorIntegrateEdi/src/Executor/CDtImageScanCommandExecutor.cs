/*
 * Provides the scan command and the scan-settings command, and keeps them mutually exclusive
 * through a named mutex. executeScan takes the mutex and makes sure a TWAIN driver is configured,
 * asking the user to pick one if none is. It then calls scan, which shows an off-screen modal
 * dummy window; that window's Loaded handler starts a worker with the window's handle. The
 * worker's completion handler imports the scanned files through a processing dialog, deletes them,
 * and closes the dummy window, which lets scan continue into its cleanup. m_dummyWindow and
 * m_selectDriverName carry state between scan and the completion handler.
 */
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.IO;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using System.Drawing;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using System.Drawing.Imaging;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// Owns one named mutex handle that Dispose closes, so the owner must dispose it.
    /// </summary>
    internal class CDtImageScanCommandExecutor : IDisposable
    {
        #region Constant

        private const string LOG_CLASS_NAME = "CDtImageScanCommandExecutor.";

        /// <summary>
        /// The name sits in the session-local kernel namespace, so every instance in every process
        /// of the same session opens the same mutex; a scan or settings dialog open anywhere in the
        /// session blocks both commands here.
        /// </summary>
        private const string SCANNING_MUTEX_NAME = "Local\\" + "elroVo.ImageScanning";

        /// <summary>
        /// Fixed value passed as ImportImageQFactor for every scanned import, unlike the
        /// compression setting, which comes from the configuration.
        /// </summary>
        private const int INSERT_IMAGE_QUALITY_FACTOR = 90;

        #endregion

        #region field

        private bool m_disposed;

        private CDtEditorParameter m_editorParameter;

        /// <summary>
        /// Held for the whole of a scan or settings session; canExecuteScan only probes it.
        /// </summary>
        private Mutex m_scanCommandMutex;

        /// <summary>
        /// Non-null only from scan's start until the completion handler or an error-message method
        /// closes and clears it.
        /// </summary>
        private Window m_dummyWindow;

        #endregion

        #region Property

        private CDtCommonStatusViewModel CommonStatusViewModel { get { return this.m_editorParameter.CommonStatusViewModel; } }

        private CDtDocumentViewModel DocumentViewModel { get { return this.m_editorParameter.CommonStatusViewModel.DocumentViewModel; } }

        #endregion

        #region Command

        /// <summary>
        /// Created lazily once and then reused, so WPF bindings always see the same command
        /// instance.
        /// </summary>
        internal ICommand ScanCommand
        {
            get
            {
                if (this._scanCommand == null)
                {
                    // An edit-document relay command using CanUpdateView, unlike the settings
                    // command, which is a plain integrate relay command.
                    this._scanCommand = this.createEditDocumentCommand(this.executeScan, this.canExecuteScan);
                }

                return this._scanCommand;
            }
        }

        /// <summary>
        /// Created once on first access, like ScanCommand.
        /// </summary>
        internal ICommand ScanSettingCommand
        {
            get
            {
                if (this._scanSettingCommand == null)
                {
                    this._scanSettingCommand = this.createCommand(this.executeScanSetting, this.canExecuteScanSetting);
                }

                return this._scanSettingCommand;
            }
        }

        #endregion

        #region member field

        private ICommand _scanCommand;

        private ICommand _scanSettingCommand;

        /// <summary>
        /// Driver name reported by the scan worker; scan's finally saves it to the configuration
        /// and resets it to empty, so one scan's choice is never saved twice.
        /// </summary>
        private string m_selectDriverName = string.Empty;

        #endregion

        #region constructor / destructor

        private CDtImageScanCommandExecutor()
        {
            this.m_disposed = false;

            // initiallyOwned is false, so constructing never takes ownership; if another instance
            // already created the name, this opens the existing mutex.
            this.m_scanCommandMutex = new Mutex(false, SCANNING_MUTEX_NAME);
        }

        internal CDtImageScanCommandExecutor(CDtEditorParameter i_editorParameter)
            : this()
        {
            string writeLogMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");

            try
            {
                CDtDefines.Logger.LogFunctionStart(writeLogMethodName, "Argument1 = {0}", "i_editorParameter");

                this.m_editorParameter = i_editorParameter;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(writeLogMethodName);
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

        #region function

        private ICommand createCommand(Action<object> i_execute, Predicate<object> i_canExecute)
        {
            return new CDtIntegrateRelayCommand(i_execute, i_canExecute, this.CommonStatusViewModel);
        }

        private ICommand createEditDocumentCommand(Action<object> i_execute, Predicate<object> i_canExecute)
        {
            return new CDtEditDocumentRelayCommand(i_execute, i_canExecute, this.CommonStatusViewModel, DtEditRelayCommandFunction.CanUpdateView);
        }

        #region Scan

        /// <summary>
        /// EduTwainメイン画像スキャン処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeScan(object i_parameter)
        {
            string writeLogMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeScan");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(writeLogMethodName, "Argument1 = {0}", i_parameter);

                // Non-blocking attempt; if another scan or settings session holds the mutex, the
                // command returns without any message.
                bool hasMutex = this.beginScanCommand();
                if (hasMutex)
                {
                    try
                    {
                        //コンフィグ読み込み
                        CDtScanSettingConfigurator configurator = new CDtScanSettingConfigurator();
                        // With no driver configured, the user is told and asked to choose one; a
                        // cancelled or empty choice leaves isSetting false, so no scan runs and
                        // nothing is saved.
                        bool isSetting = configurator.IsSetting();
                        if (!isSetting)
                        {
                            string formatCode = CDtMessageBox.FormatErrorCode("ITE", 201);
                            CDtMessageBox.ShowMessageBox("MG_ITE_0184", new string[] { formatCode });

                            //未設定スキャンドライバー指定
                            CDtSelectScanDriver selectScanDriver = new CDtSelectScanDriver();

                            //スキャンドライバー選択
                            string scanDriverName = selectScanDriver.Select(CDtUIUtility.GetCurrentThreadWindow());

                            if (!string.IsNullOrEmpty(scanDriverName))
                            {
                                configurator.TwainDriverName = scanDriverName;
                                configurator.SaveSetting();
                                isSetting = true;
                            }
                        }

                        //画像スキャン実行
                        if (isSetting)
                        {
                            // Blocks until the dummy window closes, which happens only when the
                            // worker's completion handler runs.
                            this.scan(configurator);
                        }
                    }
                    finally
                    {
                        // Released in finally so that an exception during scanning still frees the
                        // mutex for both commands.
                        this.endScanCommand();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(writeLogMethodName);
            }
        }

        /// <summary>
        /// プレビュー編集時実行コマンド可否判定処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>true:実行可、false:実行不可</returns>
        private bool canExecuteScan(object i_parameter)
        {
            try
            {
                bool enabled = false;

                // Both conditions must hold: the current editing mode allows import, and no scan
                // or setting session holds the mutex.
                bool canImport = this.CommonStatusViewModel.ModeManager.CurrentEditingMode.CanImport();
                if (canImport)
                {
                    enabled = this.canExecuteScan();
                }

                return enabled;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into false, so the command shows as disabled
                // instead of throwing out of a CanExecute query.
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
        }

        #endregion

        #region ScanSetting

        /// <summary>
        /// EduTwain スキャン設定
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeScanSetting(object i_parameter)
        {
            this.executeSetting();
        }

        /// <summary>
        /// プレビュー編集時実行コマンド可否判定処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>true:実行可、false:実行不可</returns>
        private bool canExecuteScanSetting(object i_parameter)
        {
            // Uses only the mutex probe, so settings stay available in editing modes that disallow
            // import.
            return this.canExecuteScan();
        }

        #endregion

        #region import

        private void scan(CDtScanSettingConfigurator i_scanSettingConfigurator)
        {
            string writeLogMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("scan");

            CDtScanExecuteBusinessWorker backWorker = null;
            IDtDeviceSettingsChangeDisabled disabler = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(writeLogMethodName, "Argument1 = {0}", i_scanSettingConfigurator);

                // Device setting changes stay disabled from here until the disabler is disposed in
                // finally, which covers the whole modal scan.
                disabler = this.CommonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange();

                // Zero-sized, placed off-screen, hidden from the taskbar and never activated, so
                // the user does not see it; it gives the worker a native window handle, and its
                // modal loop keeps this method waiting.
                this.m_dummyWindow = new Window();
                this.m_dummyWindow.Owner = CDtUIUtility.GetCurrentThreadWindow();
                this.m_dummyWindow.Left = -200;
                this.m_dummyWindow.Top = -200;
                this.m_dummyWindow.Height = 0;
                this.m_dummyWindow.Width = 0;
                this.m_dummyWindow.ResizeMode = ResizeMode.NoResize;
                this.m_dummyWindow.ShowInTaskbar = false;
                this.m_dummyWindow.ShowActivated = false;

                // Loaded fires after the native window exists, so WindowInteropHelper.Handle is
                // valid here; backWorker is captured so the finally block can dispose it.
                this.m_dummyWindow.Loaded += (object i_object, RoutedEventArgs i_routedEventArgs) =>
                {
                    WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this.m_dummyWindow);
                    backWorker = new CDtScanExecuteBusinessWorker(windowInteropHelper.Handle, i_scanSettingConfigurator.TwainDriverName);
                    backWorker.RunWorkerCompleted += this.workerRunWorkerCompletedEventHandler;
                    // The completion handler does the import and closes the dummy window, ending
                    // ShowDialog below.
                    backWorker.RunWorkerAsync();
                };

                if (this.m_dummyWindow != null)
                {
                    // Returns only after the dummy window has been closed.
                    this.m_dummyWindow.ShowDialog();
                }
            }
            finally
            {
                // backWorker stays null if Loaded never ran, for example when showing the window
                // threw.
                if (backWorker != null)
                {
                    backWorker.Dispose();
                    backWorker = null;
                }

                // The driver chosen during scanning is saved even when the scan itself failed.
                if (!string.IsNullOrEmpty(this.m_selectDriverName))
                {
                    i_scanSettingConfigurator.TwainDriverName = this.m_selectDriverName;
                    i_scanSettingConfigurator.SaveSetting();
                    this.m_selectDriverName = string.Empty;
                }

                if (disabler != null)
                {
                    disabler.Dispose();
                    disabler = null;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(writeLogMethodName);
            }
        }

        /// <summary>
        /// Runs before scan's ShowDialog returns, since it is what closes the dummy window.
        /// </summary>
        private void workerRunWorkerCompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            string writeLogMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("workerRunWorkerCompletedEventHandler");

            ArrayList scanFiles = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(writeLogMethodName, "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // A result of any other type imports nothing, but the finally block still closes
                // the dummy window so scan can finish.
                CDtScanResultData scanResultData = i_e.Result as CDtScanResultData;

                if (scanResultData != null)
                {
                    if (!string.IsNullOrEmpty(scanResultData.SelectDriverName))
                    {
                        this.m_selectDriverName = scanResultData.SelectDriverName;
                    }

                    // Assigned before the failure check so that files from a failed scan are still
                    // deleted in finally.
                    scanFiles = scanResultData.Files;
                    if (scanResultData.Result == DtScanResultType.Failure)
                    {
                        showScanDriverErrorMessage(scanResultData);
                        return;
                    }

                    if (scanFiles != null && scanFiles.Count > 0)
                    {
                        DtImageScanRunResult result = DtImageScanRunResult.None;
                        try
                        {
                            CDtImageScanRunAsyncArgs importArgs = createImportParameter(scanFiles);

                            result = importImage(importArgs);
                        }
                        catch (Exception ex)
                        {
                            // These three exception types pass to the caller; any other import
                            // exception is logged and shown as an import error.
                            if ((ex is OutOfMemoryException)
                                || (ex is CDtRestoreImpossibleException)
                                || (ex is CDtStatusInconsistentException))
                            {
                                throw;
                            }

                            CDtDefines.Logger.LogErrorException(ex);
                            result = DtImageScanRunResult.Error;
                        }

                        if (result == DtImageScanRunResult.Error)
                        {
                            //インポートエラー発生時
                            this.showImportErrorMessage();
                        }
                    }
                }
            }
            finally
            {
                // Scanned files are temporary and are removed whatever the import result. Each
                // file-system error is swallowed per file, so one undeletable file does not stop
                // the rest.
                if ((scanFiles != null) && (scanFiles.Count > 0))
                {
                    foreach (var file in scanFiles)
                    {
                        try
                        {
                            CIwFile.Delete(file.ToString());
                        }
                        catch (Exception ex)
                        when ((ex is DirectoryNotFoundException)
                        || (ex is IOException)
                        || (ex is NotSupportedException)
                        || (ex is PathTooLongException)
                        || (ex is UnauthorizedAccessException))
                        {
                        }
                    }
                }

                // Also reached on the early return after a failure, although
                // showScanDriverErrorMessage has already cleared the field by then.
                if (this.m_dummyWindow != null)
                {
                    this.m_dummyWindow.Close();
                    this.m_dummyWindow = null;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(writeLogMethodName);
            }
        }

        private void showScanDriverErrorMessage(CDtScanResultData i_scanResultData)
        {
            // The window is closed before the message box appears, and the field is cleared so the
            // handler's finally skips it.
            if (this.m_dummyWindow != null)
            {
                this.m_dummyWindow.Close();
                this.m_dummyWindow = null;
            }

            string formatCode = string.Empty;
            string messageID = "MG_ITE_0185";

            if (!string.IsNullOrEmpty(i_scanResultData.ErrorCode))
            {
                formatCode = i_scanResultData.ErrorCode;

                // With a worker error code, two specific codes select MG_ITE_0200 and any other
                // code selects MG_ITE_0185; with no code, MG_ITE_0185 is shown with the formatted
                // code ITE 200.
                if ((formatCode == "MST04111") || (formatCode == "MST04113"))
                {
                    messageID = "MG_ITE_0200";
                }
            }
            else
            {
                formatCode = CDtMessageBox.FormatErrorCode("ITE", 200);
            }

            CDtMessageBox.ShowMessageBox(messageID, new string[] { formatCode });
        }

        private void showImportErrorMessage()
        {
            if (this.m_dummyWindow != null)
            {
                this.m_dummyWindow.Close();
                this.m_dummyWindow = null;
            }

            string formatCode = CDtMessageBox.FormatErrorCode("ITE", 200);

            CDtMessageBox.ShowMessageBox("MG_ITE_0028", new string[] { formatCode });
        }

        /// <summary>
        /// Reads a fresh configurator for compression, order and rotation. Reversing is done in
        /// place, so the caller's list, later used for deletion, is reordered too.
        /// </summary>
        private static CDtImageScanRunAsyncArgs createImportParameter(ArrayList i_scanArray)
        {
            CDtImageScanRunAsyncArgs importArgs = new CDtImageScanRunAsyncArgs();
            CDtScanSettingConfigurator configurator = new CDtScanSettingConfigurator();

            // The chapter name comes from an application resource; the default image size comes
            // from the system's import paper size.
            importArgs.ChapterName = Application.Current.FindResource("GL_ITE_0001_0008") as string;
            importArgs.ImportImageCompression = configurator.ImportImageCompression;
            importArgs.ImportImageQFactor = INSERT_IMAGE_QUALITY_FACTOR;
            importArgs.IsImportOriginalDocument = false;
            importArgs.DefaultImageSize = new System.Drawing.Size(CDtSystemSettingsManager.ImportPaper.Width, CDtSystemSettingsManager.ImportPaper.Height);

            if (configurator.ImageOrder == DtScanImageOrder.FromLast)
            {
                i_scanArray.Reverse();
            }

            for (int i = 0; i < i_scanArray.Count; i++)
            {
                string fileName = (string)i_scanArray[i];

                // Rotates every second file after ordering (i = 1, 3, 5 …). For example, [a,b,c,d]
                // with FromLast becomes [d,c,b,a], and c and a are turned 180°.
                if ((((i + 1) % 2) == 0)
                    && (configurator.ImageRotate == DtScanImageRotate.Rotate))
                {
                    // Loading from a memory copy of the bytes keeps GDI+ from locking the file, so
                    // the bitmap can be saved back over the same path as BMP.
                    using (Bitmap bitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(fileName))))
                    {
                        bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                        bitmap.Save(fileName, ImageFormat.Bmp);
                    }
                }

                importArgs.ScanFiles.Add(fileName);
            }

            return importArgs;
        }

        /// <summary>
        /// Runs the import asynchronously behind a modal processing dialog and returns the view
        /// model's ScanResult. Exceptions are logged and rethrown for the caller to sort out.
        /// </summary>
        private DtImageScanRunResult importImage(CDtImageScanRunAsyncArgs i_args)
        {
            string writeLogMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("importImage");

            DtImageScanRunResult asyncResult = DtImageScanRunResult.Success;

            CDtScanProcessingViewModel scanViewModel = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(writeLogMethodName, "Argument1 = {0}", i_args);

                scanViewModel = new CDtScanProcessingViewModel(this.CommonStatusViewModel);
                scanViewModel.Initialize();

                CDtProcessingDialog importProcessingDialog = new CDtProcessingDialog();
                importProcessingDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                importProcessingDialog.DataContext = scanViewModel;

                // The import is started before ShowDialog, which blocks while it runs.
                scanViewModel.RunAsync(i_args);
                importProcessingDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                if (scanViewModel != null)
                {
                    // Read in finally, so the view model's result is returned and it is terminated
                    // even after the dialog ends abnormally.
                    asyncResult = scanViewModel.ScanResult;
                    scanViewModel.Terminate();
                    scanViewModel = null;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(writeLogMethodName, "Return = {0}", asyncResult);
            }

            return asyncResult;
        }

        #endregion

        #region ExecuteEduTwain

        /// <summary>
        /// Probes the mutex: acquires it without waiting and releases it at once, so a true result
        /// means no session currently holds it.
        /// </summary>
        private bool canExecuteScan()
        {
            bool enabled = false;

            try
            {
                enabled = this.m_scanCommandMutex.WaitOne(0);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                enabled = false;
            }
            finally
            {
                if (enabled)
                {
                    this.m_scanCommandMutex.ReleaseMutex();
                }
            }

            return enabled;
        }

        private bool beginScanCommand()
        {
            string writeLogMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("beginScanCommand");

            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(writeLogMethodName);

                // Zero timeout: returns false immediately when another session owns the mutex.
                result = this.m_scanCommandMutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex gives ownership to this thread, so it counts as acquired and
                // endScanCommand must still release it.
                result = true;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtDefines.Logger.LogErrorException(ex);

                // Out-of-memory is rethrown; any other failure means the session does not start.
                if (ex is OutOfMemoryException)
                {
                    throw;
                }

                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(writeLogMethodName, "Return = {0}", result);
            }

            return result;
        }

        private void endScanCommand()
        {
            string writeLogMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("endScanCommand");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(writeLogMethodName);

                // ReleaseMutex throws ApplicationException when the calling thread does not own
                // the mutex; that case is logged and ignored.
                this.m_scanCommandMutex.ReleaseMutex();
            }
            catch (ApplicationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(writeLogMethodName);
            }
        }

        #endregion

        #region ScanSetting

        /// <summary>
        /// Takes the same mutex as scanning, so settings cannot open during a scan. It shows the
        /// settings dialog modally and terminates its view model in finally. Exceptions other than
        /// the two rethrown types are logged and swallowed.
        /// </summary>
        private void executeSetting()
        {
            string writeLogMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeSetting");

            CDtImageViewModelBase scanSettingViewModel = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(writeLogMethodName);

                bool hasMutex = this.beginScanCommand();
                if (hasMutex)
                {
                    try
                    {
                        scanSettingViewModel = new CDtScanSettingViewModel(this.CommonStatusViewModel);
                        scanSettingViewModel.Initialize();

                        CDtScanSettingDialog scanSettingDialog = new CDtScanSettingDialog();

                        scanSettingDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                        scanSettingDialog.DataContext = scanSettingViewModel;
                        scanSettingDialog.ShowDialog();

                        // Records the dialog's result after it closes; the result is not otherwise
                        // used.
                        CDtDefines.Logger.LogCommand(false, scanSettingDialog.GetType().FullName, "Result[{0}]", scanSettingDialog.DialogResult);
                    }
                    finally
                    {
                        this.endScanCommand();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if ((ex is OutOfMemoryException)
                    || (ex is CDtRestoreImpossibleException))
                {
                    throw;
                }
            }
            finally
            {
                if (scanSettingViewModel != null)
                {
                    scanSettingViewModel.Terminate();
                    scanSettingViewModel = null;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(writeLogMethodName);
            }
        }

        #endregion


        #endregion
        #region Dispose処理
        /// <summary>
        /// リソース開放処理
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization is harmless here because the class declares no finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソース開放処理
        /// </summary>
        private void Dispose(bool i_disposeManaged)
        {
            // マネージリソースの開放
            if (i_disposeManaged && !this.m_disposed)
            {
                // Closes this instance's mutex handle; the m_disposed flag makes repeated Dispose
                // calls do nothing.
                if (this.m_scanCommandMutex != null)
                {
                    this.m_scanCommandMutex.Dispose();
                    this.m_scanCommandMutex = null;
                }
                this.m_disposed = true;
            }
        }

        #endregion
    }
}
