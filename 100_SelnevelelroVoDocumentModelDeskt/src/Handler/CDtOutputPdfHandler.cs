/*
 * Exports the binder document as PDF through a CDtOutputter, after building a list of CDtPrepress
 * layouts from the output range via the CDtOutputHandler given at construction. ExportPdf
 * validates the settings and fills m_pdfPrepressList. When OCR languages are set and a printable
 * page exceeds the SPDF size limit, it refuses with an OverSPdfLimitPageSize result. Otherwise it
 * configures an outputter, stamps title, author and creator into the caller's PdfCreationSettings,
 * and runs the export. Result updates arrive through an event handler that stores them on the
 * output handler, and the returned result is built from the last stored value. The prepress list
 * is shared state: IsManuscriptOutOfAreaForExport reads it, so CreatePrepressList must run first,
 * and a normal return from ExportPdf clears it.
 */
using System;
using System.Globalization;
using System.Collections.ObjectModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Output;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    /// <summary>
    /// elroVo_MBL出力PDF系ハンドラクラス。
    /// </summary>
    internal class CDtOutputPdfHandler : IDisposable
    {

        #region 定数の宣言

        /// <summary>
        /// Prefix for the function names written by the start and end log calls in every member of
        /// this class.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOutputPdfHandler";

        #endregion

        #region フィールドの宣言

        /// <summary>
        /// 廃棄済みかどうか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 出力ハンドラのインスタンス
        /// </summary>
        private CDtOutputHandler m_outputHandler;

        /// <summary>
        /// PDF出力イメージのCPrepressの配列。
        /// </summary>
        private ReadOnlyCollection<CDtPrepress> m_pdfPrepressList;

        #endregion

        #region デフォルトコンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private CDtOutputPdfHandler()
        {
        }

        #endregion

        #region 一般コンストラクタ

        /// <summary>
        /// 一般コンストラクタ
        /// </summary>
        /// <param name="i_outputHandler">CDtOutputHandler</param>
        public CDtOutputPdfHandler(CDtOutputHandler i_outputHandler)
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName, "Argument1 = {0}", i_outputHandler);

                if (null == i_outputHandler)
                {
                    // Every method after construction dereferences m_outputHandler, so a null
                    // handler is rejected here.
                    throw new ArgumentNullException("i_outputHandler");
                }

                this.m_outputHandler = i_outputHandler;

                // No prepress list exists until CreatePrepressList runs. Until then,
                // IsManuscriptOutOfAreaForExport passes null to the check utility.
                this.m_pdfPrepressList = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }

        }

        #endregion

        #region ToStringメソッド

        /// <summary>
        /// 現在のObject の String表現を返します。
        /// </summary>
        /// <returns>現在のObject の String表現を含んだString。</returns>
        public override string ToString()
        {
            // Only the base Object representation is formatted; neither the handler nor the
            // prepress list appears.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString());
        }

        #endregion

        #region IDisposeメンバ

        /// <summary>
        /// オブジェクトを廃棄します。このオブジェクトはGCの管理下から開放されます。
        /// </summary>
        public void Dispose()
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName);

                // Dispose(true) clears the handler reference. SuppressFinalize follows the usual
                // dispose pattern, although no finalizer is declared here.
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(funcName);
            }
        }

        #endregion

        #region メソッドの宣言

        /// <summary>
        /// PDF出力
        /// </summary>
        /// <param name="i_exportSettings">PDF出力設定</param>
        /// <param name="i_device">出力デバイス情報</param>
        /// <returns>出力結果</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Target for conversion")]
        public CDtExportPdfResult ExportPdf(CDtExportPdfSettings i_exportSettings, CDtDevice i_device)
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            CDtExportPdfResult result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", i_exportSettings, i_device);

                // Unlike the image and office handlers, these checks log the message before
                // throwing. Both exceptions name i_exportSettings as the parameter, even for a
                // missing PdfCreationSettings.
                if (null == i_exportSettings)
                {
                    ArgumentException exp = new ArgumentException("引数が不正です。", "i_exportSettings");
                    CDtDefines.LOGGER.LogError(exp.Message);
                    throw exp;
                }
                if (null == i_exportSettings.PdfCreationSettings)
                {
                    ArgumentException exp = new ArgumentException("PdfCreationSettingsが不正です。", "i_exportSettings");
                    CDtDefines.LOGGER.LogError(exp.Message);
                    throw exp;
                }
                // Builds the layouts with i_copy true and i_forced false, replacing any list an
                // earlier CreatePrepressList call left.
                CreatePrepressList(i_exportSettings.OutputRange, true, false);
                // Runs against the list just built and can only be true when OCR languages are
                // requested.
                bool isOverSPdfLimitPageSize = this.isOverSPdfLimitPageSizeForExport(i_exportSettings);
                if (isOverSPdfLimitPageSize)
                {
                    // The list is cleared on both branches, so a later
                    // IsManuscriptOutOfAreaForExport sees null rather than this export's layouts.
                    m_pdfPrepressList = null;
                    // No output is produced; the size limit is reported only through this result
                    // code.
                    result = new CDtExportPdfResult("MBL", DtOutputResultCode.OverSPdfLimitPageSize);
                }
                else
                {
                    CDtIwxUpdateAnnotationInfo updateAnnotationInfo = null;
                    // The new outputter is also stored in m_outputHandler.Outputter before use.
                    // The using block disposes it when the export returns or throws, while that
                    // property keeps the reference.
                    using (CDtOutputter outputter = this.m_outputHandler.Outputter = new CDtOutputter(this.m_outputHandler.BinderFile, this.m_pdfPrepressList))
                    {
                        outputter.Device = i_device;
                        // Fixed options for file export: annotations on, image resolution 0,
                        // annotations outside the page off, and no print-cancel event name.
                        outputter.PrintingOption.AnnotationOption = true;
                        outputter.PrintingOption.ImageResolution = 0;
                        outputter.PrintingOption.IsOutputOutsidePageAnnoation = false;
                        outputter.PrintCancelEventName = null;
                        // Each result update from the outputter is written to
                        // m_outputHandler.OutputEventArgs, which is read after the using block to
                        // build the return value.
                        outputter.ResultEventHandler += new EventHandler<CDtOutputEventArgs>(this.exportPdfResultEventHandler);
                        outputter.CheckContinueEventHandler += i_exportSettings.OutputEventHandler;
                        // These assignments overwrite the caller's PdfCreationSettings object in
                        // place, so the caller sees the document name, author and creator after
                        // the call.
                        i_exportSettings.PdfCreationSettings.Title = this.m_outputHandler.BinderFile.DocumentName;
                        i_exportSettings.PdfCreationSettings.Author = CDtPdfMetaData.Author;
                        i_exportSettings.PdfCreationSettings.Creator = CDtPdfMetaData.Creator;

                        // The returned annotation update information is carried into the result
                        // together with the last output event args.
                        updateAnnotationInfo = outputter.ExportPdf(i_exportSettings);

                    }

                    m_pdfPrepressList = null;
                    // If no result event fired during the export, the result is built from
                    // whatever OutputEventArgs the output handler already held.
                    result = new CDtExportPdfResult(this.m_outputHandler.OutputEventArgs, updateAnnotationInfo);

                }

            }
            catch (Exception ex)
            {
                // Every failure, validation included, is logged and rethrown. On this path the
                // prepress list is left as CreatePrepressList set it.
                CDtDefines.LOGGER.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(funcName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 作成されたCPrepressの配列から、エラー領域が入っているかチェックする。
        /// </summary>
        /// <returns>true ,エラー領域が入っているもの。、false エラー領域が入っていない。</returns>
        internal bool IsManuscriptOutOfAreaForExport()
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            Boolean isOut = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(funcName);

                // Reads whatever list the last CreatePrepressList left, which is null after a
                // normal ExportPdf or before any build.
                isOut = CDtCheckOutOfAreaUtility.IsManuscriptOutOfArea(m_pdfPrepressList);

            }

            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(funcName, "Return = {0}", isOut);
            }
            return isOut;
        }

        /// <summary>
        /// m_pdfPrepressListを作成する
        /// </summary>
        /// <param name="i_printRange">出力範囲</param>
        /// <param name="i_copy">部数を設定するかどうか</param>
        /// <param name="i_forced">用紙範囲外のチェックを無視するかどうか</param>
        internal void CreatePrepressList(CDtOutputRange i_printRange, bool i_copy, bool i_forced)
        {

            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printRange, i_copy, i_forced);

                // Overwrites the shared list. The output handler builds it from the range using
                // the copy and forced flags as given.
                m_pdfPrepressList = m_outputHandler.CreatePrepressList(i_printRange, i_copy, i_forced);

            }

            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName);
            }
        }

        #endregion

        #region デストラクタ

        #region Dispose(bool disposing)メソッド

        /// <summary>
        /// オブジェクトを廃棄します。
        /// </summary>
        /// <param name="i_disposing">マネージリソースとアンマネージリソースの両方を解放する場合は true。アンマネージリソースだけを解放する場合は false。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0}", i_disposing);

                // The flag makes repeated Dispose calls no-ops. With i_disposing false, only the
                // flag is set.
                if (this.m_disposed != true)
                {
                    if (i_disposing)
                    {
                        // Only the handler reference is cleared; m_pdfPrepressList keeps whatever
                        // it held.
                        this.m_outputHandler = null;
                    }

                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName);
            }

        }
        #endregion

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// PDF出力処理中の出力結果情報の変更を受け取る
        /// </summary>
        /// <param name="i_sender">送信先オブジェクト</param>
        /// <param name="i_outputEventArgs">出力結果情報</param>
        private void exportPdfResultEventHandler(object i_sender, CDtOutputEventArgs i_outputEventArgs)
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1}", i_sender, i_outputEventArgs);

                // Only the latest event args are kept, because each call replaces the previous
                // value on the output handler.
                m_outputHandler.OutputEventArgs = i_outputEventArgs;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// SPDF出力時に、OCRで認識できない用紙サイズかどうかチェックを行う。
        /// </summary>
        /// <param name="i_exportSettings">PDF出力設定</param>
        /// <returns>OCR認識できない用紙サイズならTrue、認識できるならFalse。</returns>
        private bool isOverSPdfLimitPageSizeForExport(CDtExportPdfSettings i_exportSettings)
        {
            string funcName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            bool ret = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(funcName, "Argument1 = {0}", i_exportSettings);

                // Any null or empty link in this chain returns false without scanning, so an
                // export without OCR languages never hits the size limit. For example, OCRLanguage
                // with Count 0 gives false even for oversized pages.
                if (null != i_exportSettings &&
                   null != this.m_pdfPrepressList &&
                   null != i_exportSettings.ImagePdfCreationSettings &&
                   null != i_exportSettings.ImagePdfCreationSettings.OCRLanguage &&
                   0 < i_exportSettings.ImagePdfCreationSettings.OCRLanguage.Count)
                {
                    foreach (CDtPrepress printPrepress in this.m_pdfPrepressList)
                    {
                        foreach (CDtLayoutedPage layoutedPage in printPrepress.LayoutedPageList)
                        {
                            // Non-printable pages are skipped whatever their size.
                            if (layoutedPage.IsPrintable)
                            {
                                // Width and height are checked separately, and either one over the
                                // limit is enough.
                                if (CDtSPdfLimitPageSize.IsOverLimitPageSizeOfFixed(layoutedPage.Width) || CDtSPdfLimitPageSize.IsOverLimitPageSizeOfFixed(layoutedPage.Height))
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }
                        // The inner break only leaves the page loop; this check also leaves the
                        // prepress loop. For example, an oversized second page in the first
                        // prepress entry ends the search before any later entry is read.
                        if (ret)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(funcName, "Return = {0}", ret);
            }

            return ret;
        }
        #endregion

    }
}
