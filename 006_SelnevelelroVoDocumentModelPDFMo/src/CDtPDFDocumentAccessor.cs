/*
 * Public entry point for creating an annotation on a PDF document that arrives as an untyped
 * object. It accepts either the thread-managed document wrapper or the managed document. The
 * managed one is wrapped in a temporary thread-managed wrapper for the call. The work itself is
 * done by CDtAccessPDF.CreatePDFGenuineAnnotation. Start and end are always logged, and any
 * exception is logged and rethrown unchanged.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;


namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// PDF文書にアノテーションを作成するためのアクセスクラス。
    /// </summary>
    public static class CDtPDFDocumentAccessor
    {
        #region クラス定数

        private const string LOG_CLASS_NAME = "CDtPDFDocumentAccessor";

        #endregion
        
        #region パブリックメソッド

        #region Rev7.0対応(Annotation生成処理)
        /// <summary>
        /// PDFアノテーションの作成を行う。
        /// </summary>
        /// <param name="io_document">基盤ドキュメント情報</param>
        /// <param name="i_willCreateAnnotation">アノテーションを作成するための情報を持つ情報。</param>
        /// <param name="hCallbacCreateTextExceptionHandlerk">文字データ作成用コールバック</param>
        /// <param name="hCallbackExportImageExceptionHandler">画像書き出し用コールバック</param>
        /// <exception cref="CDtPdfModelException">基盤から例外がスローされた場合</exception>
        /// <exception cref="System.ArgumentNullException">パラメータが null の場合</exception>
        public static void CreatePDFGenuineAnnotation(
            object io_document
            , CDtAbstractAnnotationInfo i_willCreateAnnotation
            , TellCreateTextExceptionHandler hCallbacCreateTextExceptionHandlerk
            , TellExportImageExceptionHandler hCallbackExportImageExceptionHandler)
        {
            try
            {
                // ログ出力：処理開始
                CDtDefines.LogFunctionStart(
                    "CDtPDFDocumentAccessor.CreatePDFGenuineAnnotation",
                    io_document,
                    i_willCreateAnnotation,
                    hCallbacCreateTextExceptionHandlerk,
                    hCallbackExportImageExceptionHandler);
                // Checked after the start log, so a rejected call is still logged. io_document
                // itself is not null-checked here.
                if (i_willCreateAnnotation == null)
                {
                    throw new ArgumentNullException("i_willCreateAnnotation");
                }

                // アノテーション作成
                CIwDALVINIADocument dalviniaDoc = io_document as CIwDALVINIADocument;
                if (dalviniaDoc == null)
                {
                    // The object is not already a thread-managed wrapper. The hard cast to the
                    // managed document type throws InvalidCastException for any other type, and a
                    // temporary wrapper is built around the document for this one call.
                    using (CIwDALVINIADocument doc = new CIwDALVINIADocument((Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIADocument)io_document))
                    {
                        try
                        {
                            CDtAccessPDF.CreatePDFGenuineAnnotation(doc,
                                i_willCreateAnnotation,
                                hCallbacCreateTextExceptionHandlerk,
                                hCallbackExportImageExceptionHandler);
                        }
                        finally
                        {
                            // Detach runs in finally, before the using block disposes the
                            // temporary wrapper, so it also runs when annotation creation throws.
                            doc.Detach();
                        }
                    }
                }
                else
                {
                    // The object is already the thread-managed type, so it is used directly and is
                    // neither detached nor disposed here; the caller keeps ownership.
                    CDtAccessPDF.CreatePDFGenuineAnnotation(dalviniaDoc,
                                i_willCreateAnnotation,
                                hCallbacCreateTextExceptionHandlerk,
                                hCallbackExportImageExceptionHandler);
                }
            }
            catch (Exception ex)
            {
                // ログ出力：例外発生
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original exception object and its stack trace, so callers
                // see the exception as it was first thrown.
                throw;
            }
            finally
            {
                // ログ出力：処理終了
                CDtDefines.LOGGER.LogFunctionEnd("CDtPDFDocumentAccessor.CreatePDFGenuineAnnotation", "Result1 = {0}", io_document);
            }            
        }
        #endregion

        #endregion
    }
}
