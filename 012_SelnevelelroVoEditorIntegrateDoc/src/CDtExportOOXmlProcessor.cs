/*
 * Runs a Word or Excel export on a BackgroundWorker while a modal progress dialog is shown, and
 * loads and saves the export dialog's detail settings in an XML file. export creates a
 * cancellation source, builds the office settings through createExportSettings (which hooks
 * progressChange and checkContinueEventHandler into them), starts exportWorker and then blocks in
 * ShowDialog. exportWorker runs the conversion, uploads and updates the cabinet on success, and
 * records the outcome both in m_outputResult and in the args object it returns as the worker
 * result. Progress and continue-confirmation events raised off the UI thread are marshalled to the
 * progress dialog's dispatcher. SaveDetailSettingData reuses the m_xmlDocument that
 * LoadDetailSettingData creates, so loading has to come first.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.PdfExport;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;

#pragma warning disable S1144       // プライベート メソッドを削減する必要があります

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// Excel/Word出力処理クラス
    /// </summary>
    internal abstract class CDtExportOOXmlProcessor : CDtExportProcessor
    {

        #region private 変数

        /// <summary>
        /// XML設定ファイルのXMLドキュメント
        /// </summary>
        private XmlDocument m_xmlDocument;

        #endregion

        #region protected 変数

        /// <summary>
        /// 出力ダイアログのタイトルID
        /// </summary>
        protected abstract string ExportDialogTitleID { get; }

        /// <summary>
        /// 出力ダイアログのフィルタID
        /// </summary>
        protected abstract string ExportDialogFilterID { get; }

        /// <summary>
        /// XMLファイルのフルパス
        /// </summary>
        protected abstract string SettingsFileFullPath { get; }

        /// <summary>
        /// CDtOOXmlConvertType
        /// </summary>
        protected abstract DtOOXmlConvertType ConvertType { get; }

        /// <summary>
        /// エクスポート中ダイアログのタイトル
        /// </summary>
        protected abstract string ExportingDialogTitleID { get; }

        /// <summary>
        /// エクスポート中ダイアログのテキスト
        /// </summary>
        protected abstract string ExportingTextID { get; }

        /// <summary>
        /// RunningOCRテキスト
        /// </summary>
        protected abstract string RunningOCRTextID { get; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        protected CDtExportOOXmlProcessor()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mainWindow">【I/ 】メインウィンドウ　値: 任意</param>
        /// <param name="i_desktopDocumentModel">【I/ 】デスクトップドキュメントモデル　値: 任意</param>
        public CDtExportOOXmlProcessor(Window i_mainWindow, CDtDesktopDocumentModel i_desktopDocumentModel)
            : base(i_mainWindow, i_desktopDocumentModel)
        {
        }

        #endregion

        #region protected メソッド

        /// <summary>
        /// 出力します。
        /// </summary>
        /// <param name="i_exportSettings">【I/ 】出力OOX設定　値: 任意</param>
        /// <param name="i_libraryFileData">【I/ 】ライブラリファイルデータ　値: 任意</param>
        /// <param name="i_thereforeProcessor">【I/ 】Thereforeプロセッサ　値: 任意</param>
        protected override void export(CDtExportSettings i_exportSettings, CDtLibraryFileData i_libraryFileData, CDtT4FileProcessor i_thereforeProcessor)
        {
            string strMethodName = "CDtExportProcessor." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_exportSettings, i_libraryFileData, i_thereforeProcessor);

                // The using block disposes the worker only after ShowDialog returns, that is,
                // after the dialog has closed, so the worker outlives the modal loop during which
                // the dialog's view model holds a reference to it.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    // exportWorker runs on a thread-pool thread; the completed handler gets the
                    // args object that exportWorker stores as the DoWork result.
                    backgroundWorker.DoWork += exportWorker;
                    backgroundWorker.RunWorkerCompleted += exportWorkerCompleted;
                    // This lets a cancel request set CancellationPending, which exportWorker
                    // checks once before converting.
                    backgroundWorker.WorkerSupportsCancellation = true;

                    // A new source is made for each export and must exist before
                    // createExportSettings runs, because that method copies its token into the
                    // converter settings.
                    m_cancellationTokenSource = new CancellationTokenSource();

                    CDtExportOfficeFileSettings exportSettings = createExportSettings(i_exportSettings);

                    // ダイアログ生成
                    CDtPdfExportingDialog pdfExportingDialog = new CDtPdfExportingDialog()
                    {
                        Owner = m_mainWindow,
                        Title = Application.Current.TryFindResource(ExportingDialogTitleID) as string,
                        PdfExportingViewModel =
                        {
                            CancelButtonCaption = Application.Current.TryFindResource("GL_ITE_1027_0004") as string,
                            ProgressMessage = Application.Current.TryFindResource(ExportingTextID) as string,
                            IsCancelPossible = true,
                            BackgroundWorker = backgroundWorker
                        }
                    };
                    // Stored in the field before the worker starts so that progressChange,
                    // setProgress and confirmContinueOutput can reach the dialog from the worker's
                    // callbacks.
                    m_pdfExportingDialog = pdfExportingDialog;

                    // The dialog's view model gets the same source whose token the converter
                    // settings carry.
                    pdfExportingDialog.PdfExportingViewModel.CancellationTokenSource = m_cancellationTokenSource;

                    m_ownerWindow = pdfExportingDialog;

                    CDtExportOOXmlArgs exportArgs = new CDtExportOOXmlArgs(pdfExportingDialog, exportSettings, i_libraryFileData, i_thereforeProcessor);
                    // For a temporary output, the directory part of the output path is recorded on
                    // the args; for example an OutputPath of work\tmp\a.docx gives work\tmp.
                    if (i_exportSettings.IsTempDirectory)
                    {
                        exportArgs.TempDirectoryPath = Path.GetDirectoryName(i_exportSettings.OutputPath);
                    }

                    // RunWorkerAsync returns at once; ShowDialog then runs a modal message loop on
                    // this thread, which is what lets the Invoke and BeginInvoke calls from the
                    // worker be processed until the dialog is closed.
                    backgroundWorker.RunWorkerAsync(exportArgs);

                    pdfExportingDialog.ShowDialog();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(strMethodName);
            }

        }

        /// <summary>
        /// 『範囲』入力行の入力要素の検証
        /// </summary>
        /// <param name="i_outputRange">【I/ 】出力ページ範囲の出力範囲モードと入力範囲の設定　値: 任意</param>
        /// <returns>【I/O】入力要素のエラー有無　値: true:エラー有/false:エラー無</returns>
        protected override bool checkOutputRangeBookletPrinting(CDtOutputRange i_outputRange)
        {
            //-----------------<<ローカル変数宣言>>-----------------
            //-----------------<<処理フロー>>-----------------
            //ChekBoxの判定がOOXMLExport、PDFExport共通の場合
            return true;
        }

        /// <summary>
        /// ダイアログの各コントロールの表示に必要なデータをXMLファイルから読み込みます。
        /// </summary>
        /// <param name="i_option">【I/ 】出力時のオプション指定　値: 任意</param>
        /// <returns>ダイアログの各コントロールの表示に必要なデータが返却されます</returns>
        protected override System.Collections.Generic.IList<object> LoadDetailSettingData(CDtExportOption i_option)
        {
            string strMethodName = "CDtExportProcessor." + CIwLogger.GetMethodName();
            // Starts empty, so when the converter returns null the caller gets a list with zero
            // elements instead of null.
            System.Collections.Generic.IList<object> retSettings = new System.Collections.Generic.List<object>();

            try
            {
                CDtDefines.Logger.LogFunctionStart(strMethodName, "Argument1 = {0}", i_option);

                // Each load replaces the previous document; if the settings file does not exist
                // the document stays empty, its DocumentElement is null, and that null root is
                // passed on to the converter as is.
                m_xmlDocument = new XmlDocument();
                if (File.Exists(SettingsFileFullPath))
                {
                    CIwFile.Load(ref m_xmlDocument, SettingsFileFullPath);
                }
                XmlElement cabinetLayoutRootElement = m_xmlDocument.DocumentElement;

                // At most one object is produced, so the returned list holds either zero or one
                // element.
                object setSettings = CDtOOXmlSettingXmlUtility.ConvertToOOXmlSettingsData(ConvertType, cabinetLayoutRootElement);
                if (setSettings != null)
                {
                    retSettings.Add(setSettings);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // The bare throw rethrows after logging and keeps the original stack trace.
                throw;
            }
            finally
            {
                // Logged in finally, so on an exception the list is logged as far as it was built.
                CDtDefines.Logger.LogFunctionEnd(strMethodName, "Return = {0}", retSettings);
            }

            return retSettings;
        }

        /// <summary>
        /// 出力ダイアログで設定された項目の保存操作
        /// </summary>
        /// <param name="i_saveSetting">【I/ 】出力ダイアログで設定された項目<br />各項目<br />・[0]  ファイル形式:CDtOOXmlSettingsData</param>
        protected override void SaveDetailSettingData(System.Collections.Generic.IList<object> i_saveSetting)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtExportPdfProcessor." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_saveSetting);

                // Only a list with exactly one element is saved; an empty or longer list is
                // ignored without error. A first element of any other type becomes null through
                // the as cast and is passed on to the converter that way.
                if (i_saveSetting.Count == 1)
                {
                    XmlElement cabinetLayoutRootElement = m_xmlDocument.DocumentElement;
                    // When no settings file was loaded, the document has no root element;
                    // InitializeOOXmlSetting is given the settings file's directory and the
                    // document to build one, and the root is read again.
                    if (m_xmlDocument.DocumentElement == null)
                    {
                        CDtOOXmlSettingXmlUtility.InitializeOOXmlSetting(Path.GetDirectoryName(SettingsFileFullPath), m_xmlDocument);
                        cabinetLayoutRootElement = m_xmlDocument.DocumentElement;
                    }

                    // The settings file is overwritten only when the conversion into the XML
                    // element reports true.
                    if (CDtOOXmlSettingXmlUtility.ConvertToXmlElement(ConvertType, i_saveSetting[0] as CDtOOXmlSettingsData, cabinetLayoutRootElement))
                    {
                        m_xmlDocument.Save(SettingsFileFullPath);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtExportPdfProcessor." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 出力ダイアログメニュークリックイベント
        /// </summary>
        /// <param name="io_dialogData">ダイアログデータ</param>
        protected override void SetSaveFileDialogData(CDtSaveFileDialogData io_dialogData)
        {
            // Unlike TryFindResource, FindResource throws when the key is missing, so a missing
            // filter resource stops this method.
            string filterString = Application.Current.FindResource(ExportDialogFilterID) as string;

            // The file type, default name and extension follow ConvertType; for Word a filter text
            // "X" becomes "X|*.docx". Any other value only logs an error, leaving those fields as
            // they were and the filter text without an extension pattern.
            switch (ConvertType)
            {
                case DtOOXmlConvertType.Word:
                    filterString += "|*.docx";
                    io_dialogData.ExportFileType = DtExportFileType.WORD;
                    io_dialogData.DefaultFileName = DocumentOutputFacade.GetExportFileName(".docx"); 
                    io_dialogData.DefaultExt = ".docx";
                    break;
                case DtOOXmlConvertType.Excel:
                    filterString += "|*.xlsx";
                    io_dialogData.ExportFileType = DtExportFileType.EXCEL;
                    io_dialogData.DefaultFileName = DocumentOutputFacade.GetExportFileName(".xlsx");
                    io_dialogData.DefaultExt = ".xlsx";
                    break;
                default:
                    CDtDefines.Logger.LogError("ConvertTypeに想定外の値が設定されました。ConvertType = {0}", ConvertType);
                    break;
            }
            io_dialogData.TitleId = ExportDialogTitleID;
            io_dialogData.FilterString = filterString;
            io_dialogData.CanSetOutputRange = true;
            io_dialogData.ExportRangeFlags = DtOutputRangeMode.DtAll | DtOutputRangeMode.DtRange | DtOutputRangeMode.DtRange;
            // The range chosen in the save dialog is validated through this callback.
            io_dialogData.CheckExportRangeHandler = CheckManuscriptPageRangeCallback;
        }

        #endregion

        #region private メソッド

        /// <summary>
        /// 進歩状況を表すイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">【I/ 】メソッドを呼び出した側のインスタンス　値: 任意</param>
        /// <param name="i_args">【I/ 】進歩状況を格納したオブジェクト　値: 任意</param>
        private void progressChange(object i_sender, CDtProgressChangedArgs i_args)
        {
            // A null argument is ignored.
            if (i_args == null)
            {
                return;
            }

            switch (i_args.Reason)
            {
                case DtProgressChangedReason.ProgressUpdated:
                    // Progress updates use BeginInvoke, which queues the update and returns
                    // without waiting, so the conversion is not held up by the UI thread.
                    if (m_pdfExportingDialog.Dispatcher.Thread == Thread.CurrentThread)
                    {
                        // 自スレッドで処理を動作させます。
                        setProgress(i_args.Progress);
                    }
                    else
                    {
                        // プログレスダイアログが所属しているスレッドのUIを操作します。
                        m_pdfExportingDialog.Dispatcher.BeginInvoke(new Action<int>(setProgress), i_args.Progress);
                    }
                    break;
                // The confirmation uses the blocking Invoke instead, because the worker needs the
                // IsCancel answer that confirmContinueOutput writes into i_args before it goes on.
                case DtProgressChangedReason.ConfirmContinueOutput:
                    if (m_pdfExportingDialog.Dispatcher.Thread == Thread.CurrentThread)
                    {
                        // 自スレッドで処理を動作させます。
                        confirmContinueOutput(i_args);
                    }
                    else
                    {
                        // プログレスダイアログが所属しているスレッドのUIを操作します。
                        m_pdfExportingDialog.Dispatcher.Invoke(new Action<CDtProgressChangedArgs>(confirmContinueOutput), i_args);
                    }
                    break;
                default:
                    //「決められた値以外」の場合は何もせずに処理を抜ける。
                    break;
            }
        }

        /// <summary>
        /// 遅延起動でプログレスバーの値を更新します。
        /// </summary>
        /// <param name="i_progress">プログレスバーの値</param>
        private void setProgress(int i_progress)
        {
            if (m_pdfExportingDialog != null)
            {
                m_pdfExportingDialog.PdfExportingViewModel.ProgressValue = i_progress;
                // A value of 0 is taken as the start: it makes the progress visible and switches
                // the message to the RunningOCRTextID text; for example a later value of 40 only
                // moves the bar.
                if (i_progress == 0)
                {
                    m_pdfExportingDialog.PdfExportingViewModel.ProgressVisibility = Visibility.Visible;
                    object text = Application.Current.FindResource(RunningOCRTextID);
                    m_pdfExportingDialog.PdfExportingViewModel.ProgressMessage = text as string;
                }
            }
        }

        /// <summary>
        /// 実際のエクスポート処理です。
        /// </summary>
        /// <param name="i_sender">【I/ 】メソッドを呼び出した側のインスタンス</param>
        /// <param name="i_eventArgs">【I/ 】発行したイベントの引数</param>
        private void exportWorker(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            //-----------------<<ローカル変数宣言>>-----------------
            CDtExportOOXmlArgs exportArgs = null;  // 変換処理で使用する

            //-----------------<<処理フロー>>-----------------
            string strMethodName = "CDtExportProcessor." + nameof(exportWorker);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);
                
                BackgroundWorker backgroundWorker = i_sender as BackgroundWorker;
                exportArgs = i_eventArgs.Argument as CDtExportOOXmlArgs;
                // The result is set first, so the completed handler receives the args even when a
                // later step throws.
                i_eventArgs.Result = exportArgs;

                // Only a page-range export prepares the manuscript range before conversion.
                if (exportArgs.ExportSettings.OutputRange.RangeMode == DtOutputRangeMode.DtRange)
                {
                    DocumentOutputFacade.InitializeExportManuscript(exportArgs.ExportSettings.OutputRange);
                }

                // Cancellation is checked only here, before conversion; throwing
                // TaskCanceledException sends control to the cancel handler below, which records a
                // Cancel result.
                if (backgroundWorker.CancellationPending)
                {
                    throw new TaskCanceledException("キャンセルしました。");
                }
                // Each branch also needs the settings to be of the matching type;
                // createExportSettings picks that type from the same ConvertType, and a mismatch
                // would leave m_outputResult unchanged.
                switch (ConvertType)
                {
                    case DtOOXmlConvertType.Word:
                        // 変換処理
                        if (exportArgs.ExportSettings is CDtExportWordSettings exportWordSettings)
                        {
                            m_outputResult = DocumentOutputFacade.ExportWord(exportWordSettings);
                        }
                        break;
                    case DtOOXmlConvertType.Excel:
                        // 変換処理
                        if (exportArgs.ExportSettings is CDtExportExcelSettings exportExcelSettings)
                        {
                            m_outputResult = DocumentOutputFacade.ExportExcel(exportExcelSettings);
                        }
                        break;
                    default:
                        CDtDefines.Logger.LogError("ConvertTypeに想定外の値が設定されました。ConvertType = {0}", ConvertType);
                        break;
                }

                // Upload and cabinet update run only for a Success result. Every other code ends
                // with Fail so that the dialog can close.
                if (m_outputResult.Result == DtOutputResultCode.Success)
                {
                    // Thereforeアップロード処理
                    CDtExportPostprocessingHelper.UploadTherefore(exportArgs.ThereforeProcessor, exportArgs.Dialog.Dispatcher, exportArgs.ExportSettings, m_outputResult);
                    // キャビネットを更新する
                    CDtExportPostprocessingHelper.UpdateCabinet(exportArgs.LibraryFileData, exportArgs.Dialog, exportArgs.ExportSettings, m_outputResult);

                    // Only this path reports Success to the completed handler.
                    exportArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Success;
                }
                else if (m_outputResult.Result == DtOutputResultCode.Cancel)
                {
                    // 出力中止
                    exportArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
                else
                {
                    // 存在しないメニューがクリックされた際に起きるケースで、ダイアログを閉じるために設定
                    exportArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            catch (TaskCanceledException)
            {
                // Whether or not a result exists yet, it ends with the Cancel code: a new result
                // is created when none exists, otherwise the existing code is overwritten.
                if (m_outputResult == null)
                {
                    m_outputResult = new CDtOutputResult("IDO", DtOutputResultCode.Cancel);
                }
                else if (m_outputResult != null)
                {
                    m_outputResult.Result = DtOutputResultCode.Cancel;
                }
                if (exportArgs != null)
                {
                    exportArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            catch (Exception e)
            {
                // Any other exception is logged and not rethrown; the args are marked Fail and
                // m_outputResult keeps whatever it held.
                CDtDefines.Logger.LogErrorException(e);
                if (exportArgs != null)
                {
                    exportArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(strMethodName);
            }
        }

        /// <summary>
        /// エクスポート設定を作成します。
        /// </summary>
        /// <param name="i_exportSettings">【I/ 】出力OOX設定　値: 任意</param>
        /// <returns>エクスポート設定</returns>
        private CDtExportOfficeFileSettings createExportSettings(CDtExportSettings i_exportSettings)
        {

            CDtExportOfficeFileSettings exportSettings;

            // Every ConvertType other than Word gets Excel settings.
            if (ConvertType == DtOOXmlConvertType.Word)
            {
                exportSettings = new CDtExportWordSettings();
            }
            else
            {
                exportSettings = new CDtExportExcelSettings();
            }
            exportSettings.OutputFile = i_exportSettings.OutputPath;
            exportSettings.OutputRange = i_exportSettings.OutputRange;

            // Colour, resolution, OCR and correction options are copied only when the detail data
            // is CDtOOXmlSettingsData; otherwise the new settings keep their defaults. The single
            // selected OCR language is appended to the OCRLanguage list.
            if (i_exportSettings.DetailSettingData is CDtOOXmlSettingsData ooxmlSettings)
            {
                exportSettings.ColorMode = ooxmlSettings.Color;
                exportSettings.Resolution = ooxmlSettings.Resolution;
                exportSettings.OCRLanguage.Add(ooxmlSettings.SelectedOCRLanguage);
                exportSettings.OrientaionCorrection = ooxmlSettings.IsOrientationCorrection;
                exportSettings.SkewCorrection = ooxmlSettings.IsSkewCorrection;

                // The background-image and column options apply only to Word.
                if (exportSettings is CDtExportWordSettings wordSettings)
                {
                    wordSettings.IsUseBackgroundImage = ooxmlSettings.IsAddImageAsPageBackground;
                    wordSettings.IsUseColumns = ooxmlSettings.IsUseColumnsInsteadFrame;
                }
            }

            // 出力中止判定の確認用
            exportSettings.OutputEventHandler = checkContinueEventHandler;

            // Reads the source that export creates just before calling this method, so calling it
            // earlier would use a previous source or none.
            exportSettings.CancelToken = m_cancellationTokenSource.Token;
            // A new settings object is built for each export, so progressChange is attached once
            // for each one.
            exportSettings.ProgressChangedEventHandler += progressChange;

            return exportSettings;

        }
        #region メッセージ出力

        /// <summary>
        /// 処理継続を判定します。
        /// </summary>
        /// <param name="io_progressChangedArgs">[I/O]進捗状況</param>
        private void confirmContinueOutput(CDtProgressChangedArgs io_progressChangedArgs)
        {
            string strMethodName = "CDtExportProcessor." + CIwLogger.GetMethodName();
            bool isCancel = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(strMethodName);

                // The message box is owned by the progress dialog; only a No answer cancels, so
                // any other result lets the output continue.
                if (Selnevel.elroVo.Editor.Integrate.CommonUI.Internal.CDtCommonMessageBox.ShowMessageBox(m_pdfExportingDialog, "MG_ITE_0199") == DtMessageResult.No)
                {
                    isCancel = true;
                }
            }
            finally
            {
                // Written in finally, so IsCancel is set to false even if showing the message box
                // throws, before the exception propagates.
                io_progressChangedArgs.IsCancel = isCancel;
                CDtDefines.Logger.LogLocalFunctionEnd(strMethodName, "Result1 = {0}", io_progressChangedArgs);
            }
        }

        #endregion
        #endregion

        #region プライベートクラス

        /// <summary>
        /// Excel/Wordエクスポート処理で使用する変数を管理するクラス
        /// </summary>
        private class CDtExportOOXmlArgs : CDtExportArgs
        {

            #region プロパティ

            /// <summary>
            /// エクスポート設定情報
            /// </summary>
            public CDtExportOfficeFileSettings ExportSettings { get; private set; }

            #endregion

            #region コンストラクタ

            /// <summary>
            /// 基底クラスのコンストラクタを使うためこのクラスの実装は禁止
            /// </summary>
            private CDtExportOOXmlArgs()
                : base(null, null, null)
            {
                ExportSettings = null;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_ownerWindow">【I/ 】親ウィンドウ　値: 任意</param>
            /// <param name="i_exportSettings">【I/ 】出力OOX設定　値: 任意</param>
            /// <param name="i_libraryFileData">【I/ 】ライブラリファイルデータ　値: 任意</param>
            /// <param name="i_thereforeProcessor">【I/ 】Thereforeプロセッサ　値: 任意</param>
            public CDtExportOOXmlArgs(Window i_ownerWindow, CDtExportOfficeFileSettings i_exportSettings, CDtLibraryFileData i_libraryFileData, CDtT4FileProcessor i_thereforeProcessor)
                : base(i_ownerWindow, i_libraryFileData, i_thereforeProcessor)
            {
                // This is the object exportWorker converts and hands to the upload and
                // cabinet-update helpers.
                ExportSettings = i_exportSettings;
            }
            #endregion
        }
        #endregion
    }
}
