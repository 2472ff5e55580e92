/*
 * Exports a binder document's layouted PDF model to a PDF file, or sends it to a printer or fax
 * device. Callers construct the object with a binder file and a non-empty prepress list, adjust
 * the public options, optionally supply variable record indexes, and then call ExportPdf or Print.
 * Each run creates a CDtLayoutedDocumentMaker that lays the pages out into the model's PDF output
 * interface; a CDtPdfFileMaker or a CDtPrintDocument then consumes that output. ExportPdf and
 * Print catch their errors and turn them into CDtOutputEventArgs for resultCallback, which counts
 * successful jobs and raises ResultEventHandler when the expected job count is reached or a job
 * fails. Variable printing repeats the layout-and-print cycle once per record, working from a
 * cloned base PDF in a per-process temporary folder whose cleanup is coordinated through a named
 * mutex.
 */
namespace Selnevel.elroVo.Binder.Output
{
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Convert;
    using Selnevel.elroVo.Binder.Device;
    using Selnevel.elroVo.Binder.Prepress;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
    using Selnevel.elroVo.DocumentModel.PDFModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// One instance holds the binder file, the prepress list and the PDF model taken from the
    /// binder at construction. Dispose disposes any print documents still referenced and deletes
    /// the model's output interface, so disposal belongs after the last ExportPdf or Print run.
    /// </summary>
    public class CDtOutputter : IDisposable
    {
        private const string LOG_CLASSNAME = "CDtOutputter";

        /// <summary>
        /// Name of a system-wide named mutex: every process that opens a mutex with this name
        /// shares it, so it coordinates work on the module temporary folder across processes and
        /// not only across threads.
        /// </summary>
        private const string MODULE_TEMP_FOLDER_MUTEX = "Selnevel.elroVo.Binder.Output.CDtOutputter[ModuleTempFolder]";

        /// <summary>
        /// PDF model taken from the binder document at construction; export, printing and the
        /// page-index lookup all go through its interfaces, and Dispose clears it.
        /// </summary>
        private CDtPDFModel m_pdfModel;

        private ReadOnlyCollection<CDtPrepress> m_prepressList;

        /// <summary>
        /// Holds a maker only while its layout step runs, so that Cancel can set IsCancel on it;
        /// normalPrint and variablePrintOneRecord reset it to null once the layout step returns.
        /// </summary>
        private CDtLayoutedDocumentMaker m_layoutedDocumentMaker;

        /// <summary>
        /// Print document for non-variable printing; it stays referenced after Print so that Cancel
        /// and Dispose can still reach it.
        /// </summary>
        private CDtPrintDocument m_printDocument;

        /// <summary>
        /// Print document of the record currently printing in a variable run; it is disposed and
        /// cleared after each record prints, and if Print throws it stays here for Cancel and
        /// Dispose.
        /// </summary>
        private CDtPrintDocument m_variablePrintDocument;

        private bool m_disposed;

        /// <summary>
        /// Source of the print mode, document print settings, variable manager and PDF model data
        /// used by every run.
        /// </summary>
        private CDtBinderFile m_binderFile;

        private const string VARIABLE_DRAWING_DOCUMENT_FILE_NAME = "VariableDrawingDocument.pdf";

        private const string VARIABLE_PRINT_JOBNAME_FORMAT = "{0}_{1}";

        /// <summary>
        /// Record indexes for variable printing; when null or empty Print takes the normal path,
        /// otherwise one print job runs per entry.
        /// </summary>
        private IList<int> m_variableRecordIndexList;

        /// <summary>
        /// Number of print jobs resultCallback waits for before raising ResultEventHandler: 1 for
        /// normal printing, the record count for variable printing, and 0 after an interrupted
        /// variable run or before any print.
        /// </summary>
        private int m_supposePrintJobCount;

        /// <summary>
        /// Successful jobs counted by resultCallback; variablePrint compares it before and after
        /// each record to tell whether that record succeeded.
        /// </summary>
        private int m_successPrintJobCount;

        /// <summary>
        /// Set by Cancel; variablePrint checks it before starting each record and stops with a
        /// Cancel result.
        /// </summary>
        private bool m_isCancel;

        /// <summary>
        /// Keeps VariablePrintInvalidFontEventHandler to one call per reported result;
        /// resultCallback clears it whenever ResultEventHandler is raised.
        /// </summary>
        private bool m_isContainsInvalidFont;

        /// <summary>
        /// Sets no fields: the binder file, prepress list, PDF model and options all stay null, and
        /// of these only PrintingOption, PrintCancelEventName and Device can be assigned from
        /// outside.
        /// </summary>
        public CDtOutputter()
        {
        }

        /// <summary>
        /// ファイルと版下リストを登録してインスタンスを初期化します。
        /// </summary>
        /// <param name="i_binderFile">バインダーファイル</param>
        /// <param name="i_prepressList">版下リスト</param>
        public CDtOutputter(CDtBinderFile i_binderFile, ReadOnlyCollection<CDtPrepress> i_prepressList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                                           "Argument1 = {0} : Argument2 = {1}", "CDtBinderFile", i_prepressList);

                // Both checks raise an argument-error CIwException, which the CIwException catch
                // below logs and rethrows unchanged.
                if (i_binderFile == null)
                {
                    throw new CIwException(LOG_CLASSNAME, CDtDefines.MODULE_ID,
                        CDtDefines.ReturnCode(ResultCode.ArgumentError, ClassCode.Outputter));
                }

                if ((i_prepressList == null) || (i_prepressList.Count == 0))
                {
                    throw new CIwException(LOG_CLASSNAME, CDtDefines.MODULE_ID,
                        CDtDefines.ReturnCode(ResultCode.ArgumentError, ClassCode.Outputter));
                }

                this.m_disposed = false;

                // Device stays null until the caller assigns it; normalPrint calls Device.IsFax,
                // so a device has to be set before Print.
                this.Device = null;

                this.m_prepressList = i_prepressList;

                this.m_layoutedDocumentMaker = null;
                this.m_printDocument = null;
                this.m_variablePrintDocument = null;
                
                // Fresh default options; ExportPdf and every print run read the annotation
                // settings from here at the time they start.
                this.PrintingOption = new CDtPrintingOption();

                this.m_binderFile = i_binderFile;

                // The model must be stored before the manuscript option is built, because
                // getAllPdfPageIndexList reads the page count from m_pdfModel.
                CDtPDFModelData pdfModelData = this.m_binderFile.Document.GetPDFModelData();
                this.m_pdfModel = pdfModelData.PdfModel;

                // The default manuscript option spans every page of the document, with manuscript
                // printing and fitting to the printable area both turned off.
                this.ManuscriptPrintOption = new CDtManuscriptPrintOption(this.getAllPdfPageIndexList());
                this.ManuscriptPrintOption.IsManuscriptPrint = false;
                this.ManuscriptPrintOption.IsFitPrintableArea = false;

