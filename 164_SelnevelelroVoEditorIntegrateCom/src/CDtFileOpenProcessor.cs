/*
 * Opens a file in a desktop document model and returns a CDtOpenResult describing what was found
 * and what was done. Open checks its arguments and opens the file through openDocument, optionally
 * under the caller's UI lock. It then reads the page count, encryption, document type, reader
 * extension, PDF/A and old-annotation state in a single model action. The checks then run in a
 * fixed order: zero pages, the reader-extension prompt, the PDF/A prompt, the editability check,
 * and last the old-annotation conversion. Every call into the model goes through runOnModel, so
 * all model access is handed to the model's own task scheduler.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// ファイルを開く処理 (エディタで開く場合と、コマンドラインから出力する場合で共通)
    /// </summary>
    /// <remarks>
    /// The document is opened on the model's task scheduler. For a document that can be edited,
    /// a reader extension and PDF/A conformance are settled through the callbacks (remove them,
    /// open as it is, or cancel the open); a document that stays uneditable is then put in the
    /// temporary protection mode. Annotations in the old format are converted when the caller
    /// allows a version conversion, otherwise they are reported in the result.
    /// </remarks>
    public static class CDtFileOpenProcessor
    {
        #region 定数

        /// <summary>ログに表示するクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtFileOpenProcessor";

        #endregion

        #region 公開メソッド

        /// <summary>
        /// ファイルを開く
        /// </summary>
        /// <param name="i_documentModel">開くドキュメントモデル</param>
        /// <param name="i_filePath">開くファイルのパス</param>
        /// <param name="i_owner">問い合わせダイアログのオーナー</param>
        /// <param name="i_isReadOnly">参照専用で開くかどうか (Reader拡張・PDF/Aの問い合わせを行わない)</param>
        /// <param name="i_isOpenForPreview">プレビュー用 (参照) として開くかどうか</param>
        /// <param name="i_isCheckZeroPage">ページのないドキュメントをエラーとするかどうか</param>
        /// <param name="i_isSetOpenedFileAsIwbOriginalDocument">開いたファイルを iWB のオリジナル文書とするかどうか</param>
        /// <param name="i_handleReaderExtension">Reader拡張の扱いの問い合わせ</param>
        /// <param name="i_handlePDFA">PDF/Aの扱いの問い合わせ</param>
        /// <param name="i_isConvertVersion">旧形式の注釈を変換するかどうかの問い合わせ</param>
        /// <param name="i_protectionMode">保護モードで開く場合の通知 (null の場合は通知しない)</param>
        /// <param name="i_uiLockObject">ドキュメントを開く間に取得する UI のロック (null の場合はロックしない)</param>
        /// <returns>開いた結果 (問い合わせでキャンセルされた場合は Success が false)</returns>
        /// <exception cref="CDtFileNotFoundException">ファイルが存在しない</exception>
        /// <exception cref="CDtZeroPageDocumentException">ページのないドキュメント (i_isCheckZeroPage の場合)</exception>
        [CLSCompliant(false)]
        public static CDtOpenResult Open(
            CDtDesktopDocumentModel i_documentModel,
            string i_filePath,
            Window i_owner,
            bool i_isReadOnly,
            bool i_isOpenForPreview,
            bool i_isCheckZeroPage,
            bool i_isSetOpenedFileAsIwbOriginalDocument,
            HandleReaderExtensionCallback i_handleReaderExtension,
            HandlePDFACallback i_handlePDFA,
            IsCheckingDifferentVersionCallback i_isConvertVersion,
            ProtectionModeCallback i_protectionMode,
            object i_uiLockObject)
        {
            // The result is created outside the try block so the finally block can log its Success
            // value on every path, including early returns and thrown exceptions.
            CDtOpenResult result = new CDtOpenResult();
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Open", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePath, i_isReadOnly, i_isOpenForPreview);

                if (i_documentModel == null)
                {
                    throw new ArgumentNullException("i_documentModel");
                }

                // An empty path and a missing file both raise CDtFileNotFoundException.
                // File.Exists is false for a directory, so a folder path is also reported as not
                // found.
                if (string.IsNullOrEmpty(i_filePath) || !File.Exists(i_filePath))
                {
                    throw new CDtFileNotFoundException(string.Format(CultureInfo.InvariantCulture, "File not found: {0}", i_filePath));
                }

                // ドキュメントを開く
                if (i_uiLockObject != null)
                {
                    // The lock is held only while the file is opened. The property reads, prompts
                    // and conversion below run without it.
                    lock (i_uiLockObject)
                    {
                        openDocument(i_documentModel, i_filePath, i_isOpenForPreview);
                    }
                }
                else
                {
                    openDocument(i_documentModel, i_filePath, i_isOpenForPreview);
                }

                // These locals are written inside the model action and read afterwards. All later
                // decisions therefore use one snapshot taken right after opening, before any
                // callback has run or any removal has been made.
                int pageCount = 0;
                bool hasReaderExtension = false;
                bool isPdfA = false;
                bool hasOldAnnotation = false;
                DtDocumentType documentType = DtDocumentType.None;
                runOnModel(i_documentModel, () =>
                {
                    // This runs before the properties are read, so the values below are read after
                    // this setting has been applied.
                    if (i_isSetOpenedFileAsIwbOriginalDocument)
                    {
                        i_documentModel.SetOpenedFileAsIwbOriginalDocument();
                    }

                    pageCount = i_documentModel.GetPageCount();
                    result.HasPassword = i_documentModel.IsEncryptionDocument;
                    documentType = i_documentModel.DocumentType;
                    hasReaderExtension = i_documentModel.HasPdfReaderExtension();
                    isPdfA = i_documentModel.IsCompliantWithPdfA();
                    hasOldAnnotation = i_documentModel.IsNeedPieceInfoConversion();
                });

                // The page count is checked only after the file has been opened in the model, so a
                // zero-page document has already been opened when this exception is thrown.
                if (i_isCheckZeroPage && pageCount == 0)
                {
                    throw new CDtZeroPageDocumentException("The document has no page.");
                }

                // A read-only open skips both prompts and the protection-mode notice. The
                // old-annotation conversion below is still offered.
                if (!i_isReadOnly)
                {
                    // Reader拡張の扱い
                    if (hasReaderExtension && i_handleReaderExtension != null)
                    {
                        DtReaderExtensionHandleResult readerExtensionResult = i_handleReaderExtension(i_owner, documentType);
                        // A None answer is treated like Cancel. Returning here skips the PDF/A
                        // prompt and leaves HasOldAnnotation unset. Any other answer keeps the
                        // document as it is and goes on.
                        if (readerExtensionResult == DtReaderExtensionHandleResult.Cancel || readerExtensionResult == DtReaderExtensionHandleResult.None)
                        {
                            result.Success = false;
                            return result;
                        }

                        if (readerExtensionResult == DtReaderExtensionHandleResult.RemoveReaderExtension)
                        {
                            runOnModel(i_documentModel, () => i_documentModel.RemoveReaderExtension());
                            result.RemovedReaderExtension = true;
                        }
                    }

                    // PDF/Aの扱い
                    if (isPdfA && i_handlePDFA != null)
                    {
                        // The PDF/A prompt comes after the reader-extension prompt, so cancelling
                        // the first one means this one is never shown.
                        DtPDFAHandleResult pdfAResult = i_handlePDFA(i_owner);
                        if (pdfAResult == DtPDFAHandleResult.Cancel || pdfAResult == DtPDFAHandleResult.None)
                        {
                            result.Success = false;
                            return result;
                        }

                        if (pdfAResult == DtPDFAHandleResult.RemovePDFAInfo)
                        {
                            runOnModel(i_documentModel, () => i_documentModel.RemovePDFAInfo());
                            result.RemovedPDFAInfo = true;
                        }
                    }

                    // 編集できないまま開く場合は一時的な保護モードとする
                    bool editable = true;
                    // Editability is read only now, after any removal above, so it reflects the
                    // document as it stands after those changes.
                    runOnModel(i_documentModel, () => { editable = i_documentModel.EditableDocument; });
                    if (!editable && i_protectionMode != null)
                    {
                        i_protectionMode();
                    }
                }

                // 旧形式の注釈
                if (hasOldAnnotation && i_isConvertVersion != null && i_isConvertVersion())
                {
                    // Any result other than Success leaves hasOldAnnotation true, so the caller is
                    // still told about the old annotations.
                    DtConvertPieceInfoResult convertResult = DtConvertPieceInfoResult.Failed;
                    runOnModel(i_documentModel, () =>
                    {
                        // The current Windows user name is passed as the author. The same handler
                        // fills both error-callback slots, so every conversion error is logged and
                        // the conversion continues.
                        convertResult = i_documentModel.ConvertPieceInfoToPDFAnnotation(Environment.UserName, logConvertException, logConvertException);
                    });

                    // Example: old annotations are found and the user agrees. On Success the
                    // result has VersionConverted true and HasOldAnnotation false. On Failed it
                    // has HasOldAnnotation true and VersionConverted is left as it was.
                    if (convertResult == DtConvertPieceInfoResult.Success)
                    {
                        result.VersionConverted = true;
                        hasOldAnnotation = false;
                    }
                }

                result.HasOldAnnotation = hasOldAnnotation;
                return result;
            }
            finally
            {
                // This runs even when an exception leaves Open, so each start log always has a
                // matching end log.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Open", "Return = {0}", result.Success);
            }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// ドキュメントモデルのスケジューラでドキュメントを開く
        /// </summary>
        /// <param name="i_documentModel">ドキュメントモデル</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_isOpenForPreview">プレビュー用として開くかどうか</param>
        private static void openDocument(CDtDesktopDocumentModel i_documentModel, string i_filePath, bool i_isOpenForPreview)
        {
            runOnModel(i_documentModel, () =>
            {
                // A preview open uses the model's OpenForPreview. Otherwise the normal Open is
                // used.
                if (i_isOpenForPreview)
                {
                    i_documentModel.OpenForPreview(i_filePath);
                }
                else
                {
                    i_documentModel.Open(i_filePath, string.Empty);
                }
            });
        }

        /// <summary>
        /// ドキュメントモデルのスケジューラで処理を行う
        /// </summary>
        /// <param name="i_documentModel">ドキュメントモデル</param>
        /// <param name="i_action">処理</param>
        private static void runOnModel(CDtDesktopDocumentModel i_documentModel, Action i_action)
        {
            // Every model read and change in this class is funnelled through here, so each one is
            // handed to the model's own scheduler.
            CDtModelTaskFactory.RunNew(i_documentModel.TaskScheduler, i_action);
        }

        /// <summary>
        /// 旧形式の注釈の変換で発生した例外をログに残し、変換を続ける
        /// </summary>
        /// <param name="i_exception">例外</param>
        /// <returns>変換を続ける場合 true</returns>
        private static bool logConvertException(Exception i_exception)
        {
            CDtDefines.Logger.LogErrorException(i_exception);
            // Returning true always lets the conversion go on past a failing item.
            return true;
        }

        #endregion
    }
}
