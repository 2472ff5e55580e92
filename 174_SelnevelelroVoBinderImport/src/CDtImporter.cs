/*
 * Imports converted files and page sets into the Binder document of the CDtBinderFile passed to
 * the constructor, and attaches original files to it. PrepareImport stores the start chapter
 * position, one below the requested index, and the print defaults. Each whole-file Import steps
 * that shared position forward, checks the converted file and dispatches on ConvertData.Kind to a
 * helper that calls insertDocument and, when asked, importOriginalFile. Its finally block steps
 * the position back when no chapter was added. The page-set Import replaces an empty document or
 * appends the pages not excluded, and PreImportOriginalFile attaches original files before the
 * main import.
 */
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.DMImageLib;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.EDoc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using CPDFL = Selnevel.iW.Wrapper.CPDFL.Common;
using DMImageLib = Selnevel.elroVo.Common.DMImageLib;

namespace Selnevel.elroVo.Binder.Import
{
    using CDtWin32ApiUtility = Selnevel.elroVo.DocumentModel.Common.CDtWin32ApiUtility;
    /// <summary>
    /// Binderファイルにデータを取り込む機能を提供する。
    /// </summary>
    public class CDtImporter
    {
        /// <summary>
        /// インポート処理の結果
        /// </summary>
        private class CDtImportResult
        {
            #region コンストラクタ
            /// <summary>
            /// クラスのインスタンスを生成する
            /// </summary>
            public CDtImportResult()
            {
                // Result starts as None, not Success, so a caller that reads it before any step
                // sets it sees no outcome. ExcludedPages is created here and has a private setter,
                // so it is never null and callers can loop over it or add to it without a check.
                Result = DtImportResult.None;
                Exception = null;
                ExcludedPages = new Collection<int>();
            }
            #endregion

            #region プロパティ
            /// <summary>
            /// 取り込みの結果
            /// </summary>
            public DtImportResult Result { get; set; }
            /// <summary>
            /// 取り込みの結果が失敗の場合は、発生した例外を設定する。
            /// </summary>
            public Exception Exception { get; set; }
            /// <summary>
            /// 取り込みで除外されたページ番号
            /// </summary>
            public Collection<int> ExcludedPages { get; private set; }
            #endregion
        }

        #region メンバ変数
        /// <summary>
        /// Used as the prefix of every logged method name, so log entries read as
        /// CDtImporter.MethodName. It is taken from the type, so renaming the class changes the log
        /// text too.
        /// </summary>
        private static string CLASS_NAME = typeof(CDtImporter).Name;
        /// <summary>
        /// Stays null until PrepareImport runs. It is handed to the temporary CDtBinderFile
        /// instances that PreImportOriginalFile and importBinder create to read original files, so
        /// those calls depend on PrepareImport having been made first.
        /// </summary>
        private CDtPrintSettings m_defaultPrintSettings;

        /// <summary>
        /// データの取り込み先のBinderファイル
        /// </summary>
        private CDtBinderFile m_binderFile = null;

        /// <summary>
        /// 取り込み先の index
        /// </summary>
        private int m_insertChapterIndex = 0;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// クラスのインスタンスを生成する
        /// </summary>
        /// <param name="i_binderFile">データの取り込み先のBinderファイル</param>
        public CDtImporter(CDtBinderFile i_binderFile)
        {
            // The method name is rebuilt by reflection for the start log, while the end log in
            // finally builds it again instead of reusing this local.
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_binderFile);

                // Rejecting null here lets every later member use m_binderFile without checking
                // it; the exception is logged by the catch below and rethrown to the caller.
                if (i_binderFile == null)
                {
                    throw new ArgumentNullException("i_binderFile");
                }

                // The binder file is not owned here: nothing in this class disposes or closes
                // m_binderFile.
                m_binderFile = i_binderFile;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs on both paths, so the end entry is written even after the
                // ArgumentNullException has been logged and rethrown.
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region public

        /// <summary>
        /// オブジェクトを表す文字列を返す。
        /// </summary>
        /// <returns>オブジェクトを表す文字列</returns>
        public override string ToString()
        {
            // Only the base object text is included; neither the binder file nor the stored
            // chapter position appears in the output.
            return string.Format(CultureInfo.CurrentCulture,
                                 "Base: {0} ",
                                 base.ToString());
        }