                this.PrintCancelEventName = null;

                // Without a record list Print takes the normal path until
                // SetVariableRecordIndexList supplies one.
                this.m_variableRecordIndexList = null;
                this.m_supposePrintJobCount = 0;
                this.m_successPrintJobCount = 0;
                this.m_isCancel = false;
                // Clears any font-warning subscription as part of the reset to a known initial
                // state.
                this.VariablePrintInvalidFontEventHandler = null;
                this.m_isContainsInvalidFont = false;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CIwException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // OutOfMemoryException and CIwException pass through unchanged; any other
                // exception is wrapped in a CIwException with a return code derived for the
                // Outputter class, so the constructor surfaces only these types.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME, ex, CDtDefines.MODULE_ID,
                    CDtDefines.ReturnCode(ex, ClassCode.Outputter));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }
        #region IDisposable member

        /// <summary>
        /// クラスが使用する全てのリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);

                // Runs the managed cleanup and suppresses finalization; the class declares no
                // finalizer.
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// クラスが使用する全てのリソースを解放します。
        /// </summary>
        /// <param name="i_disposing">マネージリソースも解放する場合はtrue</param>  
        // Virtual method which is callable by Dispose() or the destructor
        // This one will do the actual cleanup. Derived classes should
        // override this method and call base.Dispose()
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);

                // only handle explicit dispose
                // if i_disposing is true, Dispose has been called directly or indirectly by a user's code. Managed and unmanaged resources
                // can be disposed.
                // if i_disposing is false, Dispose has been called by the runtime from inside the finalizer and you should not reference
                // other objects. Only unmanaged resources can be disposed.
                if (!this.m_disposed)
                {
                    // Only the explicit-dispose path touches the print documents and the model;
                    // because m_disposed is checked first, a second call does nothing.
                    if (i_disposing)
                    {
                        // Release all managed resources here

                        if (this.m_printDocument != null)
                        {
                            this.m_printDocument.Dispose();
                            this.m_printDocument = null;
                        }

                        if (this.m_variablePrintDocument != null)
                        {
                            this.m_variablePrintDocument.Dispose();
                            this.m_variablePrintDocument = null;
                        }

                        // The model's output interface, fetched repeatedly through GetPdfOutputIF
                        // during export and printing, is deleted in this class only here;
                        // afterwards m_pdfModel is null, so this instance can no longer export or
                        // print.
                        if (this.m_pdfModel != null)
                        {
                            this.m_pdfModel.DeletePdfOutputIF();
                            this.m_pdfModel = null;
                        }
                    }

                    // Set on both paths, so a later explicit call after a finalizer-style call
                    // would skip the managed cleanup.
                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// プリンティングオプション
        /// </summary>
        public CDtPrintingOption PrintingOption { get; set; }

        /// <summary>
        /// 原稿印刷オプション
        /// </summary>
        public CDtManuscriptPrintOption ManuscriptPrintOption { get; private set; }

        /// <summary>
        /// プリント中止のイベント名
        /// </summary>
        public string PrintCancelEventName { get; set; }

        /// <summary>
        /// プリンタ情報
        /// </summary>
        public CDtDevice Device { get; set; }
        /// <summary>
        /// 原紙と印刷面の対応情報。
        /// </summary>
        public Dictionary<int, CDtManuscriptPrintSettings> ManuscriptPrintSettingsList { get; private set; }

        /// <summary>
        /// 継続か中止かを確認する際に呼び出されるイベント
        /// </summary>
        public event EventHandler<CDtOutputEventArgs> CheckContinueEventHandler;

        /// <summary>
        /// 結果を返却する際に呼び出されるイベント
        /// </summary>
        public event EventHandler<CDtOutputEventArgs> ResultEventHandler;

        /// <summary>
        /// 可変印刷時にフォントの印刷ができなかった場合に呼び出されるコールバック。
        /// </summary>
        public event EventHandler<CDtOutputEventArgs> VariablePrintInvalidFontEventHandler;

        /// <summary>
        /// ドキュメントファイルを保存します。
        /// </summary>
        /// <param name="i_exportSettings">エクスポート設定</param>
        public CDtIwxUpdateAnnotationInfo ExportPdf(CDtExportPdfSettings i_exportSettings)
        {
            // Stays null unless annotation extraction is requested; it is also what the method
            // returns when the export fails before it is assigned.
            CDtIwxUpdateAnnotationInfo result = null;
            // Starts with the module ID; every path below sets its result, and the finally block
            // always hands it to resultCallback, so the outcome reaches ResultEventHandler even on
            // failure.
            CDtOutputEventArgs e = new CDtOutputEventArgs(CDtDefines.MODULE_ID);
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + ".ExportPdf",
                                           "Argument1 = {0}", i_exportSettings);

                // The ArgumentException is caught by the generic catch below, so a null argument
                // is reported through ResultEventHandler rather than thrown to the caller.
                if (i_exportSettings == null)
                {
                    ArgumentException argumentException = new ArgumentException("引数が不正です。", "i_exportSettings");
                    CDtDefines.LOGGER.LogError(argumentException.Message);
                    throw argumentException;
                }

                // CreateDocument opens a fresh output document in the model; the inner finally
                // closes it whether layout, conversion or cancellation ends the block.
                CDtPdfOutputIF pdfOutputIF = this.m_pdfModel.GetPdfOutputIF();
                pdfOutputIF.CreateDocument();
                try
                {
                    // The maker lays the prepress pages out into the output interface using the
                    // binder's print mode, and its continue checks are relayed through
                    // continueCallback. This maker is not stored in m_layoutedDocumentMaker, so
                    // Cancel cannot reach it during an export.
                    CDtLayoutedDocumentMaker maker = new CDtLayoutedDocumentMaker(
                        this.m_prepressList,
                        this.m_binderFile.GetPrintMode());
                    maker.AnnotationOption = this.PrintingOption.AnnotationOption;
                    maker.IsOutputOutsidePageAnnoation = this.PrintingOption.IsOutputOutsidePageAnnoation;
                    maker.CheckContinueEventHandler += this.continueCallback;
                    maker.Export(pdfOutputIF);
                    maker = null;

                    // Cancellation is checked between the long steps; the
                    // OperationCanceledException thrown here is caught below and reported as
                    // Cancel.
                    i_exportSettings.CancelToken.ThrowIfCancellationRequested();

                    // The accessor reads from the binder's PDF model data, the same source
                    // m_pdfModel was taken from in the constructor.
                    CDtLayoutedPdfAccessor layoutedPdfAccessor = new CDtLayoutedPdfAccessor(this.m_binderFile.Document.GetPDFModelData());
                    // Null image settings select the normal PDF output; any image settings select
                    // the image PDF branch below.
                    if (i_exportSettings.ImagePdfCreationSettings == null)
                    {
                        // 非クエリ化画像形式のPDFではないため、通常の方法でPDFファイルを作成する。
                        if (i_exportSettings.IsExtractAnnotationInformation)
                        {
                            // Annotation text is gathered only when the PDF creation settings call
                            // for it, and extraction happens before SavePdf writes the file.
                            bool isNeedAnnotationText = CDtPdfFileMaker.IsNeedAnnotationText(i_exportSettings.PdfCreationSettings);
                            result = CDtPdfFileMaker.GetAnnotationInfo(layoutedPdfAccessor, isNeedAnnotationText);
                            i_exportSettings.CancelToken.ThrowIfCancellationRequested();
                        }

                        // Success is set only after SavePdf returns; an exception from it skips
                        // that assignment and is classified by the catch blocks.
                        CDtPdfFileMaker.SavePdf(
                            layoutedPdfAccessor,
                            i_exportSettings.OutputFile,
                            i_exportSettings.PdfCreationSettings,
                            false,
                            false);
                        e.Result = DtOutputResultCode.Success;
                    }
                    else
                    {
                        // 非クエリ化画像形式のPDFであるため、処理を分岐する。
                        // ==================================================
                        if (i_exportSettings.IsExtractAnnotationInformation)
                        {
                            // In the image branch the annotation info starts empty and is passed
                            // to the converter as its last argument.
                            result = new CDtIwxUpdateAnnotationInfo();
                        }

                        // None is only the starting value; ConvertExportResultCode maps anything
                        // other than Success or Cancel, None included, to SystemError.
                        DtMakeFileResult pdfMakeResult = DtMakeFileResult.None;
                        CDtPdfFileMaker pdfFileMaker = new CDtPdfFileMaker();
                        // A null or empty OCR language list selects the plain image PDF; any
                        // language selects the searchable variant, which is also the only one
                        // given the progress handler.
                        if (i_exportSettings.ImagePdfCreationSettings.OCRLanguage == null ||
                            i_exportSettings.ImagePdfCreationSettings.OCRLanguage.Count == 0)
                        {
                            // サーチャブルPDFではないため、非サーチャブルPDFとして作成する。
                            pdfMakeResult = pdfFileMaker.ConvertImagePdf(
                                layoutedPdfAccessor,
                                i_exportSettings.OutputFile,
                                i_exportSettings.PdfCreationSettings,
                                i_exportSettings.ImagePdfCreationSettings,
                                i_exportSettings.CancelToken,
                                result);
                        }
                        else
                        {
                            // サーチャブルPDFであるため、サーチャブルPDFとして作成する。
                            pdfMakeResult = pdfFileMaker.ConvertSearchablePdf(
                                layoutedPdfAccessor,
                                i_exportSettings.OutputFile,
                                i_exportSettings.PdfCreationSettings,
                                i_exportSettings.ImagePdfCreationSettings,
                                i_exportSettings.ProgressChangedEventHandler,
                                i_exportSettings.CancelToken,
                                result);
                        }

                        // Converter outcomes returned as result codes rather than exceptions are
                        // translated here.
                        e.Result = ConvertExportResultCode(pdfMakeResult);
                        // ==================================================
                    }
                }
                finally
                {
                    pdfOutputIF.Close();
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported without being logged as an error.
                e.Result = DtOutputResultCode.Cancel;
            }
            catch (CDtPdfAException ex)
            {
                // PDF/A failures replace the event data so that the PDF/A error information and
                // the exception's own module ID reach the result handler; this path is not logged.
                e = new CDtOutputEventArgs(ex._ModuleId, DtOutputResultCode.ErrorOfPdfA, ex.PdfAErrorInfo);
            }
            catch (CIwException ex)
            {
                // ConvertExportResult classifies the exception and keeps its own module ID and
                // return code.
                CDtOutputResult exportResult = ConvertExportResult(ex);
                e.ModuleId = exportResult.ModuleId;
                e.ReturnCode = exportResult.ReturnCode;
                e.Result = exportResult.Result;
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            catch (System.Exception ex)
            {
                // Any other exception, including the null-argument ArgumentException above, gets a
                // return code derived for the Outputter class.
                int returnCode = CDtDefines.ReturnCode(ex, ClassCode.Outputter);
                e = new CDtOutputEventArgs(CDtDefines.MODULE_ID, ex, returnCode);
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                // resultCallback also counts this export as a successful job when it succeeded and
                // may raise ResultEventHandler; an exception from a handler there is wrapped and
                // leaves ExportPdf from this finally block.
                this.resultCallback(this, e);

                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + ".ExportPdf",
                                         "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 印刷を行います。
        /// </summary> 
        /// <param name="i_documentName">ドキュメント名</param>
        /// <remarks>
        /// 本I/Fは非同期的に呼び出すことを前提としているため、印刷結果を返却することができません。
        /// 印刷結果に関しては、メソッドResultEventHandlerにて返却されます。
        /// また、本メソッドで呼び出されるメソッドCheckContinueEventHandlerにでは、
        /// 印刷の継続／中止を確認するため印刷を中断します。印刷を継続する場合、本メソッド
        /// Print()を再度実行してください。
        /// </remarks>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void Print(string i_documentName)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                                           "Argument1 = {0}", i_documentName);

                // A null or empty record list means a single normal print; any records switch to
                // one print job per record.
                if (!IsExistVariableRecord(this.m_variableRecordIndexList))
                {
                    this.normalPrint(i_documentName);
                }
                else
                {
                    this.variablePrint(i_documentName);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 印刷を中止します。
        /// </summary>        
        public void Cancel()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
                //キャンセル有りレイアウト済みドキュメント作成クラスのプロパティにtrueセットする。
                if (this.m_layoutedDocumentMaker != null)
                {
                    // While a maker is laying out, IsCancel asks it to stop; print documents that
                    // already exist are cancelled directly.
                    this.m_layoutedDocumentMaker.IsCancel = true;
                }
                //キャンセルを行う。
                if (this.m_printDocument != null)
                {
                    this.m_printDocument.Cancel();
                }
                if (this.m_variablePrintDocument != null)
                {
                    this.m_variablePrintDocument.Cancel();
                }
                // The flag is set even when nothing is running, and variablePrint checks it before
                // each record.
                this.m_isCancel = true;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CIwException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name, ex, CDtDefines.MODULE_ID,
                                       CDtDefines.ReturnCode(ex, ClassCode.Outputter));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 可変印刷レコード番号リストを設定する。
        /// </summary>
        /// <param name="i_variableRecordIndexList">可変印刷レコード番号リスト。</param>
        public void SetVariableRecordIndexList(IList<int> i_variableRecordIndexList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                                        "Argument1 = {0}", i_variableRecordIndexList);

                // The list is stored by reference, not copied; Print reads it at the time it is
                // called.
                this.m_variableRecordIndexList = i_variableRecordIndexList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 原紙と印刷面の対応情報を設定する。
        /// </summary>
        /// <param name="i_manuscriptPrintSettingsList">原紙と印刷面の対応情報。</param>
        public void SetManuscriptPrintSettingsList(Dictionary<int, CDtManuscriptPrintSettings> i_manuscriptPrintSettingsList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + "." +
                                                   CIwLogger.GetMethodName(nameof(SetManuscriptPrintSettingsList)),
                                                   "Argument1 = {0}", i_manuscriptPrintSettingsList);
                // The dictionary is handed to every maker created for printing; no null check is
                // made here.
                this.ManuscriptPrintSettingsList = i_manuscriptPrintSettingsList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + "." +
                                                 CIwLogger.GetMethodName(nameof(SetManuscriptPrintSettingsList)));
            }
        }

        /// <summary>
        /// 印刷結果、出力結果変換
        /// </summary>
        /// <param name="i_exception">例外</param>
        /// <returns>返還データ。</returns>
        [CLSCompliant(false)]
        public static CDtOutputResult ConvertExportResult(CIwException i_exception)
        {
            // The result always carries the exception's module ID and return code; only Result
            // depends on the checks below.
            CDtOutputResult outputResult = null;

            if (i_exception == null)
            {
                ArgumentException ex = new ArgumentException("引数が不正です。", "i_exception");
                CDtDefines.LOGGER.LogError(ex.Message);
                throw ex;
            }

            outputResult = new CDtOutputResult(CDtDefines.MODULE_ID);
            outputResult.ModuleId = i_exception._ModuleId;
            outputResult.ReturnCode = i_exception._ReturnCode;

            Type type = i_exception.GetType();
            // The checks run in this order and compare exact runtime types, so a subclass of
            // either exception type falls through to the later branches; an out-of-memory
            // condition is tested before the CPDFL error codes.
            if (type == typeof(CDtDiskNoSpaceException))
            {
                outputResult.Result = DtOutputResultCode.NoSpaceOnDisk;
            }
            else if (CDtPdflUtilityBase.IsOutOfMemoryException(i_exception) == true)
            {
                outputResult.Result = DtOutputResultCode.OutOfMemory;
            }
            else if (type == typeof(Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException))
            {
                // The CPDFL error code chooses the result; codes other than the three listed map
                // to ErrorOfOutputData.
                Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException pdflException = i_exception as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                IwErrorCode errorCode = pdflException.ErrorCode;

                if (errorCode == IwErrorCode.DalviniaErrorNoSpaceLeftOnDisk)
                {
                    outputResult.Result = DtOutputResultCode.NoSpaceOnDisk;
                }
                else if (errorCode == IwErrorCode.DalviniaErrorMemoryAllocationFailed)
                {
                    outputResult.Result = DtOutputResultCode.NotEnoughMemory;
                }
                // メモリ不足であるがHeapLimitによるもの。
                else if (errorCode == IwErrorCode.DalviniaErrorNotEnoughMemoryForOperation)
                {
                    outputResult.Result = DtOutputResultCode.HeapLimitNotEnoughMemory;
                }
                else
                {
                    outputResult.Result = DtOutputResultCode.ErrorOfOutputData;
                }
            }
            else
            {
                // For this module's own exceptions the return code is cast directly to
                // DtOutputResultCode.
                if (i_exception._ModuleId == CDtDefines.MODULE_ID)
                {
                    outputResult.Result = (DtOutputResultCode)i_exception._ReturnCode;
                }
                else
                {
                    // Exceptions from other modules default to SystemError and are refined only by
                    // the exact type of the inner exception.
                    outputResult.Result = DtOutputResultCode.SystemError;
                    if (i_exception.InnerException != null)
                    {
                        if (i_exception.InnerException.GetType() == typeof(IOException))
                        {
                            // The low 16 bits of an HRESULT that wraps a Win32 error hold that
                            // error code; for example 0x80070070 masked with 0xffff gives 0x0070,
                            // which maps to NoSpaceOnDisk. Other IOException codes keep
                            // SystemError.
                            int innerExceptionCode = Marshal.GetHRForException(i_exception.InnerException);
                            if ((innerExceptionCode & 0xffff) == 0x0020)
                            {
                                // ERROR_SHARING_VIOLATION: 0x0020
                                // プロセスはファイルにアクセスできません。別のプロセスがこのファイルをロックしています。
                                outputResult.Result = DtOutputResultCode.CannotAccessFile;
                            }
                            else if ((innerExceptionCode & 0xffff) == 0x0027 || (innerExceptionCode & 0xffff) == 0x0070)
                            {
                                // ERROR_HANDLE_DISK_FULL: 0x0027
                                // ディスク領域が足りません。
                                // ERROR_DISK_FULL: 0x0070
                                // ディスクに空きがありません。
                                outputResult.Result = DtOutputResultCode.NoSpaceOnDisk;
                            }
                        }
                        else if (i_exception.InnerException.GetType() == typeof(UnauthorizedAccessException))
                        {
                            outputResult.Result = DtOutputResultCode.CannotAccessFile;
                        }
                        else if (i_exception.InnerException.GetType() == typeof(PathTooLongException))
                        {
                            outputResult.Result = DtOutputResultCode.FilePathIsTooLong;
                        }
                    }
                }
            }

            return outputResult;
        }

        /// <summary>
        /// Export結果出力結果コード変換
        /// </summary>
        /// <param name="i_source">元データ</param>
        /// <returns>変換結果データ</returns>
        public static DtOutputResultCode ConvertExportResultCode(DtMakeFileResult i_source)
        {
            // Success and Cancel map to themselves; None and every other value become SystemError.
            DtOutputResultCode result = DtOutputResultCode.SystemError;
            if (i_source == DtMakeFileResult.Success)
            {
                result = DtOutputResultCode.Success; 
            }
            else if (i_source == DtMakeFileResult.Cancel)
            {
                result = DtOutputResultCode.Cancel;
            }
            else
            {
                result = DtOutputResultCode.SystemError;
            }

            return result;
        }

        /// <summary>
        /// インスタンスの情報を文字列型で返します。
        /// </summary>
        /// <returns>インスタンス情報の文字列</returns>
        public override String ToString()
        {
            StringBuilder result = new StringBuilder();
            result.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            result.AppendFormat(CultureInfo.CurrentCulture, ", m_prepressList: {0}", this.m_prepressList);
            result.AppendFormat(CultureInfo.CurrentCulture, ", m_disposed: {0}", this.m_disposed);
            result.AppendFormat(CultureInfo.CurrentCulture, ", PrintingOption: {0}", this.PrintingOption);
            result.AppendFormat(CultureInfo.CurrentCulture, ", ManuscriptPrintOption: {0}", this.ManuscriptPrintOption);
            result.AppendFormat(CultureInfo.CurrentCulture, ", PrintCancelEventName: {0}", this.PrintCancelEventName);
            result.AppendFormat(CultureInfo.CurrentCulture, ", Device: {0}", this.Device);
            return result.ToString();
        }

        /// <summary>
        /// 可変印刷レコードが存在するかどうかを判定する。
        /// </summary>
        /// <param name="i_variableRecordIndexList">可変印刷レコード番号リスト。値が<see cref="null"/>の場合は可変印刷レコードが存在しない。</param>
        /// <returns>可変印刷レコードが存在する場合は<see cref="true"/>。存在しない場合は<see cref="false"/>。</returns>
        public static bool IsExistVariableRecord(IList<int> i_variableRecordIndexList)
        {
            bool result = false;

            // Count <= 0 treats an empty list the same as null.
            if(i_variableRecordIndexList == null || i_variableRecordIndexList.Count <= 0)
            {
                result = false;
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Central result handler for the export and every print job. It counts successes against
        /// m_supposePrintJobCount and raises ResultEventHandler only when no expected job remains
        /// or the result is not a success. Example: a three-record variable run sets the expected
        /// count to 3; the first two successes leave 2 and then 1 outstanding and are not raised,
        /// and the third leaves 0 and is raised. With the counters left by a finished earlier run,
        /// an ExportPdf success gives a difference of zero or less and is raised at once.
        /// </summary>
        private void resultCallback(object i_sender, CDtOutputEventArgs i_e)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                                          "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // When a font-warning handler is subscribed, it is called at most once per
                // reported result and the result is rewritten to Success; without a subscriber the
                // result stays ContainsInvalidFont.
                if (i_e.Result == DtOutputResultCode.ContainsInvalidFont)
                {
                    if (this.VariablePrintInvalidFontEventHandler != null)
                    {
                        if(!this.m_isContainsInvalidFont)
                        {
                            this.m_isContainsInvalidFont = true;
                            this.VariablePrintInvalidFontEventHandler(i_sender, i_e);
                        }
                        // フォント不正情報が無いとき(NO_DEVICE_FONT)はSuccess扱い(通常通り)とする。
                        i_e.Result = DtOutputResultCode.Success;
                    }
                }
                // ContainsInvalidFont counts as a success, so a record with an unprintable font
                // does not stop variable printing.
                if(i_e.Result == DtOutputResultCode.Success || i_e.Result == DtOutputResultCode.ContainsInvalidFont)
                {
                    this.m_successPrintJobCount++;
                }
                // Example: expected 3, successes 1 gives 2 outstanding jobs.
                int supposePrintJob = this.m_supposePrintJobCount - this.m_successPrintJobCount;
                // A failure is raised at once even with records left; it leaves the success count
                // unchanged, which is what variablePrint uses to stop.
                if (!(supposePrintJob > 0) || (i_e.Result != DtOutputResultCode.Success && i_e.Result != DtOutputResultCode.ContainsInvalidFont))
                {
                    // Clearing the flag lets the next run raise the font warning again.
                    if (this.m_isContainsInvalidFont)
                    {
                        this.m_isContainsInvalidFont = false;
                    }
                    // The sender is forwarded exactly as resultCallback received it.
                    this.ResultEventHandler(i_sender, i_e);
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // An exception from either handler is logged and rethrown as CIwException, so it
                // surfaces in the caller of resultCallback, which may be a finally block in
                // ExportPdf, normalPrint or variablePrint.
                throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                                       ex, CDtDefines.MODULE_ID,
                                       CDtDefines.ReturnCode(ex, ClassCode.Outputter));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Relays the maker's continue-or-stop check to CheckContinueEventHandler with the same
        /// event data. The sender passed on is the handler delegate's Target, not the maker; with
        /// several subscribers that is the Target of the last one added.
        /// </summary>
        private void continueCallback(object i_sender, CDtOutputEventArgs i_e)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                                          "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                if (this.CheckContinueEventHandler != null)
                {
                    this.CheckContinueEventHandler(this.CheckContinueEventHandler.Target, i_e);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                                       ex, CDtDefines.MODULE_ID,
                                       CDtDefines.ReturnCode(ex, ClassCode.Outputter));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドキュメントファイルを印刷出力します。
        /// </summary>
        /// <param name="i_documentName">ドキュメント名</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void normalPrint(string i_documentName)
        {
            // Becomes true only after m_printDocument.Print returns normally; from then on the
            // outcome is left to the print document's ResultEventHandler, which is wired to
            // resultCallback, so the finally block does not report a second time.
            bool enableThrowImpossibleException = false;
            CDtOutputEventArgs e = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                                          "Argument1 = {0}", i_documentName);

                // A null or empty document name becomes an argument-error CIwException, which the
                // catch below turns into a reported result rather than an exception for the
                // caller.
                if (string.IsNullOrEmpty(i_documentName))
                {
                    throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                        CDtDefines.MODULE_ID, CDtDefines.ReturnCode(ResultCode.ArgumentError, ClassCode.Outputter));
                }

                // The print document is created before the maker because the maker is given its
                // DevmodeOperator; it also receives the binder's document print settings and the
                // current public manuscript option.
                CDtPdfOutputIF pdfOutputIF = this.m_pdfModel.GetPdfOutputIF();
                this.m_printDocument = new CDtPrintDocument(pdfOutputIF, this.PrintCancelEventName, i_documentName, this.Device,
                    this.m_prepressList, this.m_binderFile.EditDocument.GetDocumentPrintSettings(), this.ManuscriptPrintOption);

                CDtLayoutedDocumentMaker maker = new CDtLayoutedDocumentMaker(
                    this.m_prepressList,
                    this.m_binderFile.GetPrintMode());
                maker.AnnotationOption = this.PrintingOption.AnnotationOption;
                maker.DevmodeOperator = this.m_printDocument.DevmodeOperator;
                maker.IsOutputOutsidePageAnnoation = this.PrintingOption.IsOutputOutsidePageAnnoation;
                maker.ManuscriptPrintSettingsList = this.ManuscriptPrintSettingsList;
                maker.CheckContinueEventHandler += this.continueCallback;
                // Publishing the maker lets Cancel interrupt the layout step.
                this.m_layoutedDocumentMaker = maker;

                // A fax device routes the layouted pages through FaxSend instead of Print; both
                // receive the manuscript flag.
                if (this.Device.IsFax())
                {
                    maker.FaxSend(pdfOutputIF, this.ManuscriptPrintOption.IsManuscriptPrint);
                }
                else
                {
                    maker.Print(pdfOutputIF, this.ManuscriptPrintOption.IsManuscriptPrint);
                }
                // この時点で実行中止の可能性があるため、途中でメソッドから外に出ず、undocでクローズし、この地点は聖域化する。
                this.m_layoutedDocumentMaker = null;
                // The handler is attached only after layout finished, so layout errors are
                // reported by the catch blocks of this method and not by the print document.
                this.m_printDocument.ResultEventHandler += this.resultCallback;
                this.m_printDocument.VariableOption = false;
                // One job is expected, so the first successful result from the print document is
                // raised straight away.
                this.m_supposePrintJobCount = 1;
                this.m_successPrintJobCount = 0;
                this.m_printDocument.Print(this.PrintingOption);
                enableThrowImpossibleException = true;
            }
            catch (CIwException ex)
            {
                // A CIwException from this module with return code 10000 is reported as Success
                // instead of an error, and is not logged.
                if (ex._ModuleId.Equals(CDtDefines.MODULE_ID) == true && ex._ReturnCode == 10000)
                {
                    e = new CDtOutputEventArgs(CDtDefines.MODULE_ID, DtOutputResultCode.Success);
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    e = new CDtOutputEventArgs(CDtDefines.MODULE_ID, ex);
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                int returnCode = CDtDefines.ReturnCode(ex, ClassCode.Outputter);
                e = new CDtOutputEventArgs(CDtDefines.MODULE_ID, ex, returnCode);
            }
            finally
            {
                // Every catch assigns e, so any failure sends exactly one result to
                // resultCallback.
                if (enableThrowImpossibleException == false)
                {
                    this.resultCallback(this, e);
                }
                e = null;

                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 可変用のPDFファイルを印刷出力する。
        /// </summary>
        /// <param name="i_documentName">ドキュメント名</param>
        private void variablePrint(string i_documentName)
        {
            // Same reporting rule as normalPrint: set only when every record was counted as a
            // success, in which case the per-record results went through resultCallback by way of
            // each print document.
            bool enableThrowImpossibleException = false;
            CDtOutputEventArgs e = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                                          "Argument1 = {0}", i_documentName);

                if (string.IsNullOrEmpty(i_documentName))
                {
                    throw new CIwException(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                        CDtDefines.MODULE_ID, CDtDefines.ReturnCode(ResultCode.ArgumentError, ClassCode.Outputter));
                }

                // Named mutex shared with any other process using the same name; the using block
                // disposes the handle when the method leaves it.
                using(Mutex mute = new Mutex(false, MODULE_TEMP_FOLDER_MUTEX))
                {
                    try
                    {
                        // プロセスを強制終了した場合、Mutexの状態が不明となるため、AbandomedMutexExceptionが発生する。
                        // その場合は、Mutexは使用可能状態で返却されるため、try-catchを実施して回避する。
                        mute.WaitOne();
                    }
                    catch (AbandonedMutexException)
                    {
                        // 例外が発生した時は読み飛ばす。
                    }
                    finally
                    {
                        // The first acquisition is released at once, so it only waits until the
                        // mutex is free before going on; an abandoned mutex is still granted to
                        // this thread, which is why ReleaseMutex in finally also holds after that
                        // exception.
                        mute.ReleaseMutex();
                    }

                    // モジュール毎の一時フォルダファイルの取得
                    string tempPath = getModuleTempFolder();

                    // ImageModelの管理下に置かれるフォルダを作成する(プロセスIDごとのフォルダを作成)
                    string processTempPath = CDtTemporaryFolderCreater.Create(tempPath, string.Empty);
                    // The inner try ensures the per-process folder is deleted even if base file
                    // creation or any record fails.
                    try
                    {
                        // The cloned base PDF lives in the per-process folder and is reopened for
                        // every record.
                        string variableDrawingFilePath = Path.Combine(processTempPath, VARIABLE_DRAWING_DOCUMENT_FILE_NAME);

                        // 可変印刷用ベースファイルを作成する。
                        this.createVariablePrintBaseFile(variableDrawingFilePath);

                        // ベースファイルを覆すような場合があるためPDFModelを取得するのは、ベースPDFファイルを作成したあと。
                        CDtPdfOutputIF pdfOutputModel = this.m_pdfModel.GetPdfOutputIF();

                        // PDFドキュメントを管理するクラスを作成。
                        using (CDtPDFVariableIF variablePDFManager = pdfOutputModel.GetPDFVariableIF())
                        {
                            // The in-memory variable document is created once for the whole run
                            // and deleted in the finally block; each record opens the base file
                            // into it and closes it again.
                            variablePDFManager.CreateDocument();
                            try
                            {
                                // One job is expected per record, and the success counter is reset
                                // so a previous run does not affect the comparisons below.
                                this.m_supposePrintJobCount = this.m_variableRecordIndexList.Count;
                                this.m_successPrintJobCount = 0;
                                // Success count observed after the previous record; a record that
                                // does not raise it stops the loop.
                                int preSuccessPrintJobCount = 0;
                                // Continue-on-error choices shared across records: each record
                                // reads them into its maker and writes them back, so a choice made
                                // during one record applies to the next. Example: if record 1
                                // comes back with the variable-image flag set, record 2 starts
                                // with it already set.
                                bool isCheckAnnotationErrorContinue = false;
                                bool isCheckDecorationErrorContinue = false;
                                bool isCheckVariableTextErrorContinue = false;
                                bool isCheckVariableImageErrorContinue = false;

                                foreach (int recordIndex in this.m_variableRecordIndexList)
                                {
                                    // Cancel is checked only between records; a record already
                                    // printing is cancelled through its print document instead.
                                    if (this.m_isCancel == true)
                                    {
                                        e = new CDtOutputEventArgs(CDtDefines.MODULE_ID, DtOutputResultCode.Cancel);
                                        break;
                                    }

                                    // Each record is laid out and printed as its own job, with a
                                    // fresh maker and a fresh print document.
                                    this.variablePrintOneRecord(
                                        variablePDFManager,
                                        recordIndex,
                                        variableDrawingFilePath,
                                        i_documentName,
                                        ref isCheckAnnotationErrorContinue,
                                        ref isCheckDecorationErrorContinue,
                                        ref isCheckVariableTextErrorContinue,
                                        ref isCheckVariableImageErrorContinue);

                                    // 可変印刷1件分が成功していなければ印刷を中断する。
                                    if (preSuccessPrintJobCount != this.m_successPrintJobCount)
                                    {
                                        // Example: with three records and a failure on the second,
                                        // the count goes from 0 to 1 after record 1 and stays 1
                                        // after record 2, so the loop breaks and record 3 is never
                                        // printed.
                                        preSuccessPrintJobCount = this.m_successPrintJobCount;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                // すべてのレコードを印刷したかを判別する。
                                if (this.m_supposePrintJobCount == this.m_successPrintJobCount)
                                {
                                    // Only a complete run leaves the result to the per-record
                                    // callbacks; a break after a failure or a cancel leaves this
                                    // false.
                                    enableThrowImpossibleException = true;
                                }
                            }
                            finally
                            {
                                // メモリ空間上で作成したPDFを削除する
                                variablePDFManager.DeleteDocument();
                            }
                        }
                    }
                    finally
                    {
                        // テンポラリフォルダを削除
                        CDtTemporaryFolderCreater.DeleteFolder(processTempPath);
                    }

                    // プロセスIDごとのフォルダは、ジョブが終了するごとに、ジョブのテンポラリフォルダと共に削除するが、プロセスの強制終了などで削除できなかった
                    // 古いフォルダが残っている場合に備え、条件に合致した場合に、プロセスIDごとのフォルダを共通テンポラリフォルダごと削除。

                    // 以下条件
                    // ・自分以外にこのプロセスが動いてない場合
                    // ・モデルのインスタンスが自分以外にない場合

                    Process currentProc = Process.GetCurrentProcess();
                    // GetProcessesByName includes this process, so a length of 1 means no other
                    // process with the same name is running.
                    Process[] procList = Process.GetProcessesByName(currentProc.ProcessName);
                    if (procList.Length == 1)
                    {
                        if (CDtDocumentModelState.GetModelInstanceCount() == 1)
                        {
                            try
                            {
                                try
                                {
                                    // プロセスを強制終了した場合、Mutexの状態が不明となるため、AbandomedMutexExceptionが発生する。
                                    // その場合は、Mutexは使用可能状態で返却されるため、try-catchを実施して回避する。
                                    mute.WaitOne();
                                }
                                catch (AbandonedMutexException)
                                {
                                    // 例外が発生した時は読み飛ばす。
                                }

                                // Unlike the first acquisition, this one is held while the shared
                                // folder is deleted and released in the finally block.
                                CDtTemporaryFolderCreater.DeleteFolder(tempPath);
                            }
                            finally
                            {
                                mute.ReleaseMutex();
                            }
                        }
                    }
                }
            }
            catch (CIwException ex)
            {
                // Same mapping as normalPrint: this module's return code 10000 is reported as
                // Success.
                if (ex._ModuleId.Equals(CDtDefines.MODULE_ID) == true && ex._ReturnCode == 10000)
                {
                    e = new CDtOutputEventArgs(CDtDefines.MODULE_ID, DtOutputResultCode.Success);
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    e = new CDtOutputEventArgs(CDtDefines.MODULE_ID, ex);
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                int returnCode = CDtDefines.ReturnCode(ex, ClassCode.Outputter);
                e = new CDtOutputEventArgs(CDtDefines.MODULE_ID, ex, returnCode);
            }
            finally
            {
                if (enableThrowImpossibleException == false)
                {
                    // 印刷が途中で終了した場合は、エラー扱いの処理として、キャンセル以外で印刷ジョブの終了を設定
                    this.m_supposePrintJobCount = 0;
                    // A zero expected count makes resultCallback raise this result at once. e
                    // stays null when the loop broke because a record's success count did not
                    // grow; in that case nothing more is raised here.
                    if (e != null)
                    {
                        this.resultCallback(this, e);
                    }
                }
                e = null;

                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 可変印刷ベースファイルを作成する。
        /// </summary>
        /// <param name="i_variablePrintBaseFilePath">作成するファイルのパス。</param>
        private void createVariablePrintBaseFile(string i_variablePrintBaseFilePath)
        {
            try
            {
                // Clones the model's PDF into the given path, where it serves as the base document
                // for every record.
                this.m_pdfModel.GetPdfBinderIF().ClonePdfDocumentToFile(i_variablePrintBaseFilePath, false);
            }
            catch (CIwException ex)
            {
                // An out-of-memory condition from the model becomes a plain OutOfMemoryException
                // with the original as its inner exception; variablePrint then handles it in its
                // generic catch.
                if (CDtPdflUtility.IsOutOfMemoryException(ex) == true)
                {
                    OutOfMemoryException outOfMemoryException = new OutOfMemoryException("PDFModel内でメモリ不足が発生しました", ex);
                    CDtDefines.LOGGER.LogError("{0}, InnerExceptio:{1}", 
                        outOfMemoryException.Message, outOfMemoryException.InnerException);

                    throw outOfMemoryException;
                }
                else
                {
                    // The CPDFL error can arrive directly or as the inner exception of the
                    // thread-managed CIwAPIException, so both forms are unwrapped before the error
                    // code is checked.
                    Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException pdflException = null;
                    Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException pdflTMException = ex as Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
                    if (pdflTMException != null)
                    {
                        pdflException = pdflTMException.InnerException as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                    }
                    else
                    {
                        pdflException = ex as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                    }

                    if (pdflException != null)
                    {
                        // A disk-full code becomes CDtDiskNoSpaceException, which
                        // ConvertExportResult maps to NoSpaceOnDisk by its exact type.
                        if (pdflException.ErrorCode == IwErrorCode.DalviniaErrorNoSpaceLeftOnDisk)
                        {
                            CDtDiskNoSpaceException diskNoSpaceException = new CDtDiskNoSpaceException("PDFModel内のCPDFLでディスク容量不足が発生しました", ex);
                            CDtDefines.LOGGER.LogError("{0}, InnerExceptio:{1}",
                                diskNoSpaceException.Message, diskNoSpaceException.InnerException);

                            throw diskNoSpaceException;
                        }
                    }

                    // Every other error is rethrown unchanged, keeping its stack trace.
                    throw;
                }
            }
        }

        /// <summary>
        ///  可変ドキュメント1件分を印刷バッファ作成する。
        /// </summary>
        /// <param name="io_variablePDFManager">可変印刷時に使用するオブジェクト</param>
        /// <param name="i_recordIndex">レコードインデックス</param>
        /// <param name="i_variableDrawingFilePath">可変印刷用ベースPDFファイルパス</param>
        /// <param name="i_documentName">印刷ジョブ名</param>
        /// <param name="io_isCheckAnnotationErrorContinue">アノテーション情報の配置に失敗した場合に、継続を行うかどうか。</param>
        /// <param name="io_isCheckDecorationErrorContinue">画像・罫線情報の配置に失敗した場合に、継続を行うかどうか。</param>
        /// <param name="io_isCheckVariableTextErrorContinue">可変テキストの配置に失敗した場合に、継続を行うかどうか。</param>
        /// <param name="io_isCheckVariableImageErrorContinue">可変画像の配置に失敗した場合に、継続を行うかどうか。</param>
        private void variablePrintOneRecord(
            CDtPDFVariableIF io_variablePDFManager,
            int i_recordIndex,
            string i_variableDrawingFilePath,
            string i_documentName,
            ref bool io_isCheckAnnotationErrorContinue,
            ref bool io_isCheckDecorationErrorContinue,
            ref bool io_isCheckVariableTextErrorContinue,
            ref bool io_isCheckVariableImageErrorContinue)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    io_variablePDFManager, i_recordIndex, i_variableDrawingFilePath, i_documentName, 
                    io_isCheckVariableTextErrorContinue, io_isCheckVariableImageErrorContinue);

                // 以下は.iwbファイル名、もしくはジョブ名に変換を行う処理。
                // -------------------------
                string iwbFilePath = null;
                // A trailing binder extension is removed, matched case-insensitively, before the
                // record number is appended.
                if (i_documentName?.EndsWith(CDtDefines.BINDER_EXTENSION, StringComparison.OrdinalIgnoreCase) == true)
                {
                    iwbFilePath = i_documentName.Substring(0, i_documentName.Length - (CDtDefines.BINDER_EXTENSION.Length));
                }
                else
                {
                    iwbFilePath = i_documentName;
                }

                // The record number is 1-based and formatted with the invariant culture. Example:
                // document name "Report" and record index 0 give the job name "Report_1".
                string documentName = string.Format(
                    CultureInfo.InvariantCulture,
                    VARIABLE_PRINT_JOBNAME_FORMAT,
                    iwbFilePath,
                    i_recordIndex + 1);
                // -------------------------

                io_variablePDFManager.OpenDocument(i_variableDrawingFilePath);
                // The base file opened just above is closed in finally, whatever happens during
                // layout or printing.
                try
                {
                    // DevmodeOperatorの生成
                    CDtLayoutedDocumentMaker maker = new CDtLayoutedDocumentMaker(
                        this.m_prepressList,
                        this.m_binderFile.GetPrintMode());
                    // Each record gets its own maker, configured like normalPrint, plus a variable
                    // option naming the record index, the binder's variable manager and the shared
                    // PDF variable manager.
                    maker.AnnotationOption = this.PrintingOption.AnnotationOption;
                    maker.IsOutputOutsidePageAnnoation = this.PrintingOption.IsOutputOutsidePageAnnoation;
                    maker.ManuscriptPrintSettingsList = this.ManuscriptPrintSettingsList;

                    // 可変印刷を行うための用意
                    maker.VariablePrintOption = new CDtLayoutedDocumentMaker.CDtVariablePrintOption();
                    maker.VariablePrintOption.VariablePDFManager = io_variablePDFManager;
                    maker.VariablePrintOption.VariableLibrary = this.m_binderFile.GetVariableManagerInstance();
                    maker.VariablePrintOption.VariableRecordIndex = i_recordIndex;

                    maker.CheckContinueEventHandler += this.continueCallback;
                    // Published so that Cancel can interrupt this record's layout.
                    this.m_layoutedDocumentMaker = maker;
                    
                    // レイアウト済データをクリアしてから印刷するため、印刷ジョブ情報はここで生成。
                    // これ以降メソッドをここで抜けてはいけない。クリア後、印刷が終了するまでは聖域化。

                    CDtPdfOutputIF pdfOutputModel = this.m_pdfModel.GetPdfOutputIF();
                    // Variable printing always builds a fresh manuscript option over all pages
                    // with manuscript printing off, independent of the public
                    // ManuscriptPrintOption.
                    CDtManuscriptPrintOption manuscriptPrintOption = new CDtManuscriptPrintOption(this.getAllPdfPageIndexList());
                    manuscriptPrintOption.IsManuscriptPrint = false;
                    manuscriptPrintOption.IsFitPrintableArea = false;

                    // Each record gets its own print document and job name; ResetPrintingPage is
                    // called on its DevmodeOperator before the maker receives it.
                    this.m_variablePrintDocument = new CDtPrintDocument(pdfOutputModel, this.PrintCancelEventName, documentName, this.Device,
                        this.m_prepressList, this.m_binderFile.EditDocument.GetDocumentPrintSettings(), manuscriptPrintOption);
                    this.m_variablePrintDocument.DevmodeOperator.ResetPrintingPage();
                    maker.DevmodeOperator = this.m_variablePrintDocument.DevmodeOperator;
                    
                    // The continue flags go into the maker before Print and are read back after
                    // it, so decisions made during this record reach the caller through the ref
                    // parameters.
                    maker.IsCheckAnnotationErrorContinue = io_isCheckAnnotationErrorContinue;
                    maker.IsCheckDecorationErrorContinue = io_isCheckDecorationErrorContinue;
                    maker.IsCheckVariableTextErrorContinue = io_isCheckVariableTextErrorContinue;
                    maker.IsCheckVariableImageErrorContinue = io_isCheckVariableImageErrorContinue;
                    maker.Print(pdfOutputModel, manuscriptPrintOption.IsManuscriptPrint);
                    io_isCheckAnnotationErrorContinue = maker.IsCheckAnnotationErrorContinue;
                    io_isCheckDecorationErrorContinue = maker.IsCheckDecorationErrorContinue;
                    io_isCheckVariableTextErrorContinue = maker.IsCheckVariableTextErrorContinue;
                    io_isCheckVariableImageErrorContinue = maker.IsCheckVariableImageErrorContinue;
                    // ここで聖域化終了。
                    this.m_layoutedDocumentMaker = null;

                    // 印刷を行う
                    this.m_variablePrintDocument.ResultEventHandler += this.resultCallback;
                    // VariableOption true marks this job as one record of a variable run, whereas
                    // normalPrint sets it to false.
                    this.m_variablePrintDocument.VariableOption = true;
                    this.m_variablePrintDocument.Print(this.PrintingOption);
                    // Disposed as soon as Print returns, so only one record's print document is
                    // alive at a time.
                    this.m_variablePrintDocument.Dispose();
                    this.m_variablePrintDocument = null;
                }
                finally
                {
                    io_variablePDFManager.CloseDocument();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// モジュール毎の一時フォルダパスを取得する
        /// </summary>
        /// <returns>モジュール毎の一時フォルダパス</returns>
        private static string getModuleTempFolder()
        {
            // Builds the module folder path by appending the module ID to the shared local
            // temporary path named BinderLib; this method does not create the folder itself.
            string moduleTempPath = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name);

                // 共通テンポラリフォルダの取得
                string commonTempPath = CIwAppEnvironment.GetLocalTempPath("BinderLib");

                // 取得した共通テンポラリフォルダから、モジュール毎の一時フォルダのパスを生成
                moduleTempPath = Path.Combine(commonTempPath, CDtDefines.MODULE_ID);

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", moduleTempPath);
            }

            return moduleTempPath;
        }

        /// <summary>
        /// 出力対象のPDFファイルのすべてのページインデックスのリストを取得する。
        /// </summary>
        /// <returns>すべてのページインデックスのリスト。</returns>
        private IList<int> getAllPdfPageIndexList()
        {
            IList<int> documentPageIndexList = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + ".getAllPdfPageIndexList");

                // Builds the PDF page indexes 0 to pageCount - 1: three pages give 0, 1, 2, and a
                // document without pages gives an empty list.
                List<int> pdfNumberList = new List<int>();
                int pageCount = this.m_pdfModel.GetPdfBasicIF().GetPageCount();
                for(int cnt = 0; cnt < pageCount; cnt++)
                {
                    pdfNumberList.Add(cnt);
                }

                // The binder interface converts these PDF page numbers into document numbers, and
                // the manuscript options are built from that converted list.
                documentPageIndexList = this.m_pdfModel.GetPdfBinderIF().ConvertToDocumentNumberList(pdfNumberList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + ".getAllPdfPageIndexList",
                    "Return = {0}", documentPageIndexList);
            }

            return documentPageIndexList;
        }
    }
}
