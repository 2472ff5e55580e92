/*
 * Corrects a PDF file in place when a setting asks for it. The path overload initialises the
 * engine, opens the file, runs the correction and overwrites the same path only when a correction
 * was made. Both document overloads leave certified documents alone. They pass the document's
 * problem check and its RestoreWDict call as delegates to the shared private doCorrect, which
 * builds the check flags from CDtPDFModelSettings.IsCorrectPdfOfWriterW. Each method logs its
 * start and end, and logs any exception before rethrowing it.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using System;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.iW.Wrapper.CPDFL.Managed;

    /// <summary>
    /// PDF修正クラス
    /// </summary>
    public static class CDtCorrectPdf
    {
        /// <summary>
        /// ログの出力クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCorrectPdf";

        /// <summary>
        /// PDF修正
        /// ファイルを開いて引数のPDF修正処理を実行→保存
        /// </summary>
        /// <param name="i_filePath">PDF有無を調べるPDFファイルパス</param>
        /// <returns>成否</returns>
        public static bool DoCorrect(string i_filePath)
        {
            // ret stays false unless correction succeeds, so the end log in the finally block
            // reports false when validation or setup throws.
            bool ret = false;

            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtCorrectPdf.DoCorrect(FilePath)",
                    "Argument1 = {0}",
                    i_filePath);

                // The path is validated before the engine is initialised, so a null or empty path
                // has nothing to tear down; the catch below logs the ArgumentException and
                // rethrows it.
                if (string.IsNullOrEmpty(i_filePath))
                {
                    throw new ArgumentException(
                        "i_filePath==NullOrEmpty",
                        "i_filePath");
                }

                // Setup runs Init, then Create, then Open, and each step has its own finally.
                // Teardown therefore runs Close, DeleteDALVINIADocument and CNPLPDFLTerm in reverse
                // order, only for the steps that succeeded, and before the using block disposes
                // the object.
                using (CIwDALVINIADocument document = new CIwDALVINIADocument())
                {
                    document.CNPLPDFLInit();

                    try
                    {
                        document.CreateDALVINIADocument();

                        try
                        {
                            // Opens the file with AcquireModePage; the same path is reused below
                            // as the save target.
                            document.Open(i_filePath, IwPageAcquireMode.AcquireModePage);

                            // The Managed DoCorrect overload returns false for certified documents
                            // and for documents with no enabled problem detected, so such files
                            // are opened and closed without being rewritten.
                            try
                            {
                                // 修正処理
                                ret = DoCorrect(document);

                                // 修正したならドキュメントを保存
                                if (ret)
                                {
                                    // 暗号化は掛けない上書き保存
                                    document.Save(i_filePath, IwSaveFlags.SaveFull);
                                }
                            }
                            finally
                            {
                                // Close runs even when Save or the correction throws, so the open
                                // file is released before the document storage is deleted.
                                document.Close();
                            }
                        }
                        finally
                        {
                            // 格納領域開放
                            document.DeleteDALVINIADocument();
                        }
                    }
                    finally
                    {
                        //// PDFL開放
                        document.CNPLPDFLTerm();
                    }
                }
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                // The original exception reaches the caller. If the correction succeeded but Save
                // threw, the finally block still logs ret as true.
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtCorrectPdf.DoCorrect(FilePath)",
                    "Return = {0}",
                    ret);
            }

            // True means the document was corrected and then saved over i_filePath.
            return ret;
        }

        /// <summary>
        /// PDF修正
        /// </summary>
        /// <param name="io_document">対象CIwDALVINIADocumentのマネージドクラス</param>
        /// <returns>成否</returns>
        public static bool DoCorrect(CIwDALVINIADocument io_document)
        {
            // The result stays false for certified documents and when doCorrect finds nothing to
            // fix.
            bool ret = false;
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtCorrectPdf.DoCorrect(Managed)",
                    "Argument1 = {0}",
                    io_document);

                // The null check sits inside the try, so the ArgumentNullException is logged by
                // the catch before it propagates.
                if (io_document == null)
                {
                    throw new ArgumentNullException(
                        "io_document");
                }

                // Certifyチェック
                bool isCertify = false;
                // The initial value only satisfies the ref parameter; the permissions returned by
                // the call are not read here.
                var userPermissions = IwPermissionFlag.NotCertified;
                // A certified document skips correction entirely and ret stays false. Modifying it
                // here would change a certified file.
                io_document.IsCertifiedDocument(ref isCertify, ref userPermissions);
                if (isCertify == false)
                {
                    // The two overloads take CIwDALVINIADocument types from different namespaces.
                    // Wrapping the two calls in delegates lets both overloads share doCorrect.
                    IsPDFWithProblemDelegate isPDFWithProblemDelegate =
                        i_checkFlags => io_document.IsPDFWithProblem(i_checkFlags);
                    System.Action restoreWDictDelegate =
                        () => io_document.RestoreWDict();

                    // Whatever doCorrect reports becomes this method's result; no save happens
                    // here, because the path overload does the saving.
                    ret = doCorrect(isPDFWithProblemDelegate, restoreWDictDelegate);
                }
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtCorrectPdf.DoCorrect(Managed)",
                    "Return = {0}",
                    ret);
            }

            return ret;
        }

        /// <summary>
        /// PDF修正
        /// </summary>
        /// <param name="io_document">対象CIwDALVINIADocumentのスレッドコピー版マネージドクラス</param>
        /// <returns>成否</returns>
        public static bool DoCorrect(Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIADocument io_document)
        {
            // Same flow as the Managed overload, for the ThreadManaged document type.
            // CDtPdfWorkerDocument.CorrectPdf passes that type in, and no save follows.
            bool ret = false;
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtCorrectPdf.DoCorrect(ThreadManaged)",
                    "Argument1 = {0}",
                    io_document);

                if (io_document == null)
                {
                    throw new ArgumentNullException(
                        "io_document");
                }

                // Certifyチェック
                bool isCertify = false;
                var userPermissions = IwPermissionFlag.NotCertified;
                // As in the Managed overload, a certified document is left untouched and false is
                // returned.
                io_document.IsCertifiedDocument(ref isCertify, ref userPermissions);
                if (isCertify == false)
                {
                    IsPDFWithProblemDelegate isPDFWithProblemDelegate =
                        i_checkFlags => io_document.IsPDFWithProblem(i_checkFlags);
                    System.Action restoreWDictDelegate =
                        () => io_document.RestoreWDict();

                    // Any exception from the check or the repair delegate propagates out of
                    // doCorrect and is logged again by the catch here.
                    ret = doCorrect(isPDFWithProblemDelegate, restoreWDictDelegate);
                }
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtCorrectPdf.DoCorrect(ThreadManaged)",
                    "Return = {0}",
                    ret);
            }

            return ret;
        }

        /// <summary>
        /// PDF修正
        /// </summary>
        /// <param name="i_isPDFWithProblemDelegate">PDF修正後のチェック</param>
        /// <param name="i_restoreWDictDelegate">PDF修正</param>
        /// <returns>成否</returns>
        private static bool doCorrect(IsPDFWithProblemDelegate i_isPDFWithProblemDelegate, System.Action i_restoreWDictDelegate)
        {
            // isCorrect tells the caller whether the document was changed; the path overload uses
            // it to decide whether to save.
            bool isCorrect = false;
            try
            {
                // 処理開始ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtCorrectPdf.CorrectPdf");

                // The flags start at zero and each enabled setting ORs in its problem kind. With
                // IsCorrectPdfOfWriterW false, checkFlags stays zero, the check delegate is never
                // invoked and false is returned.
                var checkFlags = (IwKindOfPDFProblem)0;
                if (CDtPDFModelSettings.IsCorrectPdfOfWriterW == true)
                {
                    checkFlags |= IwKindOfPDFProblem.PdfErrorOfWriterW;
                }

                if (checkFlags != (IwKindOfPDFProblem)0)
                {
                    // 修正が必要なPDFか調べる
                    var resultFlags = i_isPDFWithProblemDelegate.Invoke(checkFlags);
                    // Any non-zero result marks the document as corrected. The repair to run is
                    // then chosen per detected flag below.
                    if (resultFlags != (IwKindOfPDFProblem)0)
                    {
                        // 修正する場合
                        isCorrect = true;

                        // HasFlag tests only that bit, so a result that combines PdfErrorOfWriterW
                        // with other bits still triggers RestoreWDict.
                        if (resultFlags.HasFlag(IwKindOfPDFProblem.PdfErrorOfWriterW))
                        {
                            //// PDF修正(Wディクト削除)
                            i_restoreWDictDelegate.Invoke();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // 異常終了ログ出力
                CDtDefines.LOGGER.LogErrorException(e);
                // This log is followed by the caller's own catch, so one failure is logged at each
                // level it passes through.
                throw;
            }
            finally
            {
                // 処理終了ログ出力
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                                    "CDtCorrectPdf.CorrectPdf",
                                    "Return = {0}",
                                    isCorrect);
            }

            return isCorrect;
        }

        /// <summary>
        /// PDF修正後のチェック
        /// </summary>
        /// <param name="i_checkFlags">チェック項目</param>
        /// <returns>検出したPDFの問題</returns>
        private delegate IwKindOfPDFProblem IsPDFWithProblemDelegate(IwKindOfPDFProblem i_checkFlags);
    }
}
