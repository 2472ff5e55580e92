/*
 * Exports the current document to PDF. export builds a CDtExportPdfSettings from the user's
 * choices, shows a modal progress dialog and runs the conversion on a BackgroundWorker whose
 * completion goes to exportWorkerCompleted. Progress events from the conversion pass through
 * progressChange, which moves them onto the dialog's dispatcher thread. Cancellation reaches the
 * conversion through a shared CancellationTokenSource and through the worker's CancellationPending
 * flag. Detail settings are read from and written to a per-user XML file kept in m_xmlDocument, so
 * LoadDetailSettingData must run before SaveDetailSettingData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.PdfExport;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
	using static Selnevel.elroVo.CommonUI.PdfSettingDialog.CDtPdfSettingXmlUtility;
	using static CDtExportPostprocessingHelper;
	using static CDtExportUtility;
	using static CDtToModelSettingConverter;
    /// <summary>
    /// PDF形式ドキュメント出力Processor
    /// </summary>
    internal class CDtExportPdfProcessor : CDtExportProcessor
    {
        /// <summary>
        /// PDF設定ファイル名（PDF変換設定）
        /// </summary>
        private const string PDF_SETTING_FILE_NAME = "PdfSetting.xml";

        /// <summary>
        /// PDF設定ファイルパス（PDF変換設定）
        /// </summary>
        private static readonly string s_pdfSettingsFileFullPath =
            Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor",
                LocaleType.Current), PDF_SETTING_FILE_NAME);

        /// <summary>
        /// 保存済みのxml文書
        /// </summary>
        private XmlDocument m_xmlDocument;

        /// <summary>
        /// 定数：ファイル出力結果メッセージID（パスワード保護のみ設定）
        /// </summary>
        protected override string CommonExportErrorMessageID
        {
            get { return "MG_ITE_0115"; }
        }

        /// <summary>
        /// 定数：出力範囲無効エラーメッセージID
        /// </summary>
        protected override string OutputRangeErrorMessageID
        {
            get { return "MG_ITE_0107"; }
        }

        /// <summary>
        /// 定数：エラーコード
        /// </summary>
        protected override CDtDefines.DtErrorCode ExportErrorCode
        {
            // The shared export code gets its PDF-specific identifiers from these overrides;
            // checkOutputRangeBookletPrinting also turns this error code into an integer to build
            // its warning code.
            get { return CDtDefines.DtErrorCode.ExportPdfError; }
        }

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtExportPdfProcessor()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_desktopDocumentModel">DesktopDocumentModelクラスのインスタンス</param>
        public CDtExportPdfProcessor(Window i_mainWindow, CDtDesktopDocumentModel i_desktopDocumentModel)
            : base(i_mainWindow, i_desktopDocumentModel)
        {
        }

        #endregion コンストラクタ

        /// <summary>
        /// ドキュメント出力処理。
        /// 《PDFドキュメント出力ダイアログ》を表示
        /// </summary>
        /// <param name="i_exportSettings">ユーザーが指定したドキュメント出力の設定がセットされた CDtExportSettings</param>
        /// <param name="i_libraryFileData">編集対象のlibファイル</param>
        /// <param name="i_thereforeProcessor">T4関連処理クラス</param>
        protected override void export(CDtExportSettings i_exportSettings, CDtLibraryFileData i_libraryFileData,
                            CDtT4FileProcessor i_thereforeProcessor)
        {
            // The try/finally is only there so the end-of-function log entry is written even when
            // setup throws; with no catch, exceptions still reach the caller.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtExportProcessor.export",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_exportSettings, i_libraryFileData);
                // ShowDialog below blocks until the dialog closes, so the worker stays alive and
                // is disposed only after the whole export has finished.
                using (BackgroundWorker exportWorker = new BackgroundWorker())
                {
                    exportWorker.DoWork += exportPdfWorker;
                    exportWorker.RunWorkerCompleted += exportWorkerCompleted;
                    exportWorker.WorkerSupportsCancellation = true;
                    // A new token source is created for every export and stored in the shared
                    // field, replacing any earlier one. The same instance goes to both the dialog
                    // and the settings, so one cancel reaches both.
                    m_cancellationTokenSource = new CancellationTokenSource();

                    // A supplied library file means the export also saves to a cabinet, and that
                    // flag feeds the annotation-extraction decision in createExportPdfSettings.
                    bool isSaveCabinet = i_libraryFileData != null;
                    CDtExportPdfSettings exportPdfSettings = createExportPdfSettings(i_exportSettings, isSaveCabinet);

                    CDtPdfExportingDialog dialog = new CDtPdfExportingDialog();
                    dialog.Owner = m_mainWindow;
                    // TryFindResource returns null instead of throwing when the key is missing, so
                    // a missing resource leaves the title empty.
                    string titlePdfExportingDialog =
                        Application.Current.TryFindResource("GL_ITE_1021_0001") as string;
                    dialog.Title = titlePdfExportingDialog;
                    // PDF出力ダイアログに「出力中」表示。
                    string strProgressMessagePdfExportingDialog =
                        Application.Current.TryFindResource("GL_ITE_1021_0002") as string;
                    // PDF出力ダイアログのキャンセルボタン名を変更。

                    dialog.PdfExportingViewModel.CancelButtonCaption =
                        Application.Current.TryFindResource("GL_ITE_1021_0004") as string;
                    dialog.PdfExportingViewModel.ProgressMessage = strProgressMessagePdfExportingDialog;


                    dialog.PdfExportingViewModel.IsCancelPossible = true;
                    // The dialog receives the worker and, two lines below, the token source, so it
                    // can reach both cancellation paths the worker code checks.
                    dialog.PdfExportingViewModel.BackgroundWorker = exportWorker;
                    m_pdfExportingDialog = dialog;
                    dialog.PdfExportingViewModel.CancellationTokenSource = m_cancellationTokenSource;
                    exportPdfSettings.CancelToken = m_cancellationTokenSource.Token;
                    // The conversion may raise progress events on the worker thread, and
                    // progressChange handles that thread switch.
                    exportPdfSettings.ProgressChangedEventHandler +=
                        progressChange;
                    // From here on the progress dialog, not the main window, is the owner window
                    // used for the rest of the export.
                    m_ownerWindow = dialog;
                    CDtExportPdfArgs exportPdfArgs = new CDtExportPdfArgs(dialog, exportPdfSettings,
                        i_libraryFileData, i_thereforeProcessor);

                    // The worker must start before ShowDialog, which blocks this thread. The modal
                    // loop keeps the dialog's dispatcher running, so the worker's Invoke and
                    // BeginInvoke calls are still processed.
                    exportWorker.RunWorkerAsync(exportPdfArgs);
                    dialog.ShowDialog();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtExportProcessor.export");
            }
        }

        /// <summary>
        /// PDFドキュメント：ブックレット印刷チェック
        /// </summary>
        /// <param name="i_outputRange">出力範囲情報</param>
        protected override bool checkOutputRangeBookletPrinting(CDtOutputRange i_outputRange)
        {
            // A warning is shown and false returned only when a partial range (index or search) is
            // requested while booklet multipage output cannot take a range; a whole-document range
            // always passes.
            bool result = true;
            if (i_outputRange.RangeMode != DtOutputRangeMode.DtAll &&
                !DocumentOutputFacade.CanSetOutputRange(DtOutputMode.BookletMultipage))
            {
                result = false;
                CDtCommonMessageBox.ShowMessageBox(m_mainWindow, "MG_ITE_0151",
                                                   CDtCommonMessageBox.FormatWarningCode("IDO", Convert.ToInt32(CDtDefines.DtErrorCode.ExportPdfError, CultureInfo.InvariantCulture)));
            }
            return result;
        }

        /// <summary>
        /// PDF設定UI （DocumentOutputファイル以外では詳細設定のロードの仕方が異なるので、分離）
        /// </summary>
        /// <returns>ロードしたドキュメント出力詳細設定</returns>
        protected override IList<object> LoadDetailSettingData(CDtExportOption i_option)
        {
            List<object> result = new List<object>();
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                      nameof(CDtExportPdfProcessor) + "." + CIwLogger.GetMethodName("LoadDetailSettingData"),
                      "Argument1 = {0}",
                      i_option);

                // A fresh document is created on every load. If the file does not exist it stays
                // empty with a null DocumentElement, and that null is passed on as is;
                // SaveDetailSettingData uses the null to detect that defaults must be written
                // first.
                m_xmlDocument = new XmlDocument();
                if (File.Exists(s_pdfSettingsFileFullPath))
                {
                    CIwFile.Load(ref m_xmlDocument, s_pdfSettingsFileFullPath);
                }
                // xmlファイルから設定値を取得し、CDtPdfSettingsDataクラスに設定して、返却
                object pdfSettings = ConvertToPdfSettingsData(m_xmlDocument.DocumentElement, DtTiffSettingType.ImagedPdf);

                // If no settings object comes back, an empty list is returned instead of a list
                // holding null.
                if (pdfSettings != null)
                {
                    result.Add(pdfSettings);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // The exception is logged here and then rethrown with its original stack, so
                // callers still see the failure.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    nameof(CDtExportPdfProcessor) + "." +
                    CIwLogger.GetMethodName("LoadDetailSettingData"),
                    "Return = {0}",
                    result);
            }
            return result;
        }

        /// <summary>
        /// PDF設定UI （DocumentOutputファイル以外では詳細設定のロードの仕方が異なるので、分離
        /// 「デフォルトにもどす」ボタンでのPDFデフォルトインストールはDocumentOutputで実行
        /// </summary>
        /// <param name="i_saveSetting"></param>
        protected override void SaveDetailSettingData(IList<object> i_saveSetting)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                      nameof(CDtExportPdfProcessor) + "." + CIwLogger.GetMethodName("SaveDetailSettingData"),
                      "Argument1 = {0}",
                      i_saveSetting);
                // 保存するデータ（PDF、TIFF）を取得し、そのデータをxmlファイルに保存
                if (i_saveSetting.Count == 1)
                {
                    // This code runs only when exactly one setting object is passed; any other
                    // count saves nothing and gives no error. It writes into the XmlDocument kept
                    // by LoadDetailSettingData, so that method must have run first.
                    IXPathNavigable element = m_xmlDocument.DocumentElement;
                    //実行中IntegrateEditorが書いたPDFのデフォルトを保持するファイルがなければデフォルトのセットを行う。
                    if (m_xmlDocument.DocumentElement == null)
                    {
                        // With no saved file, the default settings are first written into
                        // m_xmlDocument. element is then read again because the document now has a
                        // root, and the user's values are merged over it.
                        string directoryPath = Path.GetDirectoryName(s_pdfSettingsFileFullPath);
                        InitializePdfSetting(directoryPath, m_xmlDocument);
                        element = m_xmlDocument.DocumentElement;
                    }
                    // ConvertToXmlElement takes element by ref. The file is overwritten only when
                    // it returns true; otherwise nothing on disk changes.
                    if (ConvertToXmlElement(i_saveSetting[0], DtTiffSettingType.ImagedPdf, ref element))
                    {
                        m_xmlDocument.Save(s_pdfSettingsFileFullPath);
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    nameof(CDtExportPdfProcessor) + "." + CIwLogger.GetMethodName("SaveDetailSettingData"));
            }
        }

        /// <summary>
        /// 「PDFファイルに出力」ダイアログの設定
        /// </summary>
        protected override void SetSaveFileDialogData(CDtSaveFileDialogData io_dialogData)
        {
            // ●ファイル指定エリア関連-------------------------------------------

            // ファイルのフィルター（あればそのリソース文字列を取得して、追加
            string filterString = Application.Current.FindResource("GL_ITE_1015_0002") as string;
            // The resource text becomes the description half of a "description|pattern" pair, the
            // filter format that file dialogs expect. FindResource, unlike TryFindResource, throws
            // when the key is missing.
            filterString += "|*.pdf";

            io_dialogData.ExportFileType = DtExportFileType.PDF;
            io_dialogData.TitleId = "GL_ITE_1016_0002"; // {0}ファイル出力
            io_dialogData.DefaultFileName = DocumentOutputFacade.GetExportFileName(".pdf");
            io_dialogData.FilterString = filterString;
            io_dialogData.DefaultExt = ".pdf";

            // ●出力範囲エリア関連 ----------------------------------
            io_dialogData.CanSetOutputRange = DocumentOutputFacade.CanSetOutputRange(DtOutputMode.BookletMultipage);
            // Index and search ranges are offered only when booklet multipage accepts a range, the
            // same condition checkOutputRangeBookletPrinting rejects, so the two checks match.
            io_dialogData.ExportRangeFlags = io_dialogData.CanSetOutputRange ?
                DtOutputRangeMode.DtAll | DtOutputRangeMode.DtIndex | DtOutputRangeMode.DtSearch :
                DtOutputRangeMode.DtAll;
            io_dialogData.CheckExportRangeHandler = CheckPrintPageRangeCallback;
            // 印刷ページ範囲チェック
        }

        /// <summary>
        /// May be called from the worker thread. It calls setProgress directly only when already on
        /// the dialog's thread, and otherwise queues it with BeginInvoke so the conversion does not
        /// wait for the UI. Null arguments are ignored.
        /// </summary>
        private void progressChange(object i_sender, CDtProgressChangedArgs i_args)
        {
            if (i_args == null)
            {
                return;
            }
            if (m_pdfExportingDialog.Dispatcher.Thread == Thread.CurrentThread)
            {
                setProgress(i_args.Progress);
            }
            else
            {
                m_pdfExportingDialog.Dispatcher.BeginInvoke(new Action<int>(setProgress), i_args.Progress);
            }
        }

        /// <summary>
        /// Progress 0 marks the start: it shows the progress bar and switches the message to the
        /// waiting text. Positive values only move the bar. A negative value is still stored in
        /// ProgressValue by the first line but changes nothing else.
        /// </summary>
        private void setProgress(int i_progress)
        {
            m_pdfExportingDialog.PdfExportingViewModel.ProgressValue = i_progress;
            if (i_progress == 0)
            {
                m_pdfExportingDialog.PdfExportingViewModel.ProgressVisibility =
                    Visibility.Visible;
                string progressMessageWaiting =
                        Application.Current.FindResource("GL_ITE_1021_0003") as string;
                m_pdfExportingDialog.PdfExportingViewModel.ProgressMessage = progressMessageWaiting;
            }
            else if (i_progress > 0)
            {
                m_pdfExportingDialog.PdfExportingViewModel.ProgressValue = i_progress;
            }
        }

        /// <summary>
        /// PDFファイルを作成する
        /// </summary>
        /// <param name="i_sender">アクションを起こしたオブジェクト</param>
        /// <param name="i_eventArgs">PDFファイル作成イベント カスタムデータ</param>
        private void exportPdfWorker(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            // Declared outside the try so both catch blocks can still mark the arguments as
            // failed.
            CDtExportPdfArgs exportPdfArgs = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtExportProcessor.exportPdfWorker",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender, i_eventArgs);

                var exportWorker = i_sender as BackgroundWorker;
                exportPdfArgs = i_eventArgs.Argument as CDtExportPdfArgs;
                // The arguments object is set as the worker result at once, so the completion
                // handler receives it even when a later step throws; its own Result field is
                // filled in below.
                i_eventArgs.Result = exportPdfArgs;
                bool shouldContinueProcessing = true;
                // Export initialisation is called here only for a whole-document range.
                if (exportPdfArgs.ExportPdfSettings.OutputRange.RangeMode == DtOutputRangeMode.DtAll)
                {
                    DocumentOutputFacade.InitializeExport(exportPdfArgs.ExportPdfSettings.OutputRange);
                }

                //PDF変換前のマニュスクリプトアロットメントチェック
                if (DocumentOutputFacade.IsManuscriptOutOfAreaForExport())
                {
                    //アロットメントエラー
                    DtMessageResult exportAllotmentCheckResult = DtMessageResult.None;
                    // Invoke is synchronous: the worker waits while the message box runs on the
                    // dialog's UI thread. Only a No answer stops the export; every other answer
                    // continues.
                    exportPdfArgs.Dialog.Dispatcher.Invoke(() => { exportAllotmentCheckResult =
                        CDtCommonMessageBox.ShowMessageBox(exportPdfArgs.Dialog, "MG_ITE_0035", string.Empty); });

                    //エラーダイアログが「いいえ」の場合は、処理を中断
                    if (exportAllotmentCheckResult == DtMessageResult.No)
                    {
                        shouldContinueProcessing = false;
                    }
                }

                if (shouldContinueProcessing)
                {
                    // Cancellation is checked once here, before conversion starts. The exception
                    // is caught below and turned into a Cancel result. Cancellation during
                    // conversion relies on the token held in the settings.
                    if (exportWorker.CancellationPending)
                    {
                        throw new TaskCanceledException("キャンセルしました。");
                    }

                    // The result is kept in the shared field so the cancel handler below, and
                    // other code after the worker, can read or change it.
                    CDtExportPdfResult outputResult = DocumentOutputFacade.ExportPdf(exportPdfArgs.ExportPdfSettings);
                    m_outputResult = outputResult;
                    // Only after a successful conversion are the T4 upload and then the cabinet
                    // update run, in that order, on the worker thread. Each receives the dialog or
                    // its dispatcher for any UI work.
                    if (m_outputResult.Result == DtOutputResultCode.Success)
                    {
                        // T4処理
                        UploadTherefore(exportPdfArgs.ThereforeProcessor, exportPdfArgs.Dialog.Dispatcher, exportPdfArgs.ExportPdfSettings, m_outputResult);
                        // キャビネット更新処理
                        UpdateCabinet(exportPdfArgs.LibraryFileData, exportPdfArgs.Dialog, exportPdfArgs.ExportPdfSettings, m_outputResult);
                        exportPdfArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Success;
                    }
                    //条件(outputResult.Result == DtOutputResultCode.Success)以外
                    else if (m_outputResult.Result == DtOutputResultCode.Cancel)
                    {
                        // Cancel and every other non-success result both map to Fail; the
                        // difference survives only in m_outputResult.Result.
                        exportPdfArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                    }
                    else
                    {
                        exportPdfArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                    }
                }
                else
                {
                    // When the user answers No to the allotment warning, the worker reports
                    // Success, so stopping there is not treated as a failure.
                    exportPdfArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Success;
                }
            }
            // PDF変換処理でキャンセルが実行されたときのCanceledException
            catch (TaskCanceledException)
            {
                // Cancellation can arrive before any result exists (the check above) or after
                // ExportPdf has produced one, so either create a Cancel result or mark the
                // existing one Cancel.
                if (m_outputResult == null)
                {
                    m_outputResult = new CDtOutputResult("IDO", DtOutputResultCode.Cancel);
                }
                else if (m_outputResult != null)
                {
                    m_outputResult.Result = DtOutputResultCode.Cancel;
                }

                // exportPdfArgs is still null if the cancellation arrived before the argument was
                // read, so it is checked first.
                if (exportPdfArgs != null)
                {
                    exportPdfArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            catch (Exception exception)
            {
                // Any other exception is logged and swallowed, so the worker finishes normally
                // with a Fail result instead of an error on RunWorkerCompleted. If the argument
                // was not a CDtExportPdfArgs, the null dereference also ends up here.
                CDtDefines.Logger.LogErrorException(exception);
                if (exportPdfArgs != null)
                {
                    exportPdfArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtExportProcessor.exportPdfWorker");
            }
        }

        #region メソッド

        /// <summary>
        /// ExportPdfWorkerで使用するPDF変換設定を生成する
        /// </summary>
        /// <param name="i_exportSettings">CDtExportSettings</param>
        /// <param name="i_isSaveCabinet">キャビネットへの保存有無</param>
        /// <returns>PDF変換設定</returns>
        private CDtExportPdfSettings createExportPdfSettings(CDtExportSettings i_exportSettings, bool i_isSaveCabinet)
        {
            // The output path and range are always copied. PDF detail options are added only when
            // DetailSettingData is a CDtPdfSettingsData; otherwise the creation settings keep
            // their defaults.
            CDtExportPdfSettings exportPdfSettings = new CDtExportPdfSettings();
            exportPdfSettings.OutputFile = i_exportSettings.OutputPath;
            exportPdfSettings.OutputRange = i_exportSettings.OutputRange;

            CDtPdfSettingsData pdfSettingsData = i_exportSettings.DetailSettingData as CDtPdfSettingsData;
            if (pdfSettingsData != null)
            {
                CDtPdfCreationSettings pdfCreationSettings = ToPdfCreationSettings(pdfSettingsData);

                CDtTiffCreationSettings tiffCreationSettings = null;
                // TIFF settings are built only for imaged PDF output. Compression is converted,
                // but ImagePdfCreationSettings copies only colour mode, resolution and annotation
                // drawing.
                if (pdfSettingsData.IsConvertImagedPdf)
                {
                    tiffCreationSettings = convertCDtTiffCreationSettings(pdfSettingsData.ImagedPdfSetting);
                }

                exportPdfSettings.PdfCreationSettings = pdfCreationSettings;
                if (tiffCreationSettings != null)
                {
                    exportPdfSettings.ImagePdfCreationSettings = new CDtImagePdfCreationSettings();
                    exportPdfSettings.ImagePdfCreationSettings.ColorMode = tiffCreationSettings.ColorMode;
                    exportPdfSettings.ImagePdfCreationSettings.Resolution = tiffCreationSettings.Resolution;
                    exportPdfSettings.ImagePdfCreationSettings.IsDrawAnnotation = tiffCreationSettings.IsDrawAnnotation;
                    // OCR options are set only when text recognition is on. The single selected
                    // language is added to the OCR language list, with orientation and skew
                    // correction taken from the same data.
                    if (pdfSettingsData.IsTextRecognize)
                    {
                        exportPdfSettings.ImagePdfCreationSettings.OCRLanguage.Add(
                            pdfSettingsData.SelectedOCRLanguage);
                        exportPdfSettings.ImagePdfCreationSettings.OrientaionCorrection =
                            pdfSettingsData.IsOrientationCorrection;
                        exportPdfSettings.ImagePdfCreationSettings.SkewCorrection =
                            pdfSettingsData.IsSkewCorrection;
                    }
                }
                // 注記の抽出有無を判定する。
                //  キャビネットへの保存有無とパスワード設定から判定します。
                bool isExtractAnnotation = IsExtractAnnotation(i_isSaveCabinet, pdfCreationSettings.PasswordSettings);
                //  設定値をPDFドキュメント出力の設定情報に保存する。
                exportPdfSettings.IsExtractAnnotationInformation = isExtractAnnotation;
            }
            // The continue-check handler is attached even when no PDF detail settings were
            // present.
            exportPdfSettings.OutputEventHandler = checkContinueEventHandler;
            return exportPdfSettings;
        }

        /// <summary>
        /// TIFFドキュメント出力ダイアログのデータ（CDtTiffSettingsData）を
        /// T4モデルのTIFFドキュメント出力ダイアログのデータ（CDtTiffCreationSettings）に変換する
        /// </summary>
        /// <param name="i_data">TIFFドキュメント出力ダイアログのデータ</param>
        /// <returns>CDtTiffCreationSettingsクラス</returns>
        private static CDtTiffCreationSettings convertCDtTiffCreationSettings(CDtTiffSettingsData i_data)
        {
            CDtTiffCreationSettings result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtExportProcessor.convertCDtTiffCreationSettings",
                    "Argument1 = {0}",
                    i_data);
                result = new CDtTiffCreationSettings();
                result.ColorMode = i_data.SelectedColorSetting;
                result.Compression = i_data.SelectedCompressionSetting;
                // The conversion uses the invariant culture, so a text value such as "72.5" parses
                // the same under any UI culture. The try has no catch, so a value that cannot be
                // converted throws to the caller after the end log is written.
                result.Resolution = Convert.ToDouble(i_data.SelectedResolutionSetting, CultureInfo.InvariantCulture);
                result.IsDrawAnnotation = i_data.IsDrawAnnotation;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtExportProcessor.convertCDtTiffCreationSettings",
                    "Return = {0}",
                    result);
            }
            return result;
        }

        #endregion メソッド

        /// <summary>
        /// Carries the dialog, PDF settings, library file and T4 processor from export to the
        /// worker thread, and carries the worker's Result back to the completion handler. The
        /// private constructor blocks creation without these values.
        /// </summary>
        private class CDtExportPdfArgs : CDtExportProcessor.CDtExportArgs
        {
            private CDtExportPdfArgs()
                : base(null, null, null)
            {
                ExportPdfSettings = null;
            }

            public CDtExportPdfArgs(Window i_ownerWindow, CDtExportPdfSettings i_exportPdfSettings,
                CDtLibraryFileData i_libraryFileData, CDtT4FileProcessor i_thereforeProcessor)
                : base(i_ownerWindow, i_libraryFileData, i_thereforeProcessor)
            {
                ExportPdfSettings = i_exportPdfSettings;
            }

            /// <summary>
            /// Set only by the constructor, so the worker always sees the settings that export
            /// built, with the cancel token and progress handler already attached.
            /// </summary>
            public CDtExportPdfSettings ExportPdfSettings
            {
                get;
                private set;
            }
        }

    }
}