        /// <summary>
        /// ファイル変換の前に行う処理
        /// </summary>
        /// <param name="i_insertChapterIndex">データの取り込みを開始する(Chapter)。(0 ～ Chapterの数 - 1）</param>
        /// <param name="i_defaultPrintSettings">印刷する時の既定値</param>
        public void PrepareImport(int i_insertChapterIndex, CDtPrintSettings i_defaultPrintSettings)
        {
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            // This try has no catch, so the ArgumentOutOfRangeException below goes to the caller
            // without an error log entry; only the end entry in finally is written.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_insertChapterIndex, i_defaultPrintSettings);

                // Only negative values are rejected; an index above the chapter count is not
                // checked here and is passed on unchanged.
                if (i_insertChapterIndex < 0)
                {
                    throw new ArgumentOutOfRangeException("i_insertChapterIndex");
                }

                //挿入したのち挿入座標を渡していたが、先に-1しておくことで挿入する位置を挿入したのちの挿入座標を渡すため、
                //+1していたロジックを封印している。
                m_insertChapterIndex = i_insertChapterIndex - 1;

                // The position was stored one below the request because each whole-file Import
                // adds one before inserting. Example: PrepareImport(2) stores 1, the first file
                // goes in at 2, and the next at 3 if a chapter was added.
                m_defaultPrintSettings = i_defaultPrintSettings;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// 取り込みファイルデータのインポートを実行する
        /// </summary>
        /// <param name="i_importFile">取り込みファイルデータ</param>
        /// <param name="i_fileTemporaryFolder">取り込み用の一時フォルダ</param>
        /// <param name="i_isPageImport">1Pageのインポートであればtrue</param>
        /// <param name="i_isForPrint">印刷で使用の場合にはtrue</param>
        /// <returns>ファイルの取り込み結果</returns>
        public DT_IMPORT_FILE Import(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, bool i_isPageImport, bool i_isForPrint)
        {
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            // The status fields of this value are overwritten on each failure branch, and the
            // helpers return the value that becomes the method result.
            DT_IMPORT_FILE result = i_importFile;
            // These two record whether the chapter position was stepped forward and the chapter
            // count before the insert, so finally can undo the step when no chapter appears.
            bool isAddedChapter = false;
            int oldChapterCount = -1;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                   i_importFile, i_fileTemporaryFolder, i_isPageImport, i_isForPrint);

                // ConvertData must be set; Kind None is reported as ERROR_INVALID_SOURCE_FILE_ID.
                if (i_importFile.ConvertData.Kind != ConvertFileKind.None)
                {
                    // 変換ファイルの存在チェック
                    bool binderDocFileExit = false;
                    // Image data lists its sources in SupportedImagePathList rather than one
                    // DocumentFilePath, so both the existence and the readability checks are
                    // skipped for that kind.
                    if (i_importFile.ConvertData.Kind == ConvertFileKind.Image)
                    {
                        binderDocFileExit = true;
                    }
                    else
                    {
                        // A missing converted file is reported below as ArgumentError with no
                        // exception attached; File.Exists also returns false when the path is
                        // null, empty or cannot be checked.
                        binderDocFileExit = File.Exists(i_importFile.ConvertData.DocumentFilePath);
                    }

                    if (binderDocFileExit)
                    {
                        // 変換ファイルをインポート
                        if (!i_isPageImport)
                        {
                            // 該当チャプターの変更有無を判定するために挿入したチャプターを何度も除外しないようチャプター数で対象のチャプターが存在するか検査する
                            m_insertChapterIndex = m_insertChapterIndex + 1;
                            // Only whole-file imports move the position. Example: at position 1
                            // with 3 chapters the step gives 2; if the import adds no chapter the
                            // count is still 3 and finally sets the position back to 1, so a
                            // failed file does not leave a gap.
                            isAddedChapter = true;
                            oldChapterCount = m_binderFile.EditDocument.GetChapterCount();
                        }

                        // 変換ファイルの読込み可否をチェック
                        bool readDocFile = false;
                        if (i_importFile.ConvertData.Kind == ConvertFileKind.Image)
                        {
                            readDocFile = true;
                        }
                        else
                        {
                            // When the converted file exists but CanReadFile says it cannot be
                            // read, the result is ConvertFileError rather than ArgumentError.
                            readDocFile = CDtFileUtility.CanReadFile(i_importFile.ConvertData.DocumentFilePath);
                        }

                        if (readDocFile)
                        {
                            // Each branch hands the import data to a kind-specific helper, and the
                            // value it returns becomes the result of this call. Only PDF receives
                            // i_isForPrint.
                            switch (i_importFile.ConvertData.Kind)
                            {
                                case ConvertFileKind.Binder:
                                    {
                                        result = importBinder(i_importFile, i_fileTemporaryFolder, i_isPageImport);
                                        break;
                                    }
                                case ConvertFileKind.Iwd:
                                    {
                                        result = importIwd(i_importFile, i_fileTemporaryFolder, i_isPageImport);
                                        break;
                                    }
                                case ConvertFileKind.PDF:
                                    {
                                        result = importPdf(i_importFile, i_fileTemporaryFolder, i_isPageImport, i_isForPrint);
                                        break;
                                    }
                                case ConvertFileKind.App:
                                    {
                                        result = importAppFile(i_importFile, i_fileTemporaryFolder, i_isPageImport);
                                        break;
                                    }
                                case ConvertFileKind.Image:
                                    {
                                        result = importImage(i_importFile, i_fileTemporaryFolder, i_isPageImport);
                                        break;
                                    }
                                case ConvertFileKind.Iwe:
                                    {
                                        result = importIwe(i_importFile, i_fileTemporaryFolder, i_isPageImport);
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // 変換ファイルの読込みが失敗した。
                            result.Result = DtImportResult.ConvertFileError;
                            // A converted file that exists but cannot be read leaves the binder
                            // untouched, and no exception is recorded.
                            result.Exception = null;
                        }
                    }
                    else
                    {
                        // 変換ファイルが存在しない。
                        result.Result = DtImportResult.ArgumentError;
                        // This branch is reached before any chapter step was made, so finally has
                        // nothing to undo.
                        result.Exception = null;
                    }
                }
                else
                {
                    result.Result = DtImportResult.ERROR_INVALID_SOURCE_FILE_ID;
                    result.Exception = null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions that escape the helpers, such as out-of-memory, are logged here and
                // rethrown, after finally has restored the chapter position.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // This runs on success, on error codes and on exceptions alike. It compares
                // chapter counts, not result codes, so an import that reports an error but still
                // created a chapter keeps the advanced position.
                if (isAddedChapter && oldChapterCount == m_binderFile.EditDocument.GetChapterCount())
                {
                    // 挿入対象Chapterが存在しない場合、加算していた取り込み位置をデクリメントする。
                    m_insertChapterIndex--;
                }

                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
            }

            // The returned value carries Result, Exception and ExcludedPages; the caller reads the
            // outcome from it rather than from an exception.
            return result;
        }

        /// <summary>
        /// ページのインポートを実行する
        /// </summary>
        /// <param name="i_insertData">ページデータのインポート情報</param>
        /// <param name="i_cancelToken">キャンセルトークン</param>
        public void Import(CDtInsertPagesParam i_insertData, CancellationToken i_cancelToken)
        {
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_insertData, i_cancelToken);

                // A null parameter is logged and rethrown; every other outcome is written into
                // i_insertData.Result and i_insertData.Exception by the two helpers.
                if (i_insertData == null)
                {
                    throw new ArgumentNullException("i_insertData");
                }

                bool replaceDoc = false;
                // The document is created on demand so that Document.GetAllPageCount below can be
                // read even on a binder that has never held one.
                if (!m_binderFile.IsDocumentCreated)
                {
                    m_binderFile.CreateDocument();
                }

                // ページ数が0で取り込み可能な場合ドキュメント全体を置き換える
                if (m_binderFile.Document.GetAllPageCount() == 0
                    && !i_insertData.IsSignaturePdf
                    && !CDtFileUtility.IsInsertInternalizeMode(i_insertData.OriginalFilePath)
                    && i_insertData.CanReplace)
                {
                    // Replacement needs all four conditions: an empty document, no signature PDF,
                    // no internalize mode for the original path, and CanReplace set. If any one
                    // fails, the pages are appended instead.
                    replaceDoc = true;
                }

                // Neither branch throws for ordinary failures; both record the outcome in
                // i_insertData, and only out-of-memory and similar rethrown exceptions reach the
                // catch below.
                if (replaceDoc)
                {
                    replaceBinderDocument(i_insertData);
                }
                else
                {
                    insertPagesToBinderDocument(i_insertData, i_cancelToken);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// 取り込み時に足りないファイルを一時フォルダにExportすることによりサポートファイルが不足していないか影響度を先に確認しておき、
        /// 取り込みが正常終了できないとわかった段階で取り込みを中断できるように事前チェックを行う。
        /// </summary>
        /// <param name="i_importFile">取り込みファイルデータ</param>
        /// <param name="i_fileTemporaryFolder">取り込み用の一時フォルダ</param>
        /// <param name="i_cancelToken">キャンセルトークン</param>
        /// <returns>ファイルの取り込み結果</returns>
        public DT_IMPORT_FILE PreImportOriginalFile(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, CancellationToken i_cancelToken)
        {
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            // Chooses which error code a failure becomes: OriginalFileBindError when the source is
            // a Binder document, OriginalFileOverflow otherwise. The general catch at the end
            // relies on it too.
            bool isBind = false;
            DT_IMPORT_FILE docImportFileResult = i_importFile;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                        i_importFile, i_fileTemporaryFolder, i_cancelToken);


                // Starts as Success so the loop below can keep only the first failure; the IWE/IWD
                // branch and the other branch replace it outright.
                CDtImportResult pdfResult = new CDtImportResult();
                pdfResult.Result = DtImportResult.Success;
                pdfResult.Exception = null;

                // 対象フォルダの作成
                string creFilePath = CDtFileUtility.CreateFileTemporaryFolder(i_fileTemporaryFolder, "Original");

                // The file type is judged from i_importFile.FilePath, the source file, not from
                // the converted data.
                DtImportFileType docfileType = CDtFileUtility.GetFileType(i_importFile.FilePath);

                //ドキュメント(IWP,IWB)の場合
                if (docfileType == DtImportFileType.IWB)
                {
                    // For a Binder source, the original files stored inside it are exported one by
                    // one, not the source file itself.
                    isBind = true;

                    // ドキュメントにあるオリジナルファイルをexportして取り込む

                    CDtBinderFile documentFile = null;

                    // The inner try only guarantees disposal; exceptions from Initialize, Open,
                    // export or attach reach the general catch and become OriginalFileBindError.
                    try
                    {
                        // Binder以外ドキュメントの場合createProductKeyが空文字列でも良い
                        documentFile = new CDtBinderFile(string.Empty, m_defaultPrintSettings, null);

                        // 他クラスのSave処理含め暗号化正常動作のためにはInitializeを行う必要がある
                        documentFile.Initialize();

                        // Exportを行うためにOpenする
                        // ただしドキュメント(IWP/IWB)はコンテンツチェックや暗号化の必要がないため
                        // CheckDocumentFileOpen,CheckDocumentFileSecurity内の処理を通過するよう
                        // OriginalファイルExportの場合だけDtOpenMode.OriginalExport指定
                        try
                        {
                            // Openが目的ではないため必要な例外以外catchしない
                            documentFile.Open(false, i_importFile.FilePath, i_importFile.Password, DtOpenMode.OriginalExport);
                        }
                        catch (CDtUpperVersionException)
                        {
                            //上位Version例外は原本ファイルを持っている一般ユーザの処理に影響をあたえるものではないため
                            //継続動作させる
                        }
                        catch (CDtLowerVersionException)
                        {
                            //下位Version例外は原本ファイルを持っている一般ユーザの処理に影響をあたえるものではないため
                            //継続動作させる
                        }

                        //すべてのファイル名リストを取得
                        ReadOnlyCollection<string> fileNameList = documentFile.GetOriginalFileList();
                        // Each stored name is joined to the Original folder by combineFolderPath,
                        // which throws ArgumentException for a name that resolves outside that
                        // folder. The file is exported there, then attached with i_isTemporaryFile
                        // true, so importOriginalFile does not copy it a second time.
                        foreach (string fileName in fileNameList)
                        {
                            //キャンセル確認
                            if (i_cancelToken.IsCancellationRequested)
                            {
                                // Files attached before cancellation stay attached; the cancel
                                // check after the branches then reports CANCELED no matter what
                                // the loop recorded.
                                break;
                            }

                            //対象のファイル名
                            string oriFilePath = combineFolderPath(creFilePath, fileName);

                            //オリジナルファイルの実態export
                            documentFile.ExportOriginalFile(oriFilePath, fileName);

                            //オリジナルファイルを取り込み
                            CDtImportResult tmpResult = importOriginalFile(oriFilePath, true, null);

                            //戻り値の影響度評価
                            if (pdfResult.Result == DtImportResult.Success)
                            {
                                // Only the first failure is kept, and the loop goes on with the
                                // remaining files. Example: Success, ConvertFileError,
                                // ArgumentError leaves ConvertFileError and its exception.
                                if (tmpResult.Result != DtImportResult.Success)
                                {
                                    pdfResult.Result = tmpResult.Result;
                                    pdfResult.Exception = tmpResult.Exception;
                                }
                            }
                        }

                        // Export後にClose
                        // CloseはOpen状態判定あるため確実にclose
                        documentFile.Close();
                    }
                    finally
                    {
                        //DocumentFile確実に解放
                        if (documentFile != null)
                        {
                            // Dispose runs even when Open threw an exception other than the two
                            // version exceptions; Close above runs only on the normal path.
                            documentFile.Dispose();
                        }
                    }

                }
                //Iwd、IweファイルからのOriginalファイル取り出し
                else if (docfileType == DtImportFileType.IWE || docfileType == DtImportFileType.IWD)
                {
                    // For IWE and IWD the converted document file is attached as it stands, with
                    // no copy; when ConvertData is null the path stays empty and is passed on as
                    // it is.
                    string filepath = string.Empty;
                    if (i_importFile.ConvertData != null)
                    {
                        filepath = i_importFile.ConvertData.DocumentFilePath;
                    }

                    pdfResult = importOriginalFile(filepath, true, null);
                }
                else
                {
                    // Any other source is copied into the Original subfolder of
                    // i_fileTemporaryFolder, and that copy is attached.
                    pdfResult = importOriginalFile(i_importFile.FilePath, false, i_fileTemporaryFolder);
                }

                // Cancel判定
                if (i_cancelToken.IsCancellationRequested)
                {
                    // Cancellation takes priority: a failure recorded in pdfResult is discarded
                    // and no exception is kept.
                    docImportFileResult.Result = DtImportResult.CANCELED;
                    docImportFileResult.Exception = null;
                }
                else
                {
                    // importResultの詳細確認
                    if (pdfResult.Result != DtImportResult.Success)
                    {
                        // Any failing code collapses into one of two codes chosen by isBind, but
                        // the exception from the first failure is passed through for detail.
                        if (isBind)
                        {
                            docImportFileResult.Result = DtImportResult.OriginalFileBindError;
                        }
                        else
                        {
                            docImportFileResult.Result = DtImportResult.OriginalFileOverflow;
                        }
                        docImportFileResult.Exception = pdfResult.Exception;
                    }
                    else
                    {
                        docImportFileResult.Result = DtImportResult.Success;
                        docImportFileResult.Exception = null;
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Out-of-memory is logged and rethrown. Every other exception is turned into
                // OriginalFileBindError or OriginalFileOverflow on the returned data instead of
                // being thrown.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                if (isBind)
                {
                    docImportFileResult.Result = DtImportResult.OriginalFileBindError;
                }
                else
                {
                    docImportFileResult.Result = DtImportResult.OriginalFileOverflow;
                }
                docImportFileResult.Exception = ex;
            }
            finally
            {
                // The end entry logs the returned data whichever branch set it, including the
                // catch below.
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", docImportFileResult);
            }
            return docImportFileResult;
        }
        #endregion

        #region private

        /// <summary>
        /// Binderファイルにドキュメントを置き換える
        /// </summary>
        /// <remarks>
        /// 空のBinderファイルにドキュメントを取り込みする時は、次の条件で取り込みを実行する。
        /// ・取り込み先のドキュメントのページ数が0であること
        /// </remarks>
        /// <param name="i_insertData">ドキュメントの取り込み情報</param>
        private void replaceBinderDocument(CDtInsertPagesParam i_insertData)
        {
            // Stays null unless pages are excluded; finally disposes it, so an accessor opened
            // before an exception is still released.
            CDtPDFModelAccessor pdfFileAccessor = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0}", i_insertData);

                // Starts as the caller's file and is swapped for a temporary copy in the first two
                // branches; the third branch keeps it as is.
                string filePath = i_insertData.FilePath;
                try
                {
                    DtImportResult result = DtImportResult.Success;

                    // When pages are excluded, the PDF is rewritten without them into
                    // _Document.pdf in the document temporary folder, and that file becomes the
                    // new document, so the caller's file is not modified.
                    if (0 < i_insertData.ExcludedPages.Count)
                    {
                        // 除外ページがある場合は、取り込み指定のファイルから除外ページを削除したテンポラリファイルを生成する。
                        filePath = i_insertData.DocumentTemporaryFolder + @"\_Document.pdf";
                        pdfFileAccessor = new CDtPDFModelAccessor(string.Empty);
                        pdfFileAccessor.Open(i_insertData.FilePath);

                        // 取り込みページ数のチェック
                        if (!(pdfFileAccessor.GetPageCount() > i_insertData.ExcludedPages.Count))
                        {
                            // At least one page must survive. Example: 5 pages with 5 excluded
                            // fails this test, 5 with 4 passes. On failure nothing is saved and
                            // the document is left as it was.
                            result = DtImportResult.ERROR_FAILURE;
                        }
                        else
                        {
                            List<int> excludePages = new List<int>(i_insertData.ExcludedPages);
                            excludePages.Sort();
                            for (int index = 0; index < excludePages.Count; index++)
                            {
                                // The list is sorted ascending and each deletion moves later pages
                                // down by one, so the loop index is subtracted. Example:
                                // exclusions {4, 1} sort to {1, 4}; page 1 is deleted, then 4 - 1
                                // = 3, which is the old page 4.
                                int pageIndexToDelete = excludePages[index] - index;
                                pdfFileAccessor.DeletePage(pageIndexToDelete);
                            }
                            // A full save writes a standalone file at filePath, which
                            // ReplaceDocument reads below.
                            pdfFileAccessor.Save(filePath, CPDFL.IwSaveFlags.SaveFull);
                        }
                        // Close is reached on both page-count outcomes, but not after an
                        // exception; the Dispose in finally covers that case.
                        pdfFileAccessor.Close();
                    }
                    else if (i_insertData.FilePath.Equals(i_insertData.OriginalFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        // When the import file is the user's original (the comparison ignores
                        // case), the document is replaced from Document.pdf, a copy in the
                        // temporary folder, rather than from the original path.
                        filePath = i_insertData.DocumentTemporaryFolder + @"\Document.pdf";
                        // The Win32 error must be read right after the failed copy, before another
                        // call can overwrite it. A disk-full code becomes CDtDiskNoSpaceException,
                        // reported below as InsufficientDiskCapacity. Any other code becomes an
                        // IOException, reported as ERROR_FAILURE.
                        if (!CDtWin32ApiUtility.CopyFile(i_insertData.FilePath, filePath, false))
                        {
                            // 失敗時の対応
                            int lastError = Marshal.GetLastWin32Error();
                            if (CDtWin32ApiUtility.IsDiskFullError(lastError))
                            {
                                // ディスク容量不足
                                CDtDiskNoSpaceException exception = new CDtDiskNoSpaceException("HDの容量不足です", null, "BIP", 1);
                                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                                throw exception;
                            }
                            else
                            {
                                // Unlike the other copy-failure messages in this class, this one
                                // includes the Win32 error code, so the log shows why the copy
                                // failed.
                                string message = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "ファイルのコピーに失敗しました : LastError = {0}",
                                    lastError);

                                IOException exception = new IOException(message);
                                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                                throw exception;
                            }

                        }
                    }
                    else
                    {
                        // An already converted file, different from the original, is used directly
                        // with no copy.
                        filePath = i_insertData.FilePath;
                    }

                    // ReplaceDocument runs only on Success. When too many pages are excluded the
                    // document stays as it was, but the ERROR_FAILURE result is still recorded.
                    if (result == DtImportResult.Success)
                    {
                        m_binderFile.ReplaceDocument(filePath, false);
                    }
                    // The recorded result does not depend on whether ReplaceDocument ran, and
                    // Exception is cleared even for the ERROR_FAILURE case.
                    i_insertData.Result = result;
                    i_insertData.Exception = null;
                }
                catch (CPDFL.CIwAPIException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    // Out-of-memory from the PDF library is raised as OutOfMemoryException so the
                    // outer catch rethrows it. Every other library error is reported as
                    // ERROR_FAILURE.
                    if (CDtPdflUtility.IsOutOfMemoryException(ex))
                    {
                        throw new OutOfMemoryException("CPDFLラッパーでメモリ不足が発生しました", ex);
                    }

                    // The library exception is stored in i_insertData.Exception for the caller.
                    i_insertData.Result = DtImportResult.ERROR_FAILURE;
                    i_insertData.Exception = ex;
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Out-of-memory, whether raised directly or converted from the library error
                // above, is the only kind that leaves this method as an exception.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CDtDiskNoSpaceException ex)
            {
                // A disk-full copy failure and CDtLackDiskCapacityException from other calls both
                // end up as InsufficientDiskCapacity; the exception object tells them apart.
                CDtDefines.LOGGER.LogErrorException(ex);
                i_insertData.Result = DtImportResult.InsufficientDiskCapacity;
                i_insertData.Exception = ex;
            }
            catch (CDtLackDiskCapacityException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                i_insertData.Result = DtImportResult.InsufficientDiskCapacity;
                i_insertData.Exception = ex;
            }
            catch (Exception ex)
            {
                // Anything else, including the IOException from a failed copy, becomes
                // ERROR_FAILURE with the exception attached.
                CDtDefines.LOGGER.LogErrorException(ex);
                i_insertData.Result = DtImportResult.ERROR_FAILURE;
                i_insertData.Exception = ex;
            }
            finally
            {
                // The accessor is only created when pages are excluded; otherwise it is null here
                // and nothing is disposed.
                if (pdfFileAccessor != null)
                {
                    pdfFileAccessor.Dispose();
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドキュメントのページをBinderファイルに挿入する
        /// </summary>
        /// <param name="i_insertData">取り込みページデータ</param>
        /// <param name="i_cancelToken">キャンセルトークン</param>
        private void insertPagesToBinderDocument(CDtInsertPagesParam i_insertData, System.Threading.CancellationToken i_cancelToken)
        {
            // The method name is a fixed string here rather than being read by reflection.
            string methodName = CLASS_NAME + ".insertPagesToBinderDocument";
            CDtPdfWorkerDocument pdfWorkerDocument = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_insertData, i_cancelToken);

                try
                {
                    // The worker document comes from the binder's own document accessor and opens
                    // the source file; it is disposed in finally after the pages have been copied.
                    CDtPDFModelAccessor documentAccessor = m_binderFile.Document;
                    pdfWorkerDocument = m_binderFile.Document.CreatePdfWorkerDocument();
                    pdfWorkerDocument.Open(i_insertData.FilePath);

                    // destPageCount starts as the current page count, so every insert goes to the
                    // end of the document and is advanced after each batch.
                    int srcPageCount = pdfWorkerDocument.GetPageCount();
                    int destPageCount = documentAccessor.GetPageCount();
                    //挿入時に必ず取り込むページは存在するため、挿入の方式は必ず埋め込みで行う
                    //（PDFファイルの特性上、取り込むファイル全ページが特定ページの参照として存在するとの考慮はしない）
                    var insertMode = CPDFL.IwInsertPagesMode.InsertNoCareExternalizedPDF;
                    // Internalize mode is chosen from the original file path, not from the
                    // converted file being read.
                    if(CDtFileUtility.IsInsertInternalizeMode(i_insertData.OriginalFilePath))
                    {
                        insertMode = CPDFL.IwInsertPagesMode.InsertInternalize;
                    }

                    if (0 < i_insertData.ExcludedPages.Count)
                    {
                        // These track the current run of kept source pages: its first page and its
                        // length. A run is flushed as one ImportPages call, so consecutive kept
                        // pages cost one call.
                        int insertPageIndex = 0;
                        int insertPageNum = 0;

                        // Example with 6 source pages (0 to 5) and page 2 excluded: pages 0 and 1
                        // form a run flushed at page 2 as (0, 2), then pages 3 to 5 are flushed at
                        // the last page as (3, 3). ExcludedPages holds zero-based indexes here.
                        for (int srcPage = 0; srcPage < srcPageCount; srcPage++)
                        {
                            // キャンセル判定
                            if (i_cancelToken.IsCancellationRequested)
                            {
                                // Runs already flushed stay in the document; a run in progress is
                                // dropped, and CANCELED is reported below.
                                break;
                            }

                            bool insertFlag = false;
                            if (!i_insertData.ExcludedPages.Contains(srcPage))
                            {
                                // The start of a run is fixed only when the run is empty, that is
                                // after a flush or at the first kept page.
                                if (insertPageNum == 0)
                                {
                                    insertPageIndex = srcPage;
                                }
                                insertPageNum++;

                                // The last page forces a flush because no later excluded page will
                                // come to close the run.
                                if (srcPage == (srcPageCount - 1))
                                {
                                    // 最終ページの場合は最終回の取り込みフラグをオンにする。
                                    insertFlag = true;
                                }
                            }
                            else
                            {
                                // An excluded page closes the pending run. Consecutive excluded
                                // pages find an empty run and do nothing, and an excluded last
                                // page flushes the run of pages before it.
                                if (0 < insertPageNum)
                                {
                                    // 除外ページが見つかったところで、取り込みを実行する。
                                    insertFlag = true;
                                }
                            }

                            if (insertFlag)
                            {
                                // Each batch is appended at the end, and the end position is
                                // advanced by the batch size so the next batch lands after it.
                                documentAccessor.ImportPages(destPageCount, pdfWorkerDocument, insertPageIndex, insertPageNum, insertMode);
                                destPageCount += insertPageNum;
                                insertPageNum = 0;
                            }
                        }
                    }
                    else
                    {
                        // With nothing excluded, all pages go in one call, and there is no
                        // cancellation check inside it.
                        documentAccessor.ImportPages(destPageCount, pdfWorkerDocument, 0, srcPageCount, insertMode);
                    }

                    // キャンセル判定
                    if (i_cancelToken.IsCancellationRequested)
                    {
                        // CANCELED is reported whenever the token is set at this point, even when
                        // the single call above already appended every page.
                        i_insertData.Result = DtImportResult.CANCELED;
                        i_insertData.Exception = null;
                    }
                    else
                    {
                        i_insertData.Result = DtImportResult.Success;
                        i_insertData.Exception = null;
                    }
                }
                catch (CPDFL.CIwAPIException ex)
                {
                    // CPDFラッパで発生したメモリ不足例外
                    CDtDefines.LOGGER.LogErrorException(ex);
                    // A library out-of-memory error is turned into OutOfMemoryException so the
                    // catch below rethrows it; other library errors become ERROR_FAILURE.
                    if (CDtPdflUtility.IsOutOfMemoryException(ex))
                    {
                        throw new OutOfMemoryException("CPDFLラッパーでメモリ不足が発生しました", ex);
                    }

                    i_insertData.Result = DtImportResult.ERROR_FAILURE;
                    i_insertData.Exception = ex;
                }
            }
            catch (OutOfMemoryException ex)
            {
                // Only out-of-memory leaves this method as an exception; the next catch turns
                // everything else into ERROR_FAILURE on i_insertData.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                i_insertData.Result = DtImportResult.ERROR_FAILURE;
                i_insertData.Exception = ex;
            }
            finally
            {
                if (pdfWorkerDocument != null)
                {
                    // Disposal runs on every path, including after a failed Open.
                    pdfWorkerDocument.Dispose();
                    pdfWorkerDocument = null;
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// 画像ファイルを取り込む
        /// </summary>
        /// <param name="i_importFile">取り込みファイル情報</param>
        /// <param name="i_fileTemporaryFolder">取り込み用の一時フォルダ</param>
        /// <param name="i_isPageImport">ページ取り込みの場合にtrue</param>
        /// <returns>インポートしたファイルの結果情報</returns>
        private DT_IMPORT_FILE importImage(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, bool i_isPageImport)
        {
            // Import dispatches here only for Kind Image, and ConvertData must be a
            // CDtImageFileData for the loop below to run.
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            DT_IMPORT_FILE docImportFileResult = i_importFile;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                        i_importFile, i_fileTemporaryFolder, i_isPageImport);

                // ファイルを変換
                CDtImageFileData convertData = i_importFile.ConvertData as CDtImageFileData;
                // Only Exception is cleared here. Result is written only when an image fails, so
                // after a clean loop Result still holds the value it carried in, and the
                // original-file step below tests that value.
                docImportFileResult.Exception = null;
                bool isPageImport = i_isPageImport;

                for (int index = 0; index < convertData.SupportedImagePathList.Count; index++)
                {
                    if (index != 0)
                    {
                        // Every image after the first is passed with isPageImport true, so only
                        // the first can follow the caller's choice.
                        isPageImport = true;
                    }

                    // ページ取り込みルール
                    var insertMode = CPDFL.IwInsertPagesMode.InsertNoCareExternalizedPDF;
                    // Insert mode is decided per image from that image's own path.
                    if(CDtFileUtility.IsInsertInternalizeMode(convertData.SupportedImagePathList[index]))
                    {
                        insertMode = CPDFL.IwInsertPagesMode.InsertInternalize;
                    }

                    // 画像フィルターの指定
                    CPDFL.IwFilterType docFilterType = CPDFL.IwFilterType.FilterDct;
                    // Only DCT and JBIG are mapped; any other FilterType keeps the DCT default set
                    // just above.
                    switch (convertData.FilterType)
                    {
                        case DtPDFFilterType.DCT:
                            docFilterType = CPDFL.IwFilterType.FilterDct;
                            break;
                        case DtPDFFilterType.JBIG:
                            docFilterType = CPDFL.IwFilterType.FilterJbig2;
                            break;
                    }

                    CDtInsertImageDocumentArgs insertArgs = new CDtInsertImageDocumentArgs(
                        convertData.SupportedImagePathList[index],
                        i_importFile.ChapterName,
                        false, false,
                        insertMode,
                        m_insertChapterIndex,
                        isPageImport,
                        false,
                        true,
                        docFilterType,
                        convertData.QFactor);

                    // 挿入処理
                    CDtImportResult result = insertDocument(insertArgs, true);

                    // The first failing image ends the loop with its code and exception; images
                    // inserted before it stay in the binder.
                    if (result.Result != DtImportResult.Success)
                    {
                        docImportFileResult.Result = result.Result;
                        docImportFileResult.Exception = result.Exception;
                        break;
                    }
                    else
                    {
                        foreach (int excludedPage in result.ExcludedPages)
                        {
                            docImportFileResult.ExcludedPages.Add(excludedPage);
                        }
                    }

                }

                // オリジナルファイルを取り込む
                // 取り込みのYesのときだけファイルを取り込む
                if (docImportFileResult.Result == DtImportResult.Success)
                {
                    // The source file is attached only when every image succeeded and the caller
                    // chose Yes or AllYes.
                    if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.Yes
                        || i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.AllYes)
                    {

                        // The source file is copied into the Original temporary folder before it
                        // is attached.
                        CDtImportResult result = importOriginalFile(i_importFile.FilePath, false, i_fileTemporaryFolder);
                        if (result.Result != DtImportResult.Success)
                        {
                            // Whatever code importOriginalFile returned, it is reported as
                            // OriginalFileOverflow, with that call's exception kept.
                            docImportFileResult.Result = DtImportResult.OriginalFileOverflow;
                            docImportFileResult.Exception = result.Exception;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged and rethrown here, so the whole-file Import logs it
                // again and restores the chapter position.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", docImportFileResult);
            }

            return docImportFileResult;
        }

        /// <summary>
        /// アプリファイルを取り込む
        /// </summary>
        /// <param name="i_importFile">取り込みファイル情報</param>
        /// <param name="i_fileTemporaryFolder">取り込み用の一時フォルダ</param>
        /// <param name="i_isPageImport">ページ取り込みの場合にtrue</param>
        /// <returns>インポートしたファイルの結果情報</returns>
        private DT_IMPORT_FILE importAppFile(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, bool i_isPageImport)
        {
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            DT_IMPORT_FILE docImportFileResult = i_importFile;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                        i_importFile, i_fileTemporaryFolder, i_isPageImport);

                // ConvertData must be a CDtAppFileData; its InsertPagesMode is cast directly to
                // the PDF library's insert mode.
                CDtAppFileData convertData = i_importFile.ConvertData as CDtAppFileData;

                // 挿入処理
                CDtInsertDocumentArgs insertArgs = new CDtInsertDocumentArgs(
                   convertData.DocumentFilePath,
                   i_importFile.ChapterName,
                   false,
                   false,
                   (CPDFL.IwInsertPagesMode)convertData.InsertPagesMode,
                   m_insertChapterIndex,
                   i_isPageImport,
                   true,
                   true);

                // This call uses true as the stamp flag; the Binder and PDF kinds pass the
                // converted data's IsChangeToStamp instead.
                CDtImportResult result = insertDocument(insertArgs, true);
                docImportFileResult.Result = result.Result;
                docImportFileResult.Exception = result.Exception;
                foreach (int excludedPage in result.ExcludedPages)
                {
                    docImportFileResult.ExcludedPages.Add(excludedPage);
                }

                // The original file is attached only after a clean insert, so an OverFullPage
                // result keeps its code and the file is not attached.
                if (docImportFileResult.Result == DtImportResult.Success)
                {
                    // オリジナルファイルを取り込む
                    if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.Yes
                        || i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.AllYes)
                    {
                        CDtImportResult fileRslt = importOriginalFile(i_importFile.FilePath, false, i_fileTemporaryFolder);
                        if (fileRslt.Result != DtImportResult.Success)
                        {
                            // A failed attach replaces Success with OriginalFileOverflow and
                            // carries that step's exception.
                            docImportFileResult.Result = DtImportResult.OriginalFileOverflow;
                            docImportFileResult.Exception = fileRslt.Exception;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from this method are logged and rethrown rather than being turned
                // into a result code.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", docImportFileResult);
            }

            return docImportFileResult;
        }

        /// <summary>
        /// IWDファイルを取り込む
        /// </summary>
        /// <param name="i_importFile">取り込みファイル情報</param>
        /// <param name="i_fileTemporaryFolder">取り込み用の一時フォルダ</param>
        /// <param name="i_isPageImport">ページ取り込みの場合にtrue</param>
        /// <returns>インポートしたファイルの結果情報</returns>
        private DT_IMPORT_FILE importIwd(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, bool i_isPageImport)
        {
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            DT_IMPORT_FILE docImportFileResult = i_importFile;

            CDtEDocFile fileData = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                        i_importFile, i_fileTemporaryFolder, i_isPageImport);

                try
                {
                    // ConvertData must be a CDtIwdFileData; its mode, version flag and rounding
                    // flag are all read from it.
                    CDtIwdFileData convertData = i_importFile.ConvertData as CDtIwdFileData;
                    CDtInsertDocumentArgs insertArgs = new CDtInsertDocumentArgs(
                       convertData.DocumentFilePath,
                       i_importFile.ChapterName,
                       false,
                       false,
                       (CPDFL.IwInsertPagesMode)convertData.InsertPagesMode,
                       m_insertChapterIndex,
                       i_isPageImport,
                       true,
                       true);
                    // Result, Exception and ExcludedPages come from insertDocument, so any code it
                    // produced passes straight through.
                    CDtImportResult result = insertDocument(insertArgs, true);
                    docImportFileResult.Result = result.Result;
                    docImportFileResult.Exception = result.Exception;
                    foreach (int excludedPage in result.ExcludedPages)
                    {
                        docImportFileResult.ExcludedPages.Add(excludedPage);
                    }

                    // Unlike the other kinds, AllYes does not attach the original file for IWD;
                    // only Yes does.
                    if (docImportFileResult.Result == DtImportResult.Success)
                    {
                        // オリジナルファイルを取り込む
                        if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.Yes)
                        {
                            // The IWD source file is copied into the Original folder and attached.
                            CDtImportResult fileRslt = importOriginalFile(i_importFile.FilePath, false, i_fileTemporaryFolder);
                            if (fileRslt.Result != DtImportResult.Success)
                            {
                                docImportFileResult.Result = DtImportResult.OriginalFileOverflow;
                                docImportFileResult.Exception = fileRslt.Exception;
                            }
                        }
                    }

                    // These warnings replace Success only, so an earlier failure hides them. The
                    // version check wins: with both flags set, the result is
                    // UnsupportedVersionIwdFile.
                    if (docImportFileResult.Result == DtImportResult.Success)
                    {
                        if (!convertData.IsSupportedVersion)
                        {
                            // サポート外IWDバージョンの場合、警告と判断して終了
                            docImportFileResult.Result = DtImportResult.UnsupportedVersionIwdFile;
                        }
                        else if (convertData.IsAnnDataRounded)
                        {
                            // 軽微な警告アノテーションのバイナリデータが丸められている場合
                            docImportFileResult.Result = DtImportResult.WordCommentIsRounded;
                        }

                    }
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory passes through unlogged at this level. Any other exception
                    // becomes ERROR_FAILURE.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any exception other than out-of-memory becomes ERROR_FAILURE on the returned
                    // data.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    docImportFileResult.Result = DtImportResult.ERROR_FAILURE;
                    docImportFileResult.Exception = ex;
                }
            }
            catch (Exception ex)
            {
                // Reached only by the out-of-memory rethrow above or by a failure in the logging
                // itself; it logs and rethrows.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                if (fileData != null)
                {
                    fileData.Dispose();
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", docImportFileResult);
            }

            return docImportFileResult;
        }

        /// <summary>
        /// Binderファイルを取り込む
        /// </summary>
        /// <param name="i_importFile">取り込みファイル情報</param>
        /// <param name="i_fileTemporaryFolder">取り込み用の一時フォルダ</param>
        /// <param name="i_isPageImport">ページ取り込みの場合にtrue</param>
        /// <returns>インポートしたファイルの結果情報</returns>
        private DT_IMPORT_FILE importBinder(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, bool i_isPageImport)
        {
            DT_IMPORT_FILE docImportFileResult = i_importFile;
            // Holds a second binder opened on the source file to read its original files; created
            // only when originals are requested and disposed in finally.
            CDtBinderFile binderFile = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1}",
                                                        i_importFile, i_isPageImport);

                // ConvertData must be a CDtBinderFileData; its IsCorrectPdf, IsSignature and
                // IsChangeToStamp flags shape the insert.
                CDtBinderFileData convertData = i_importFile.ConvertData as CDtBinderFileData;

                try
                {
                    // ページ取り込み挿入依頼
                    try
                    {
                        CDtInsertDocumentArgs insertArgs = new CDtInsertDocumentArgs(
                            convertData.DocumentFilePath,
                            i_importFile.ChapterName,
                            convertData.IsCorrectPdf,
                            convertData.IsSignature,
                            (CPDFL.IwInsertPagesMode)convertData.InsertPagesMode,
                            m_insertChapterIndex,
                            i_isPageImport,
                            true,
                            true);

                        // The converted data decides whether signature PDFs are changed to a
                        // stamp.
                        CDtImportResult result = insertDocument(insertArgs, convertData.IsChangeToStamp);
                        docImportFileResult.Result = result.Result;
                        docImportFileResult.Exception = result.Exception;
                        foreach (int excludedPage in result.ExcludedPages)
                        {
                            docImportFileResult.ExcludedPages.Add(excludedPage);
                        }
                    }
                    catch (CPDFL.CIwAPIException ex)
                    {
                        // CPDFラッパで発生したメモリ不足例外
                        if (CDtPdflUtility.IsOutOfMemoryException(ex))
                        {
                            // Out-of-memory from the library is rethrown as OutOfMemoryException,
                            // which the next catch logs and rethrows. Other library errors go on
                            // to the general catch below.
                            throw new OutOfMemoryException("CPDFLでメモリ不足が発生しました", ex);
                        }
                        else
                        {
                            // メモリ不足以外
                            throw;
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        // A FileNotFoundException raised by the insert step is recorded as
                        // Success, and the flow goes on to the original-file step.
                        docImportFileResult.Result = DtImportResult.Success;
                    }
                }
                catch (OutOfMemoryException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
                catch (ArgumentException ex)
                {
                    // Each exception type maps to one code: ArgumentException and
                    // FileNotFoundException give ArgumentError, SecurityException gives
                    // WarningSecurity, UnauthorizedAccessException gives ConvertFileError, and
                    // anything else gives ERROR_FAILURE.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    docImportFileResult.Result = DtImportResult.ArgumentError;
                    docImportFileResult.Exception = ex;
                }
                catch (FileNotFoundException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    docImportFileResult.Result = DtImportResult.ArgumentError;
                    docImportFileResult.Exception = ex;
                }
                catch (SecurityException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    docImportFileResult.Result = DtImportResult.WarningSecurity;
                    docImportFileResult.Exception = ex;
                }
                catch (UnauthorizedAccessException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    docImportFileResult.Result = DtImportResult.ConvertFileError;
                    docImportFileResult.Exception = ex;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    docImportFileResult.Result = DtImportResult.ERROR_FAILURE;
                    docImportFileResult.Exception = ex;
                }

                // オリジナルファイルを取り込む
                if (docImportFileResult.Result == DtImportResult.Success)
                {
                    // Unlike the other kinds, the Binder source is not attached itself; the
                    // original files stored in it are exported and attached one by one.
                    if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.Yes
                        || i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.AllYes)
                    {
                        // 取り込み元のBinderファイルを生成する。
                        binderFile = new CDtBinderFile(string.Empty, m_defaultPrintSettings, null);
                        // Initialize is called before Open, as in PreImportOriginalFile.
                        binderFile.Initialize();

                        try
                        {
                            // Files are exported under the Binder subfolder of the temporary
                            // folder, separate from the Original folder that importOriginalFile
                            // uses.
                            string creFilePath = CDtFileUtility.CreateFileTemporaryFolder(i_fileTemporaryFolder, "Binder");

                            // import対象のファイルオープン
                            try
                            {
                                // Opening in Import mode; the version exceptions are swallowed so
                                // the original files can still be listed.
                                binderFile.Open(false, i_importFile.FilePath, i_importFile.Password, DtOpenMode.Import);
                            }
                            catch (CDtUpperVersionException)
                            {
                                //上位Version例外は原本ファイルを持っている一般ユーザの処理に影響をあたえるものではないため
                                //継続動作させる
                            }
                            catch (CDtLowerVersionException)
                            {
                                //下位Version例外は原本ファイルを持っている一般ユーザの処理に影響をあたえるものではないため
                                //継続動作させる
                            }

                            //すべてのファイル名リストを取得
                            ReadOnlyCollection<string> fileNameList = binderFile.GetOriginalFileList();
                            // Files are attached straight through m_binderFile rather than through
                            // importOriginalFile, so the first failure, including a name rejected
                            // by combineFolderPath, stops the loop and becomes
                            // OriginalFileBindError. Files already attached stay attached, and
                            // there is no cancellation check here.
                            foreach (string fileName in fileNameList)
                            {
                                //対象のファイル名
                                string oriFilePath = combineFolderPath(creFilePath, fileName);

                                //オリジナルファイルの実態export
                                binderFile.ExportOriginalFile(oriFilePath, fileName);

                                //そのまま取り込み
                                m_binderFile.ImportOriginalFile(oriFilePath);
                            }
                        }
                        catch (OutOfMemoryException ex)
                        {
                            // Out-of-memory leaves the method; the outer catch logs it again
                            // before rethrowing.
                            CDtDefines.LOGGER.LogErrorException(ex);
                            throw;
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                            docImportFileResult.Result = DtImportResult.OriginalFileBindError;
                            docImportFileResult.Exception = ex;
                        }
                    }
                }

                // The signature warning is set last and only over Success, so any error code takes
                // priority over it.
                if (docImportFileResult.Result == DtImportResult.Success)
                {
                    // 署名ファイルをチェック
                    if (convertData.IsSignature)
                    {
                        docImportFileResult.Result = DtImportResult.WarningFileSignature;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only out-of-memory and failures outside the inner handlers reach here; they are
                // logged and rethrown after finally disposes the temporary binder.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                if (binderFile != null)
                {
                    // The temporary binder is disposed on every path, including when Open or an
                    // export threw.
                    binderFile.Dispose();
                    binderFile = null;
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                      "Return = {0}", docImportFileResult);
            }

            return docImportFileResult;
        }

        /// <summary>
        /// PDFファイルを取り込む
        /// </summary>
        /// <param name="i_importFile">取り込みファイル情報</param>
        /// <param name="i_fileTemporaryFolder">取り込み用の一時フォルダ</param>
        /// <param name="i_isPageImport">ページ取り込みの場合にtrue</param>
        /// <param name="i_isForPrint">印刷で使用の場合にはtrue</param>
        /// <returns>インポートしたファイルの結果情報</returns>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private DT_IMPORT_FILE importPdf(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, bool i_isPageImport, bool i_isForPrint)
        {
            CIwDALVINIADocument pdfFileAccessorDest = null;
            CIwDALVINIADocument pdfFileAccessorSrc = null;

            DT_IMPORT_FILE docImportFileResult = i_importFile;

            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                        i_importFile, i_fileTemporaryFolder, i_isPageImport, i_isForPrint);

                // ConvertData must be a CDtPDFFileData; filePath starts as the converted document
                // and may be redirected below.
                CDtPDFFileData convertData = i_importFile.ConvertData as CDtPDFFileData;

                //ページ挿入方法
                string filePath = i_importFile.ConvertData.DocumentFilePath;
                // The insert mode comes from the converted data, and the internalize value also
                // blocks the temporary-copy branch below.
                CPDFL.IwInsertPagesMode docInsertMode = (CPDFL.IwInsertPagesMode)convertData.InsertPagesMode;

                //「プリント」を使用する場合はテンポラリファイルを作成しない
                bool isCreateTemp = true;

                // The special case applies only when the PDF is used unconverted, the binder has
                // no chapters yet, it is not a signature PDF and the mode is not internalize.
                if (String.Equals(i_importFile.FilePath, filePath, StringComparison.OrdinalIgnoreCase))
                {
                    // チャプター数を取得
                    int chapterCount = m_binderFile.EditDocument.GetChapterCount();
                    if ((chapterCount == 0)
                        && (!convertData.IsSignature) && (docInsertMode != CPDFL.IwInsertPagesMode.InsertInternalize))
                    {
                        // For printing, the source is read in place and the last insert argument
                        // becomes false; otherwise it stays true and a copy is made.
                        if (i_isForPrint)
                        {
                            filePath = i_importFile.FilePath;
                            isCreateTemp = false;
                        }
                        else
                        {
                            //一時保管ファイルは必ずテンポラリフォルダに出力するようにしておく
                            string templatePath = CDtFileUtility.CreateFileTemporaryFolder(i_fileTemporaryFolder, "Document");
                            // The copy always goes to Document.pdf under the Document subfolder of
                            // the temporary folder, whatever the source file is called.
                            filePath = templatePath + @"\Document.pdf";

                            // IwSaveFlags.FullsaveFlagsを使用せずにファイルコピーをする
                            if (!CDtWin32ApiUtility.CopyFile(i_importFile.FilePath, filePath, false))
                            {
                                // 失敗時の対応
                                int lastError = Marshal.GetLastWin32Error();
                                // Disk-full becomes CDtDiskNoSpaceException, reported by the catch
                                // below as InsufficientDiskCapacity. Any other copy failure is
                                // reported as ERROR_FAILURE.
                                if (CDtWin32ApiUtility.IsDiskFullError(lastError))
                                {
                                    // ディスク容量不足
                                    CDtDiskNoSpaceException exception = new CDtDiskNoSpaceException("HDの容量不足です", null, "BIP", 1);
                                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                                    throw exception;
                                }
                                else
                                {
                                    IOException exception = new IOException("ファイルのコピーに失敗しました");
                                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                                    throw exception;
                                }

                            }
                        }

                        // Chapterが1つも無い時のチャプター名はファイル名から取得する
                        if (i_importFile.ChapterName == null)
                        {
                            // A null chapter name is filled from the source file name, and this is
                            // written back into i_importFile. Example: report.pdf gives the name
                            // report. A non-null name, including an empty one, is kept.
                            i_importFile.ChapterName = Path.GetFileNameWithoutExtension(i_importFile.FilePath);
                        }
                    }
                }

                // ファイル取り込み

                // 挿入処理
                CDtInsertDocumentArgs insertArgs = new CDtInsertDocumentArgs(
                   filePath,
                   i_importFile.ChapterName,
                   convertData.IsCorrectPdf,
                   convertData.IsSignature,
                   docInsertMode,
                   m_insertChapterIndex,
                   i_isPageImport,
                   true,
                   isCreateTemp);

                // insertDocument records failures as codes rather than exceptions, so most errors
                // arrive here as a result and skip the catches below.
                CDtImportResult result = insertDocument(insertArgs, convertData.IsChangeToStamp);
                docImportFileResult.Result = result.Result;
                docImportFileResult.Exception = result.Exception;
                foreach (int excludedPage in result.ExcludedPages)
                {
                    docImportFileResult.ExcludedPages.Add(excludedPage);
                }

                // オリジナルファイルを取り込む
                if (docImportFileResult.Result == DtImportResult.Success)
                {
                    if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.Yes
                        || i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.AllYes)
                    {
                        // The original PDF is copied to the Original folder and attached only
                        // after a clean insert with Yes or AllYes.
                        CDtImportResult fileRslt = importOriginalFile(i_importFile.FilePath, false, i_fileTemporaryFolder);
                        if (fileRslt.Result != DtImportResult.Success)
                        {
                            docImportFileResult.Result = DtImportResult.OriginalFileOverflow;
                            docImportFileResult.Exception = fileRslt.Exception;
                        }
                    }
                }

                // As in importBinder, the signature warning only replaces Success and is applied
                // after the original-file step.
                if (docImportFileResult.Result == DtImportResult.Success)
                {
                    // 署名ファイルをチェック
                    if (convertData.IsSignature)
                    {
                        docImportFileResult.Result = DtImportResult.WarningFileSignature;
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CDtDiskNoSpaceException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                docImportFileResult.Result = DtImportResult.InsufficientDiskCapacity;
                docImportFileResult.Exception = ex;
            }
            catch (CDtImportException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A CDtImportException carries its own code, which is cast straight to
                // DtImportResult; the catches for out-of-memory and disk-full above take priority.
                docImportFileResult.Result = (DtImportResult)(ex._ReturnCode);
                docImportFileResult.Exception = ex;
            }
            catch (Exception ex)
            {
                // Anything else, including the IOException from a failed copy, becomes
                // ERROR_FAILURE with the exception attached.
                CDtDefines.LOGGER.LogErrorException(ex);
                docImportFileResult.Result = DtImportResult.ERROR_FAILURE;
                docImportFileResult.Exception = ex;
            }
            finally
            {
                if (pdfFileAccessorDest != null)
                {
                    pdfFileAccessorDest.DeleteDALVINIADocument();
                    pdfFileAccessorDest.Dispose();
                }
                if (pdfFileAccessorSrc != null)
                {
                    pdfFileAccessorSrc.DeleteDALVINIADocument();
                    pdfFileAccessorSrc.Dispose();
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", docImportFileResult);
            }

            return docImportFileResult;
        }

        /// <summary>
        /// IWEファイルを取り込む
        /// </summary>
        /// <param name="i_importFile">取り込みファイル情報</param>
        /// <param name="i_fileTemporaryFolder">取り込み用の一時フォルダ</param>
        /// <param name="i_isPageImport">ページ取り込みの場合にtrue</param>
        /// <returns>インポートしたファイルの結果情報</returns>
        private DT_IMPORT_FILE importIwe(DT_IMPORT_FILE i_importFile, string i_fileTemporaryFolder, bool i_isPageImport)
        {
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            DT_IMPORT_FILE docImportFileResult = i_importFile;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                        i_importFile, i_fileTemporaryFolder, i_isPageImport);

                try
                {
                    // ConvertData must be a CDtIweFileData.
                    CDtIweFileData convertData = i_importFile.ConvertData as CDtIweFileData;

                    bool isCreateTemp = false;
                    if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.Yes
                        || i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.AllYes)
                    {
                        //Originalファイルを取り込む場合はそちらにサポートファイル名がリネームされつつ取りこまれているので、
                        //ここで取りこまれるファイルはリネームする必要はない
                        isCreateTemp = true;
                    }

                    // The eighth insert argument is the opposite of isCreateTemp: true only when
                    // no original file will be attached.
                    bool isCreateTempbl = !isCreateTemp;

                    CDtInsertDocumentArgs insertArgs = new CDtInsertDocumentArgs(
                       convertData.DocumentFilePath,
                       i_importFile.ChapterName,
                       false,
                       false,
                       (CPDFL.IwInsertPagesMode)convertData.InsertPagesMode,
                       m_insertChapterIndex,
                       i_isPageImport,
                       isCreateTempbl,
                       true);
                    // Like App and Image, IWE inserts with the stamp flag fixed at true.
                    CDtImportResult result = insertDocument(insertArgs, true);
                    docImportFileResult.Result = result.Result;
                    docImportFileResult.Exception = result.Exception;
                    foreach (int excludedPage in result.ExcludedPages)
                    {
                        docImportFileResult.ExcludedPages.Add(excludedPage);
                    }

                    if (docImportFileResult.Result == DtImportResult.Success)
                    {
                        // オリジナルファイルを取り込む
                        if (isCreateTemp)
                        {
                            // The converted IWE document itself is attached as a temporary file,
                            // with no copy, not i_importFile.FilePath as in the other kinds.
                            CDtImportResult fileRslt = importOriginalFile(convertData.DocumentFilePath, true, null);
                            if (fileRslt.Result != DtImportResult.Success)
                            {
                                docImportFileResult.Result = DtImportResult.OriginalFileOverflow;
                                docImportFileResult.Exception = fileRslt.Exception;
                            }
                        }
                    }

                    if (docImportFileResult.Result == DtImportResult.Success)
                    {
                        // The rounded-annotation warning only replaces Success, so an
                        // OriginalFileOverflow result hides it.
                        if (convertData.IsAnnDataRounded)
                        {
                            // 軽微な警告アノテーションのバイナリデータが丸められている場合
                            docImportFileResult.Result = DtImportResult.WordCommentIsRounded;
                        }

                    }
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory passes through without a log entry at this level; the outer
                    // catch logs it.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other exception becomes ERROR_FAILURE on the returned data.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    docImportFileResult.Result = DtImportResult.ERROR_FAILURE;
                    docImportFileResult.Exception = ex;
                }
            }
            catch (Exception ex)
            {
                // Reached by the out-of-memory rethrow; it logs and rethrows.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", docImportFileResult);
            }

            return docImportFileResult;
        }

        /// <summary>
        /// 文書をBinderファイルに挿入する。
        /// </summary>
        /// <param name="i_insertDocumentArgs">文書の挿入パラメータ</param>
        /// <param name="i_changeToStamp">署名PDFを仮押印にするかどうか</param>
        /// <returns>文書の挿入結果</returns>
        private CDtImportResult insertDocument(CDtInsertDocumentArgs i_insertDocumentArgs, bool i_changeToStamp)
        {
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            CDtImportResult result = null;
            ReadOnlyCollection<int> excludedPages = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}",
                                                        i_insertDocumentArgs, i_changeToStamp);

                // Every result built here has Result set on each path below, including the
                // catches.
                result = new CDtImportResult();

                // InsertDocument reports the pages it left out. A non-empty list gives
                // OverFullPage with those pages copied; a null or empty list gives Success.
                excludedPages = m_binderFile.InsertDocument(i_insertDocumentArgs, i_changeToStamp);
                if (excludedPages != null && 0 < excludedPages.Count)
                {
                    result.Result = DtImportResult.OverFullPage;
                    foreach (int excludedPage in excludedPages)
                    {
                        result.ExcludedPages.Add(excludedPage);
                    }
                }
                else
                {
                    result.Result = DtImportResult.Success;
                }
            }
            catch (OutOfMemoryException ex)
            {
                // メモリ不足は表示には現れないのでログ出力したあとに上位にそのまま投げる
                CDtDefines.LOGGER.LogErrorException(ex);
                // Out-of-memory is the only exception this method lets through; the other types
                // below become codes.
                throw;
            }
            catch (FileFormatException ex)
            {
                // FileFormatException, SecurityException and CDtUnsupportedSecurityPdfException
                // are mapped to codes without an error log entry; only the general catch logs.
                result.Result = DtImportResult.ERROR_INVALID_SOURCE_FILE_ID;
                result.Exception = ex;
            }
            catch (SecurityException ex)
            {
                result.Result = DtImportResult.WarningSecurity;
                result.Exception = ex;
            }
            catch (CDtUnsupportedSecurityPdfException ex)
            {
                result.Result = DtImportResult.WarningUnSupportSecurityPdf;
                result.Exception = ex;
            }
            catch (CDtOverMaxPageSizeException ex)
            {
                // The size exception carries its own excluded pages, and they are copied into the
                // same shape as the returned-list path above.
                result.Result = DtImportResult.OverFullPage;
                result.Exception = ex;
                foreach (int excludedPage in ex.ExcludedPages)
                {
                    result.ExcludedPages.Add(excludedPage);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Every other exception becomes ERROR_FAILURE with the exception attached.
                result.Result = DtImportResult.ERROR_FAILURE;
                result.Exception = ex;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 指定のファイルを原本ファイルリストに取り込みを行う。
        /// </summary>
        /// <param name="i_filePath">取り込み対象のファイルパス</param>
        /// <param name="i_isTemporaryFile">一時ファイルを使用する場合はtrue、そうでない場合はfalse</param>
        /// <param name="i_fileTemporaryFolder">取り込み用の一時フォルダ</param>
        /// <returns>原本ファイルの取り込み結果</returns>
        private CDtImportResult importOriginalFile(string i_filePath, bool i_isTemporaryFile, string i_fileTemporaryFolder)
        {
            string methodName = CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            CDtImportResult importOriginalResult = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_filePath, i_fileTemporaryFolder, i_isTemporaryFile);

                // Result is set only on success or in a catch, so the returned object always has a
                // code written by this call.
                importOriginalResult = new CDtImportResult();

                // When i_isTemporaryFile is true the file is attached where it lies, and
                // i_fileTemporaryFolder is not used.
                string attachFilePath = i_filePath;

                // オリジナルファイルの取り込み先を一時フォルダにする。
                if (!i_isTemporaryFile)
                {
                    // The copy keeps the source file name inside the Original subfolder. Example:
                    // a source named x.pdf is attached from the Original folder as x.pdf.
                    string creFilePath = CDtFileUtility.CreateFileTemporaryFolder(i_fileTemporaryFolder, "Original");
                    // 一時フォルダにコピーする
                    attachFilePath = creFilePath + @"\" + Path.GetFileName(i_filePath);

                    if (!CDtWin32ApiUtility.CopyFile(i_filePath, attachFilePath, false))
                    {
                        // 失敗時の対応
                        int lastError = Marshal.GetLastWin32Error();
                        // Disk-full raises CDtDiskNoSpaceException, which the general catch here
                        // reports as ERROR_FAILURE. Callers turn any failure into
                        // OriginalFileOverflow or OriginalFileBindError.
                        if (CDtWin32ApiUtility.IsDiskFullError(lastError))
                        {
                            // ディスク容量不足
                            CDtDiskNoSpaceException exception = new CDtDiskNoSpaceException("HDの容量不足です", null, "BIP", 1);
                            CDtDefines.LOGGER.LogError("{0}", exception.Message);
                            throw exception;
                        }
                        else
                        {
                            IOException exception = new IOException("ファイルのコピーに失敗しました");
                            CDtDefines.LOGGER.LogError("{0}", exception.Message);
                            throw exception;
                        }

                    }
                }
                // The binder receives the path of the copy, or of the temporary file, never the
                // original path when a copy was made.
                m_binderFile.ImportOriginalFile(attachFilePath);

                importOriginalResult.Result = DtImportResult.Success;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (ArgumentNullException ex)
            {
                // ArgumentNullException has to be caught before ArgumentException, its base class;
                // both map to ArgumentError, as do PathTooLongException and
                // DirectoryNotFoundException.
                CDtDefines.LOGGER.LogErrorException(ex);
                importOriginalResult.Result = DtImportResult.ArgumentError;
                importOriginalResult.Exception = ex;
            }
            catch (ArgumentException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                importOriginalResult.Result = DtImportResult.ArgumentError;
                importOriginalResult.Exception = ex;
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                importOriginalResult.Result = DtImportResult.ArgumentError;
                importOriginalResult.Exception = ex;
            }
            catch (DirectoryNotFoundException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                importOriginalResult.Result = DtImportResult.ArgumentError;
                importOriginalResult.Exception = ex;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access denial is reported as ConvertFileError, the same code used for unreadable
                // converted files.
                CDtDefines.LOGGER.LogErrorException(ex);
                importOriginalResult.Result = DtImportResult.ConvertFileError;
                importOriginalResult.Exception = ex;
            }
            catch (Exception ex)
            {
                // Anything else, including the copy-failure IOException and the disk-full
                // exception, becomes ERROR_FAILURE.
                CDtDefines.LOGGER.LogErrorException(ex);
                importOriginalResult.Result = DtImportResult.ERROR_FAILURE;
                importOriginalResult.Exception = ex;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", importOriginalResult);
            }

            return importOriginalResult;
        }

        /// <summary>
        /// フォルダパスとファイル名を連結し、結果がフォルダ内に収まることを確認する。
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>連結したファイルパス</returns>
        private static string combineFolderPath(string i_folderPath, string i_fileName)
        {
            // The name is joined with a backslash. The check below compares fully resolved paths,
            // so segments like .. are resolved before the comparison.
            string filePath = i_folderPath + @"\" + i_fileName;
            // The folder is normalized to end in exactly one separator, so a sibling such as
            // Original2 does not pass as a prefix of Original.
            string folderFullPath = Path.GetFullPath(i_folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                                    + Path.DirectorySeparatorChar;
            string fileFullPath = Path.GetFullPath(filePath);
            // Example: folder C:\t\Original with name ..\x.txt resolves to C:\t\x.txt, which lacks
            // the prefix C:\t\Original\ and is rejected; sub\y.txt stays inside and is accepted.
            // Case is ignored.
            if (!fileFullPath.StartsWith(folderFullPath, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("ファイル名が不正です", "i_fileName");
            }
            // The joined path is returned as built, not the resolved full path used for the check.
            return filePath;
        }
        #endregion
    }
}
