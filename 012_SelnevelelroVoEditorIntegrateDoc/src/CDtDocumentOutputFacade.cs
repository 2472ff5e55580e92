/*
 * Wraps one desktop document model and passes printing, exporting, printer selection and job
 * naming to it, each through CDtModelTaskFactory.RunNew on the model's TaskScheduler. Most public
 * methods log entry and exit, then run a lambda that calls either the model or the output
 * interface taken from it. The lambda writes the outcome into a captured local, and the method
 * returns that local once RunNew returns. Two pieces of state persist between calls: the
 * cancellation source, which is set only while Print runs so that Cancel can reach it, and a saved
 * fax job name that GetPrintJobName may return later. The class does not enforce any order between
 * InitializePrint, Print, FinalizePrint or the export initializers, so callers must sequence them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// ファサード(出力系)
    /// </summary>
    internal class CDtDocumentOutputFacade
    {
        #region constants

        /// <summary>
        /// ログに表示するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentOutputFacade";

        #endregion

        #region private フィールド

        /// <summary>
        /// デスクトップ文書モデル
        /// </summary>
        private CDtDesktopDocumentModel _desktopDocumentModel;

        /// <summary>
        /// Faxジョブ名
        /// </summary>
        private string m_faxJobName;

        /// <summary>
        /// キャンセルトークン
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;

        #endregion

        #region プロパティ
        /// <summary>
        /// デスクトップ文書モデル
        /// </summary>
        private CDtDesktopDocumentModel DesktopDocumentModel
        {
            get
            {
                return _desktopDocumentModel;
            }
        }

        /// <summary>
        /// 文書出力処理
        /// </summary>
        private IDtDocumentOutput DocumentOutput
        {
            get
            {
                // The interface is fetched from the model on every access and is not cached here.
                // Each lambda therefore uses whatever interface the model returns at the time it
                // runs.
                return _desktopDocumentModel.GetDocumentOutputInterface();
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtDocumentOutputFacade()
        {
            // 処理無し
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_desktopDocumentModel">デスクトップ文書モデル</param>
        public CDtDocumentOutputFacade(CDtDesktopDocumentModel i_desktopDocumentModel)
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart(
                    "CDtDocumentOutputFacade.コンストラクタ",
                    "Argument1 = {0}", i_desktopDocumentModel);

                // The model is stored without a null check, and every later instance member
                // dereferences it through DesktopDocumentModel or DocumentOutput.
                this._desktopDocumentModel = i_desktopDocumentModel;

                // The name starts empty, so GetPrintJobName falls through to the document's own
                // name until SaveFaxJobName stores a value.
                this.m_faxJobName = string.Empty;

                // Null means that no Print call currently holds a source, and Cancel does nothing
                // while the field is null.
                this.m_cancellationTokenSource = null;
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtDocumentOutputFacade.コンストラクタ");
            }
        }

        #endregion

        #region public method

        /// <summary>
        /// 文書の印刷
        /// </summary>
        /// <param name="i_printProcessInfo">印刷処理情報</param>
        /// <returns>出力結果</returns>
        public CDtOutputResult Print(CDtPrintProcessInfo i_printProcessInfo)
        {
            // The result stays null if the lambda never assigns it, and null is what the exit log
            // reports when the call fails.
            CDtOutputResult outputResult = null;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart(
                    "CDtDocumentOutputFacade.Print", "Argument1 = {0}", i_printProcessInfo);

                // The new source goes into both the using local and the field. Cancel reads only
                // the field, so this assignment is what lets Cancel signal the token while the
                // print is under way. The using statement disposes the source when the block ends.
                using (CancellationTokenSource setCancellationTokenSource = m_cancellationTokenSource = new CancellationTokenSource())
                {
                    CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler,
                        () =>
                        {
                            // The lambda reads the token from the field rather than from the using
                            // local. Both refer to the same source for as long as the block runs.
                            outputResult = this.DocumentOutput.Print(i_printProcessInfo, m_cancellationTokenSource.Token);
                        }
                    );
                }
                // The field is cleared only after the using block has disposed the source. A
                // Cancel that arrives after this point sees null and skips the disposed object.
                m_cancellationTokenSource = null;
            }
            catch (Exception ex)
            {
                // 異常ログ
                CDtDefines.Logger.LogErrorException(ex);
                // A bare throw rethrows the logged exception with its original stack trace. Print
                // is the only method in this class that catches and logs errors. In every other
                // method, exceptions pass through the finally block, which logs only the exit.
                throw;
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtDocumentOutputFacade.Print", "Return = {0}", outputResult);
            }

            return outputResult;
        }

        /// <summary>
        /// PDFとしてエクスポート
        /// </summary>
        /// <param name="i_exportPdfSettings">PDFエクスポート設定</param>
        public CDtExportPdfResult ExportPdf(CDtExportPdfSettings i_exportPdfSettings)
        {
            // Unlike Print, this method passes no cancellation token to the output interface, so
            // Cancel on this facade cannot reach a PDF export.
            CDtExportPdfResult exporPdfResult = null;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.ExportPdf",
                    "Argument1 = {0}", i_exportPdfSettings);

                // The result is whatever the lambda has written into exporPdfResult by the time
                // RunNew returns. If the lambda never assigns it, the method returns null.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        exporPdfResult = this.DocumentOutput.ExportPdf(i_exportPdfSettings);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.ExportPdf",
                    "Return = {0}", exporPdfResult);
            }
            return exporPdfResult;
        }

        /// <summary>
        /// Wordとしてエクスポート
        /// </summary>
        /// <param name="i_exportWordSettings">Wordエクスポート設定</param>
        /// <returns>Wordエクスポート結果</returns>
        public CDtExportWordResult ExportWord(CDtExportWordSettings i_exportWordSettings)
        {
            CDtExportWordResult exportWordResult = null;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.ExportWord",
                    "Argument1 = {0}", i_exportWordSettings);

                // This follows the same pattern as ExportPdf. The settings object is passed
                // through unchanged, and the method returns null if the lambda leaves the local
                // unset.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        exportWordResult = this.DocumentOutput.ExportWord(i_exportWordSettings);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.ExportWord",
                    "Return = {0}", exportWordResult);
            }
            return exportWordResult;
        }

        /// <summary>
        /// Excelとしてエクスポート
        /// </summary>
        /// <param name="i_exportExcelSettings">Excelエクスポート設定</param>
        /// <returns>Excelエクスポート結果</returns>
        public CDtExportExcelResult ExportExcel(CDtExportExcelSettings i_exportExcelSettings)
        {
            CDtExportExcelResult exportResult = null;
            // The log name is built once and reused for the entry and exit entries, so the two
            // always match.
            string funcName = "CDtDocumentOutputFacade." + CIwLogger.GetMethodName("ExportExcel");
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart(funcName,
                    "Argument1 = {0}", i_exportExcelSettings);

                // There is no token and no catch here. Any failure inside the lambda surfaces
                // however RunNew reports it, and the finally block still logs the exit.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, () =>
                {
                    exportResult = DocumentOutput.ExportExcel(i_exportExcelSettings);
                });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd(funcName, "Return = {0}", exportResult);
            }

            return exportResult;
        }

        /// <summary>
        /// tiff出力
        /// </summary>
        /// <param name="i_exportSettings">tiff出力設定情報</param>
        /// <returns>出力結果</returns>
        public CDtExportTiffResult ExportTiff(CDtExportTiffSettings i_exportSettings)
        {
            CDtExportTiffResult exportResult = null;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart(
                    "CDtExportImageProcessor" + CIwLogger.GetMethodName("ExportTiff"), "Argument1 = {0}", i_exportSettings);

                // The settings are forwarded as-is to the output interface, and the method returns
                // null if the lambda does not assign the result.
                CDtModelTaskFactory.RunNew(
                    DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        exportResult = this.DocumentOutput.ExportTiff(i_exportSettings);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtExportImageProcessor" + CIwLogger.GetMethodName("ExportTiff"), "Return = {0}", exportResult);
            }

            return exportResult;
        }

        /// <summary>
        /// jpeg出力
        /// </summary>
        /// <param name="i_exportSettings">jpeg出力設定情報</param>
        /// <returns>出力結果</returns>
        public CDtExportJpegResult ExportJpeg(CDtExportJpegSettings i_exportSettings)
        {
            CDtExportJpegResult exportResult = null;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart(
                    "CDtExportImageProcessor" + CIwLogger.GetMethodName("ExportJpeg"), "Argument1 = {0}", i_exportSettings);

                // The JPEG counterpart of ExportTiff. There is no cancellation token, so the
                // result is null unless the lambda assigns it.
                CDtModelTaskFactory.RunNew(
                    DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        exportResult = this.DocumentOutput.ExportJpeg(i_exportSettings);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtExportImageProcessor" + CIwLogger.GetMethodName("ExportJpeg"), "Return = {0}", exportResult);
            }

            return exportResult;
        }

        /// <summary>
        /// ドキュメント出力のキャンセル。
        /// </summary>
        public void Cancel()
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.Cancel");

                // The null test covers calls made when no Print is running. The
                // IsCancellationRequested test turns a repeated Cancel during the same print into
                // a no-op.
                if (m_cancellationTokenSource != null && !m_cancellationTokenSource.IsCancellationRequested)
                {
                    // This signals the token that Print handed to the output interface. How soon
                    // printing actually stops depends on that interface observing the token.
                    m_cancellationTokenSource.Cancel();
                }
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.Cancel");
            }
        }

        /// <summary>
        /// 印刷するための情報の初期化処理。
        /// </summary>
        /// <param name="i_resetLayout">レイアウト更新フラグ</param>
        /// <param name="i_isCheckVariablePrint">可変情報チェックを行うフラグ</param>
        /// <param name="i_isCommandLinePrint">ファイル自動印刷をしたかのフラグ</param>
        /// <returns>出力結果</returns>
        public CDtOutputInitializeResult InitializePrint(bool i_resetLayout, bool i_isCheckVariablePrint, bool i_isCommandLinePrint)
        {
            CDtOutputInitializeResult initializeResult = null;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.InitializePrint",
                    "Argument1 = {0} : Argument2 = {1}", i_resetLayout, i_isCheckVariablePrint);

                // All three flags are forwarded unchanged to the output interface. The initialize
                // result is returned, or null if the lambda never assigns it.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        initializeResult = this.DocumentOutput.InitializePrint(i_resetLayout,
                            i_isCheckVariablePrint, i_isCommandLinePrint);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.InitializePrint",
                    "Return = {0}", initializeResult);
            }

            return initializeResult;
        }

        /// <summary>
        /// 印刷処理終了時の後処理。
        /// </summary>
        public void FinalizePrint()
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.FinalizePrint");

                // There is no return value, and the call goes to the output interface on the
                // model's scheduler, like the other forwarding methods.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        this.DocumentOutput.FinalizePrint();
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.FinalizePrint");
            }
        }

        /// <summary>
        /// Documentファイルを作成する。
        /// </summary>
        /// <param name="i_newDocumentName">新規に作成するDocumentファイル名</param>
        public void CreateDocument(string i_newDocumentName)
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.CreateDocument",
                    "Argument1 = {0}", i_newDocumentName);

                // This call goes to the model itself rather than to its output interface, passing
                // the requested document name straight through.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        this.DesktopDocumentModel.CreateDocument(i_newDocumentName);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.CreateDocument");
            }
        }

        /// <summary>
        /// エクスポートを行うための初期設定
        /// </summary>
        /// <param name="i_outputRange">出力範囲</param>
        public void InitializeExport(CDtOutputRange i_outputRange)
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.InitializeExport",
                    "Argument1 = {0}", i_outputRange);

                // This takes the same range type as InitializeExportManuscript but calls a
                // separate method on the output interface.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        this.DocumentOutput.InitializeExport(i_outputRange);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.InitializeExport");
            }
        }

        /// <summary>
        /// エクスポートを行うための初期設定(原稿指定)
        /// </summary>
        /// <param name="i_outputRange">出力範囲</param>
        public void InitializeExportManuscript(CDtOutputRange i_outputRange)
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.InitializeExportManuscript",
                    "Argument1 = {0}", i_outputRange);

                // This is the manuscript-range variant of InitializeExport and forwards the range
                // unchanged.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        this.DocumentOutput.InitializeExportManuscript(i_outputRange);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.InitializeExportManuscript");
            }
        }

        /// <summary>
        /// ドキュメント書面を閉じる
        /// </summary>
        public void CloseDocument()
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.CloseDocument");

                // This closes the model itself. Later calls still reach the same model object,
                // because this class holds no other reference.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        this.DesktopDocumentModel.Close();
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.CloseDocument");
            }
        }

        /// <summary>
        /// モデルIDを取得します。
        /// </summary>
        internal string ModelId
        {
            get
            {
                // This getter is not logged, unlike the methods. If the lambda leaves the local
                // unset, the getter returns an empty string rather than null.
                string modeId = string.Empty;

                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        modeId = this.DesktopDocumentModel.ModelId;
                    });

                return modeId;
            }
        }

        /// <summary>
        /// 複合機がFAX出力機器かどうかを返します。
        /// </summary>
        /// <returns>結果</returns>
        public bool IsFax()
        {
            // The value defaults to false, so the method reports "not a fax device" whenever the
            // lambda leaves it unassigned.
            bool isFaxDevice = false;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.IsFax");

                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        // This goes through the private isFax, which schedules nothing itself.
                        // GetPrintJobName uses the same helper inside its own lambda, whereas
                        // calling the public IsFax there would start a nested RunNew.
                        isFaxDevice = this.isFax();
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.IsFax",
                    "Return = {0}", isFaxDevice);
            }

            return isFaxDevice;
        }

        /// <summary>
        /// 出力モードから、出力範囲を適応できるか確認します。
        /// </summary>
        /// <param name="i_outputMode">出力処理</param>
        /// <returns>出力範囲を適応するか</returns>
        public bool CanSetOutputRange(DtOutputMode i_outputMode)
        {
            // The value defaults to false, so a range is treated as not applicable unless the
            // output interface says otherwise.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.CanSetOutputRange",
                    "Argument1 = {0}", i_outputMode);

                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        result = this.DocumentOutput.CanSetOutputRange(i_outputMode);
                    });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.CanSetOutputRange",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// インストールされているプリンターの一覧を取得する。
        /// </summary>
        /// <returns>インストールされているプリンターの一覧</returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<string> GetInstalledPrinters()
        {
            // The method is static and calls the model type's static method directly, so no
            // instance, task scheduler or logging is involved.
            System.Collections.ObjectModel.ReadOnlyCollection<string> installedPrinters =
                CDtDesktopDocumentModel.GetInstalledPrinters();

            return installedPrinters;
        }

        /// <summary>
        /// 印刷するプリンタの名前を取得処理。
        /// </summary>
        /// <returns>プリンタ名</returns>
        public string GetPrinterName()
        {
            string printerName = string.Empty;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.GetPrinterName");

                // The printer name comes from the model itself, not from the output interface. An
                // empty string is returned if the lambda does not assign it.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        printerName = this.DesktopDocumentModel.GetPrinterName();
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.GetPrinterName",
                    "Return = {0}", printerName);
            }

            return printerName;
        }

        /// <summary>
        /// Faxジョブ名を取得する
        /// </summary>
        /// <param name="i_isCheckPreviousFaxJobName">直前のジョブ名をチェックするか</param>
        /// <returns>ジョブ名</returns>
        public string GetPrintJobName(bool i_isCheckPreviousFaxJobName)
        {
            // The job name stays empty unless one of the branches in the lambda assigns it. The
            // empty value also serves as the signal to fall back to the document's name.
            string jobName = string.Empty;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.GetPrintJobName",
                    "Argument1 = {0}", i_isCheckPreviousFaxJobName);

                // The saved fax name is used only when the caller asks for it and the output is a
                // fax device. Because of &&, the isFax query is skipped entirely when the flag is
                // false. If the saved name is empty, or the flag or device check fails, the file
                // name from the document path is used, and for a document with no path a generated
                // new-document name is used instead. Example: flag true, fax device, saved name
                // empty, path ending in \plan.doc gives plan.doc.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        //複合機がFAX出力機器かをチェック
                        if (i_isCheckPreviousFaxJobName && this.isFax())
                        {
                            //プロパティ値(m_faxJobName)を取得
                            jobName = this.m_faxJobName;
                        }

                        //プロパティ値が空の場合
                        if (string.IsNullOrEmpty(jobName))
                        {
                            //文書ファイルのファイルパスを取得
                            string documentPath = this.getDocumentFilePath();

                            //ファイルパスが空の場合
                            if (string.IsNullOrEmpty(documentPath))
                            {
                                //出力対象が、新規文書の場合は、文書新規作成初期値でファイル名作成。
                                jobName = CDtDocumentNameCreator.MakeNewFileName(this.DesktopDocumentModel);
                            }
                            else
                            {
                                //ファイル名を作成
                                jobName = Path.GetFileName(documentPath); //ファイルパスのファイル名を取得
                            }
                        }
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.GetPrintJobName",
                    "Return = {0}", jobName);
            }

            return jobName;
        }

        /// <summary>
        /// 文書ファイルがまだディスクに保存されていない場合は文書新規作成初期値で文書名を作成
        /// </summary>
        /// <param name="i_extension">拡張子</param>
        /// <returns>拡張子付きファイル名</returns>
        public string GetExportFileName(string i_extension)
        {
            // The extension is concatenated as given, with no separator inserted, so i_extension
            // has to carry its own dot. Example: saved document named plan with ".pdf" gives
            // plan.pdf, while an unsaved document gets the generated new-document name followed by
            // ".pdf".
            string exportFileName = string.Empty; //エクスポートファイル名
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.GetExportFileName");

                // An empty path marks a document that has never been saved, which is the same test
                // GetPrintJobName uses. For saved documents, this method uses the model's
                // DocumentName plus the extension. GetPrintJobName instead takes the file name
                // from the path, which keeps that file's own extension.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        //文書ファイルのファイルパスが空か
                        if (string.IsNullOrEmpty(this.getDocumentFilePath()))
                        {
                            //出力対象が、新規文書の場合は、文書新規作成初期値でファイル名作成。
                            exportFileName =
                                CDtDocumentNameCreator.MakeNewFileName(this.DesktopDocumentModel) + i_extension;
                        }
                        else
                        {
                            //ファイル名を拡張子付きで作成。
                            exportFileName = this.getDocumentName() + i_extension;
                        }
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.GetExportFileName",
                    "Return = {0}", exportFileName);
            }

            return exportFileName;
        }

        /// <summary>
        /// 現在の出力モードの品質の取得
        /// </summary>
        /// <returns>描画データ解像度</returns>
        public int GetPrintQuality()
        {
            // Zero is returned if the lambda leaves the value unset. The value is the quality
            // reported for the current output mode.
            int printQuality = 0;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.GetPrintQuality");

                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        printQuality = this.DocumentOutput.GetPrintQuality();
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.GetPrintQuality",
                    "Return = {0}", printQuality);
            }

            return printQuality;
        }

        /// <summary>
        /// 印刷するページを文書ページから印刷ページに変換する。
        /// </summary>
        /// <param name="i_documentPageIndexList">文書ページインデックスリスト</param>
        /// <returns>印刷ページインデックスリスト</returns>
        public IList<int> ConvertDocumentPageToPrintPage(IList<int> i_documentPageIndexList)
        {
            // Null is returned if the lambda never assigns the converted list. The input list is
            // passed to the output interface unchanged.
            IList<int> printPageIndex = null;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.ConvertDocumentPageToPrintPage",
                    "Argument1 = {0}", i_documentPageIndexList);

                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        printPageIndex = this.DocumentOutput.ConvertDocumentPageToPrintPage(i_documentPageIndexList);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.ConvertDocumentPageToPrintPage",
                    "Return = {0}", printPageIndex);
            }

            return printPageIndex;
        }

        /// <summary>
        /// 文書に可変DB情報が含まれているか確認します。
        /// </summary>
        /// <param name="i_filePath">文書ファイル</param>
        /// <returns>可変DB情報を持っているか</returns>
        public bool HasVariableDBFeild(string i_filePath)
        {
            bool hasVariable = false;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.HasVariableDBFeild",
                    "Argument1 = {0}", i_filePath);

                // This asks the model's variable settings about the file at the given path, which
                // the caller supplies, rather than reading the path from the model.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        hasVariable = this.DesktopDocumentModel.GetVariableSettings().HasVariableDBFeild(i_filePath);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.HasVariableDBFeild",
                    "Return = {0}", hasVariable);
            }

            return hasVariable;
        }

        /// <summary>
        /// 原稿外にはみ出しているか調べる
        /// </summary>
        /// <returns>原稿外にはみ出して（オーバー）いるか</returns>
        public bool IsManuscriptOutOfAreaForExport()
        {
            // The value defaults to false, so "not out of area" is reported if the lambda does not
            // assign it.
            bool isOutOfArea = false;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.IsManuscriptOutOfAreaForExport");

                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        isOutOfArea = this.DocumentOutput.IsManuscriptOutOfAreaForExport();
                    });
            }
            finally
            {
                //出口ログ処理
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.IsManuscriptOutOfAreaForExport",
                    "Return = {0}", isOutOfArea);
            }

            return isOutOfArea;
        }

        /// <summary>
        /// 文書ページが印刷可能領域を超えているかのチェック
        /// </summary>
        /// <returns>文書ページが印刷可能領域を超えていたらfalse</returns>
        public bool IsFitPrintableArea()
        {
            // The value defaults to true, so a fit is reported if the lambda leaves it unassigned.
            // The meaning is the reverse of IsManuscriptOutOfAreaForExport: here false means the
            // page exceeds the printable area.
            bool isFit = true;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.IsFitPrintableArea");

                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        isFit = this.DocumentOutput.IsFitPrintableArea();
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.IsFitPrintableArea",
                    "Return = {0}", isFit);
            }

            return isFit;
        }

        /// <summary>
        /// 文書に版面情報の定義を変更する必要のある旧バージョンの注釈が含まれているか
        /// </summary>
        /// <returns>true:変更が必要な注釈を含む／false:変更の必要はない</returns>
        public bool IsNeedPieceInfoConversion()
        {
            bool hasOldAnnotation = false;
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.IsNeedPieceInfoConversion");

                // This queries the model directly rather than its output interface, and reports
                // false unless the lambda assigns true.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        hasOldAnnotation = this.DesktopDocumentModel.IsNeedPieceInfoConversion();
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.IsNeedPieceInfoConversion",
                    "Return = {0}", hasOldAnnotation);
            }

            return hasOldAnnotation;
        }

        /// <summary>
        /// ドキュメント印刷設定のプリンター切り替えを行う
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_isApplyTemplate">テンプレートを反映するか</param>
        public void DecideOutputPrinter(string i_printerName, bool i_isApplyTemplate)
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.DecideOutputPrinter",
                    "Argument1 = {0} : Argument2 = {1}", i_printerName, i_isApplyTemplate);

                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        // The output interface returns the name of the printer it actually
                        // selected, which may differ from the one requested.
                        string printerName = this.DocumentOutput.DecideOutputPrinter(i_printerName, i_isApplyTemplate);
                        // A null or empty request never throws, whatever printer was selected.
                        // Otherwise the names are compared with string.Equals, which is ordinal
                        // and case-sensitive, so a difference in letter case alone raises
                        // CIwException. Example: requesting PrinterA and getting printera back
                        // throws.
                        if (!string.IsNullOrEmpty(i_printerName) && !string.Equals(i_printerName, printerName))
                        {
                            //指定したプリンタに設定できなかった
                            throw new CIwException("指定したプリンタに設定できませんでした", "IDO", 38);
                        }
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.DecideOutputPrinter");
            }
        }

        /// <summary>
        /// Faxジョブ名をプロパティに保存する
        /// </summary>
        /// <param name="i_faxJobName">Faxジョブ名</param>
        public void SaveFaxJobName(string i_faxJobName)
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.SaveFaxJobName",
                    "Argument1 = {0}", i_faxJobName);

                // The name is written directly, not through the scheduler, and this class never
                // clears it. A later GetPrintJobName(true) on a fax device returns it while it is
                // non-empty.
                this.m_faxJobName = i_faxJobName;
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtDocumentOutputFacade.SaveFaxJobName");
            }
        }

        /// <summary>
        /// 印刷可能領域にフィットさせるかどうかのセット
        /// </summary>
        /// <param name="i_isFitPrintableArea">文書ページを印刷可能領域にフィットさせるかどうか</param>
        /// <param name="i_printRange">印刷範囲</param>
        public void SetFitPrintableArea(bool i_isFitPrintableArea, CDtOutputRange i_printRange)
        {
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.SetFitPrintableArea",
                    "Argument1 = {0} : Argument2 = {1}", i_isFitPrintableArea, i_printRange);

                // Both the fit flag and the range are forwarded together to the output interface,
                // and nothing is returned.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        this.DocumentOutput.SetFitPrintableArea(i_isFitPrintableArea, i_printRange);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtDocumentOutputFacade.SetFitPrintableArea");
            }
        }

        /// <summary>
        /// 出力プリントテンプレートの差し替えを行う
        /// </summary>
        /// <param name="i_printTemplateName">プリントテンプレート名</param>
        /// <returns>プリントテンプレート反映に伴う競合が発生するか</returns>
        public bool ApplyOutputPrintConflict(string i_printTemplateName)
        {
            bool isConflict = false;

            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.ApplyOutputPrintConflict",
                    "Argument1 = {0}", i_printTemplateName);

                // The value defaults to false, so no conflict is reported unless the output
                // interface's answer is assigned.
                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        isConflict = this.DocumentOutput.ApplyOutputPrintConflict(i_printTemplateName);
                    });

            }
            finally
            {

                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentOutputFacade.ApplyOutputPrintConflict",
                    "Return = {0}", isConflict);
            }

            return isConflict;
        }

        /// <summary>
        /// 出力対象ページのページ指定を文書ページの指定から、出力対象の指定に置き換える
        /// </summary>
        /// <param name="i_printRange">出力対象の指定</param>
        public void SetPrintRange(CDtOutputRange i_printRange)
        {
            // Entry and exit are logged as setPrintRange, with a lowercase s.
            try
            {
                // 入口ログ
                CDtDefines.Logger.LogFunctionStart("CDtDocumentOutputFacade.setPrintRange",
                    "Argument1 = {0}", i_printRange);

                CDtModelTaskFactory.RunNew(this.DesktopDocumentModel.TaskScheduler,
                    () =>
                    {
                        this.DocumentOutput.SetPrintRange(i_printRange);
                    });
            }
            finally
            {
                // 出口ログ
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtDocumentOutputFacade.setPrintRange");
            }
        }

        /// <summary>
        /// 文字列に変換して返します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Nothing is appended to the builder, so this always returns an empty string.
            StringBuilder sb = new StringBuilder();

            return sb.ToString();
        }
        #endregion

        #region private method

        /// <summary>
        /// 文書ファイルが格納されているファイルパスを返す
        /// </summary>
        /// <returns>ファイルパス</returns>
        private string getDocumentFilePath()
        {
            // The path may be empty for a document that has never been saved to disk. Both
            // name-building methods treat an empty path as the new-document case.
            string documentPath = this.DesktopDocumentModel.DocumentFilePath;

            return documentPath;
        }

        /// <summary>
        /// 文書ファイル名を返す
        /// </summary>
        /// <returns>文書名</returns>
        private string getDocumentName()
        {
            // This is used only by GetExportFileName, which appends the extension itself.
            return this.DesktopDocumentModel.DocumentName;
        }

        /// <summary>
        /// 複合機がFAX出力機器かどうかを返します。
        /// </summary>
        /// <returns>結果</returns>
        private bool isFax()
        {
            // This schedules nothing itself. Both of its callers invoke it from inside a RunNew
            // lambda.
            return this.DocumentOutput.IsFax();
        }
        #endregion
    }
}
