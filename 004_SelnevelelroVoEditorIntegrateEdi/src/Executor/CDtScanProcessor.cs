/*
 * Runs a scan import into the desktop document model without blocking the caller. ScanAsync marks
 * the processor busy, blocks document model access and device setting changes, then starts a
 * background task that hands preparation, conversion, import and cleanup to the model's task
 * scheduler. A continuation on the caller's synchronization context undoes the blocking, passes
 * the result to the completion handler, raises CompleteScan and clears IsScanning. Converted pages
 * go to a temporary folder that is created on first use and deleted on Dispose. Each import is
 * given a chapter name made from a prefix and the first unused four-digit number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// Holds the scan state shown through IsScanning and owns the temporary folder used for
    /// conversion; the document model and import processor are only borrowed from the constructor's
    /// caller.
    /// </summary>
    public class CDtScanProcessor : IDisposable, INotifyPropertyChanged
    {
        #region Member variables

        private const string LOG_CLASS_NAME = "CDtScanProcessor";
        private const string TEMPFOLDER_NAME = "Scan";
        private const string FILE_TEMPFOLDER_NAME = "File";
        /// <summary>
        /// Makes Dispose delete the temporary folder at most once.
        /// </summary>
        private bool m_disposed;
        private CDtUtility m_utility;
        private CDtDesktopDocumentModel m_documentModel;
        private CDtCommonImportProcessor m_commonImportProcessor;
        /// <summary>
        /// Set to true when ScanAsync starts and back to false either in the completion
        /// continuation or in the synchronous failure path.
        /// </summary>
        private bool _isScanning;
        /// <summary>
        /// Stays null until EditorTemporaryFolder is first read, and is set back to null after a
        /// successful delete.
        /// </summary>
        private string _editorTemporaryFolder;

        #endregion Member variables

        #region Constructors

        public CDtScanProcessor(CDtUtility i_utility, CDtDesktopDocumentModel i_documentModel, CDtCommonImportProcessor i_importProcessor)
        {
            m_utility = i_utility;
            m_documentModel = i_documentModel;
            m_commonImportProcessor = i_importProcessor;
        }

        #endregion Constructors

        #region Properties

        public bool IsScanning
        {
            get
            {
                return _isScanning;
            }

            set
            {
                // Equality check suppresses redundant notifications; setting false twice in a row
                // raises PropertyChanged only once.
                if (_isScanning != value)
                {
                    _isScanning = value;
                    this.NotifyPropertyChanged("IsScanning");
                }
            }
        }

        /// <summary>
        /// Gets the editor temporary folder, creating it on first use.
        /// </summary>
        private string EditorTemporaryFolder
        {
            get
            {
                // On first read the folder is created through m_utility; every later read returns
                // the cached path without touching the file system.
                if (_editorTemporaryFolder == null)
                {
                    _editorTemporaryFolder = this.createEditorTemporaryFolder();
                }
                return _editorTemporaryFolder;
            }
        }
        #endregion Properties

        #region Events

        /// <summary>
        /// Occurrs when the value of scanning property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when scanning is about to start.
        /// </summary>
        internal event EventHandler ReadyScanning;

        /// <summary>
        /// Occurs when scanning is completed.
        /// </summary>
        public event EventHandler<CDtChangeEventArgs> CompleteScan;
        #endregion Events

        #region Public methods

        public void Dispose()
        {
            // The finalizer is suppressed because all cleanup has already run through
            // Dispose(true).
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override string ToString()
        {
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "IsScanning", this.IsScanning);
        }

        /// <summary>
        /// Scans the document.
        /// </summary>
        /// <param name="i_fileList">The Name list of the scanning file.</param> 
        /// <param name="i_isImportOriginalFile">whether to import a original file.</param> 
        /// <param name="i_name">The name that gives the chapter of scanning.</param> 
        /// <param name="i_defaultImageSize">Size of defalut image [Pixels].</param> 
        /// <param name="i_importImageCompression">Compression method of image data.</param>
        /// <param name="i_qFactor">Compressed quality [1..100].</param>
        /// <param name="i_documentModelAccessDisabled">
        /// An object to use to disable access to the document model.
        /// </param>
        /// <param name="i_deviceSettingsChangeManager">
        /// An object to use to disable device setting changes.
        /// </param>
        /// <param name="i_completHandler">
        /// The handler to be invoked when scanning is completed.
        /// </param>
        internal void ScanAsync(
            IList<string> i_fileList, 
            bool i_isImportOriginalFile,
            string i_name, 
            Size i_defaultImageSize, 
            DtImportImageCompression i_importImageCompression, 
            int i_qFactor, 
            CDtDocumentModelAccessDisabled i_documentModelAccessDisabled,
            IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager,
            ScanCompletHandler i_completHandler)
        {
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("ScanAsync");

            // Captured by the lambdas below; it stays None unless the import step assigns Success
            // or Error, for example when PrepareImport throws.
            DtImageScanRunResult result = new DtImageScanRunResult();
            bool isDocumentModelAccessDisabled = false;
            IDtDeviceSettingsChangeDisabled deviceSettingChangeDisable = null;
            // Lets the catch block call the completion handler with None only if the continuation
            // has not already called it.
            bool isCompletHandlerCalled = false;
            result = DtImageScanRunResult.None;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    methodName,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}",
                    i_fileList, 
                    i_isImportOriginalFile, 
                    i_name, 
                    i_defaultImageSize, 
                    i_importImageCompression, 
                    i_qFactor, 
                    i_documentModelAccessDisabled,
                    i_deviceSettingsChangeManager, 
                    i_completHandler);
                // ReadyScanning is raised before any state changes, so a handler that throws
                // leaves nothing to undo beyond what the catch resets.
                if (ReadyScanning != null)
                {
                    ReadyScanning(this, new EventArgs());
                }
                // The busy flags are set before blocking starts; both the continuation and the
                // catch block reset them in the same order.
                m_commonImportProcessor.IsImporting = true;
                this.IsScanning = true;
                //Start UI blocking.
                i_documentModelAccessDisabled.Start();
                // Set immediately after Start so the cleanup paths call End only when Start has
                // succeeded.
                isDocumentModelAccessDisabled = true;
                deviceSettingChangeDisable = i_deviceSettingsChangeManager.DisableDeviceSettingsChange();

                CDtChangeEventArgs changeEventArgs = null;
                // The outer task runs off the calling thread, while each piece of model work is
                // passed to m_documentModel.TaskScheduler through CDtModelTaskFactory.RunNew.
                Task.Factory.StartNew(() =>
                {
                    CDtModelTaskFactory.RunNew(
                        m_documentModel.TaskScheduler,
                        () => m_documentModel.PrepareImport(false, true, null, null, null));

                    CDtImportFile importResul = null;
                    bool isSuccess = false;
                    CDtModelTaskFactory.RunNew(
                        m_documentModel.TaskScheduler,
                        () =>
                        {
                            try
                            {
                                // Reading this property creates the per-processor Scan folder if
                                // needed; the File subfolder inside it is then created to receive
                                // the converted pages.
                                string editorTemporaryPath = this.EditorTemporaryFolder;
                                string fileTemporaryPath = CDtTemporaryFolderCreater.Create(editorTemporaryPath, FILE_TEMPFOLDER_NAME);
                                importResul = this.import(
                                    i_fileList, 
                                    fileTemporaryPath, 
                                    i_isImportOriginalFile, 
                                    i_name, 
                                    i_defaultImageSize, 
                                    i_importImageCompression, 
                                    i_qFactor);
                                // Only a Success import result maps to Success; any other result,
                                // including a failed conversion, maps to Error.
                                if (importResul.Result == DtImportResult.Success)
                                {
                                    result = DtImageScanRunResult.Success;
                                }
                                else
                                {
                                    result = DtImageScanRunResult.Error;
                                }

                                // Becomes true once import returns without throwing, even when its
                                // result is Error; ClearupImport receives this flag as its success
                                // argument.
                                isSuccess = true;
                            }
                            finally
                            {
                                // Runs in finally so the import is cleared up even when import
                                // throws; it also produces the change arguments later passed to
                                // CompleteScan.
                                m_documentModel.ClearupImport(isSuccess, out changeEventArgs);
                            }
                        });

                }).ContinueWith((task) =>
                {
                    // No continuation options are given, so this runs whether the task completes
                    // or faults, on the synchronization context captured when ScanAsync was
                    // called.
                    if (isDocumentModelAccessDisabled)
                    {
                        i_documentModelAccessDisabled.End();
                        isDocumentModelAccessDisabled = false;
                    }
                    // Importing is cleared after model access is re-enabled and before the device
                    // settings lock is released.
                    m_commonImportProcessor.IsImporting = false;

                    //ドキュメントモデルの操作無効化終了,
                    if (deviceSettingChangeDisable != null)
                    {
                        deviceSettingChangeDisable.Dispose();
                        deviceSettingChangeDisable = null;
                    }

                    //コンプリートハンドラコールバック.
                    i_completHandler(result);
                    // Set after the handler returns; if the handler throws, neither CompleteScan
                    // nor the IsScanning reset below runs.
                    isCompletHandlerCalled = true;

                    //スキャンの更新終了通知
                    if (this.CompleteScan != null)
                    {
                        // changeEventArgs is null when the task failed before ClearupImport ran,
                        // for example if PrepareImport threw.
                        this.CompleteScan(this, changeEventArgs);
                    }

                    //ボタン解除
                    this.IsScanning = false;

                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception)
            {
                // Covers only the synchronous part of ScanAsync; it reverses each state change
                // made so far, reports None to the handler, then rethrows.
                if (isDocumentModelAccessDisabled)
                {
                    i_documentModelAccessDisabled.End();
                    isDocumentModelAccessDisabled = false;
                }
                m_commonImportProcessor.IsImporting = false;
                if (deviceSettingChangeDisable != null)
                {
                    deviceSettingChangeDisable.Dispose();
                    deviceSettingChangeDisable = null;
                }
                if (!isCompletHandlerCalled)
                {
                    // Called with None so the caller is told that the scan ended even when it
                    // failed before any work was scheduled.
                    i_completHandler(DtImageScanRunResult.None);
                }
                this.IsScanning = false;
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
            }
        }
        #endregion Public methods

        #region Methods

        /// <summary>
        /// Releases the resources.
        /// </summary>
        /// <param name="i_disposing">Whether managed resources are released.</param>
        private void Dispose(bool i_disposing)
        {
            // deleteTemporaryFile swallows most errors, so the flag is set even when deletion
            // fails; an OutOfMemoryException escapes first and leaves the flag false.
            if (i_disposing && !m_disposed)
            {
                this.deleteTemporaryFile();
                m_disposed = true;
            }
        }

        /// <summary>
        /// Notifies the property changed event.
        /// </summary>
        /// <param name="i_propertyName">The name of the property that 
        /// was changed.</param>
        private void NotifyPropertyChanged(
            [CallerMemberName] string i_propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(
                    this, 
                    new PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// Imports the document.
        /// </summary>
        /// <param name="i_fileList">The Name list of the scanning file.</param> 
        /// <param name="i_folderPath">temp folder of importing</param> 
        /// <param name="i_isImportOriginalFile">whether to import a original file.</param> 
        /// <param name="i_name">The name that gives the chapter of scanning.</param> 
        /// <param name="i_defaultImageSize">Size of defalut image [Pixels].</param> 
        /// <param name="i_importImageCompression">Compression method of image data.</param>
        /// <param name="i_qFactor">Compressed quality [1..100].</param>
        /// <returns>The importing result of the file</returns>
        private CDtImportFile import(
            IList<string> i_fileList, 
            string i_folderPath,
            bool i_isImportOriginalFile,
            string i_name, 
            Size i_defaultImageSize, 
            DtImportImageCompression i_importImageCompression, 
            int i_qFactor)
        {
            CDtImportFile importResul = null;
            // Any compression value other than Lossless is mapped to the lossy PDF filter.
            DtPDFFilterType filterType = DtPDFFilterType.Lossy;       //lossy compression

            if (i_importImageCompression == DtImportImageCompression.Lossless)
            {
                filterType = DtPDFFilterType.Lossless;             //lossless compression
            }

            // The original file is imported only when the caller asks for it; otherwise the
            // model's default applies.
            DtIsImportOriginalFile isImportOriginalFile = DtIsImportOriginalFile.Default;
            if (i_isImportOriginalFile)
            {
                isImportOriginalFile = DtIsImportOriginalFile.Yes;
            }

            // The chapter name is computed once, so every file in this scan gets the same name.
            string chapterName = this.getScannedChapterName(i_name);

            // Import file list
            CDtImportFileList files = new CDtImportFileList();
            // An empty file list still yields an empty CDtImportFileList, which is passed on to
            // the converter.
            foreach (string fileName in i_fileList)
            {
                CDtImportFile scannedFilePath = new CDtImportFile();
                scannedFilePath.FilePath = fileName;
                scannedFilePath.IsImportOriginalFile = isImportOriginalFile;
                scannedFilePath.Name = chapterName;
                scannedFilePath.Result = DtImportResult.None;
                files.Add(scannedFilePath);
            }

            // Get the size of the image to import
            Size importImageSize = m_documentModel.GetImportImageSize(i_defaultImageSize);

            // Convert the scanned files for import
            CDtImportFile convertResult = CDtImportFileConverter.ConvertImportFileForImage(
                files, i_folderPath, importImageSize, false, filterType, i_qFactor);
            // If conversion does not succeed, its result is returned as it is and no import is
            // attempted.
            importResul = convertResult;

            // The import reads the converted output in i_folderPath, not the original scanned
            // paths.
            if (convertResult.Result == DtImportResult.Success)
            {
                // Import the converted files.
                importResul = m_documentModel.Import(
                    convertResult, i_folderPath, true, false);
            }

            return importResul;
        }

        /// <summary>
        /// Creates the editor temporary folder.
        /// </summary>
        private string createEditorTemporaryFolder()
        {
            return m_utility.GetLocalTempPathEveryWindowAndCreateFolder(TEMPFOLDER_NAME);
        }

        private void deleteTemporaryFile()
        {
            // There is nothing to delete if the folder was never created or has already been
            // deleted.
            if (!string.IsNullOrEmpty(this._editorTemporaryFolder))
            {
                try
                {
                    CDtTemporaryFolderCreater.DeleteFolder(this._editorTemporaryFolder);
                    // Reset only after a successful delete, so a failed delete leaves the path
                    // recorded.
                    this._editorTemporaryFolder = null;
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // OutOfMemoryException is rethrown after logging; every other failure is
                    // logged and ignored.
                    throw;
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
        }

        /// <summary>
        /// Returns i_nameHead followed by the smallest number, padded to at least four digits, that
        /// no existing chapter name uses.
        /// </summary>
        private string getScannedChapterName(string i_nameHead)
        {
            string name = string.Empty;

            // Reads the binder's chapter names and picks the number inside one delegate run on the
            // model's scheduler; the result is handed back through the captured name.
            Action action = () =>
                {
                    // Chapter information retain by the binder document
                    IDtBinderDocument binderDoc = m_documentModel.GetBinderDocument();
                    int chapterCount = binderDoc.GetChapterCount();

                    IList<string> chapterNameList = new List<string>();
                    for (int index = 0; index < chapterCount; index++)
                    {
                        string chapterName = binderDoc.GetChapterName(index);
                        chapterNameList.Add(chapterName);
                    }

                    // Chapter name(number four digits) to give it.
                    string numeric = string.Empty;
                    int count = 0;
                    int targetLength = 4;
                    count = 1;
                    // Example: with prefix "Scan" and chapters "Scan0001" and "Scan0002", count 1
                    // and 2 are taken, so count 3 gives "Scan0003"; past 9999 the D4 format simply
                    // widens, e.g. "Scan10000".
                    for (; count < int.MaxValue; count++)
                    {
                        // Numeric convert which has four digits at least.
                        string format = "D" + targetLength.ToString(CultureInfo.CurrentCulture);

                        numeric = count.ToString(format, CultureInfo.CurrentCulture);

                        // List.Contains uses exact, case-sensitive string equality, so "scan0001"
                        // does not block "Scan0001".
                        if (!chapterNameList.Contains(i_nameHead + numeric))
                        {
                            break;
                        }
                    }

                    name = i_nameHead + numeric;
                };

            // Acquire the chapter information and creates the acquisition name
            CDtModelTaskFactory.RunNew(m_documentModel.TaskScheduler, () => action());

            // name holds whatever the delegate assigned and is still empty if it did not run.
            return name;
        }
        #endregion Methods
    }
}
