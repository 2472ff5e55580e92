/*
 * An abstract base for file-building classes. It holds per-operation state: default print
 * settings, a timeout handler, a progress handler and a cancellation token. initializeData resets
 * all of these, and the constructors also call it. It also provides shared helpers. importFiles
 * converts and imports a list of paths into a given binder document and sorts the results into
 * success and error lists. convertBmpImages renders PDF pages to BMP files lazily, and
 * writePdfMetadata sets three PDF info entries. importTimeoutHandler passes converter timeouts on
 * to the stored handler unless cancellation was requested, and convertFrom maps the import struct
 * to the class returned to callers. Subclasses set the handler and token properties before calling
 * the helpers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using CDtLogManager = Selnevel.iW.Common.Library.Log.CIwLogManager;
using CDtLogger = Selnevel.iW.Common.Library.Log.CIwLogger;

namespace Selnevel.elroVo.Binder.Convert {
    /// <summary>
    /// ファイル操作クラスのスーパークラス
    /// </summary>
    public abstract class CDtFileMaker {
        
        #region クラス定数
        
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFileMaker";
        
        #endregion
        
        #region プロパティ
        
        /// <summary>
        /// ページ設定を表す CDtPrintSettings オブジェクト
        /// </summary>
        /// <remarks>利用するページ設定が設定されていない場合は、このページ設定が取込処理時に利用される</remarks>
        protected CDtPrintSettings DefaultPrintSettings
        {
            get;
            set;
        }
        
        /// <summary>
        /// PDFファイル取込処理中にタイムアウトが発生した際の通知をするイベントハンドラー
        /// </summary>
        protected EventHandler<CDtTimeoutEventArgs> ImportTimeoutEventHandler
        {
            get;
            set;
        }
        
        /// <summary>
        /// 描画オブジェクトの削除実行中に進捗通知イベントを制御するハンドラ
        /// </summary>
        protected EventHandler<CDtProgressChangedArgs> ProgressChangedEventHandler
        {
            get;
            set;
        }
        
        /// <summary>
        /// キャンセル用トークン
        /// </summary>
        protected CancellationToken CancelToken
        {
            get;
            set;
        }
        
        #endregion
        
        #region コンストラクタ
        
        /// <summary>
        /// プロテクテッドコンストラクタ
        /// </summary>
        protected CDtFileMaker() {
            // Leaves every property in its reset state: null handlers and settings, and
            // CancellationToken.None.
            this.initializeData();
        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_defaultPrintSettings">ページ設定</param>
        protected CDtFileMaker(CDtPrintSettings i_defaultPrintSettings) {
            // initializeData must run first, because it sets DefaultPrintSettings to null; the
            // assignment after it keeps the given settings.
            this.initializeData();
            this.DefaultPrintSettings = i_defaultPrintSettings;
        }
        
        #endregion
        
        #region メソッド
        
        /// <summary>
        /// 初期化を行います
        /// </summary>
        protected void initializeData() {
            // Clears the settings the constructor stored too, so callers that reset here must set
            // them again before the next import.
            this.DefaultPrintSettings = null;
            this.ImportTimeoutEventHandler = null;
            this.ProgressChangedEventHandler = null;
            // With CancellationToken.None, the ThrowIfCancellationRequested checks never throw and
            // importTimeoutHandler always forwards to the handler.
            CancelToken = CancellationToken.None;
        }
        
        /// <summary>
        /// 文書にファイル群を取り込みます
        /// </summary>
        /// <param name="i_binderFile">取込対象の文書</param>
        /// <param name="i_fileList">ファイルパスのコレクション</param>
        /// <param name="i_changeToStamp">「スタンプで版の表示（スタンプ消し）」への変換を行うかどうかを表すブール値</param>
        /// <param name="i_authorName">スタンプ消し変換時に使用する名前</param>
        /// <param name="i_reduceLargePaperSize">縮小対象とする用紙サイズ</param>
        /// <param name="o_successFileList">取込に成功したファイルパスが返却されるコレクション</param>
        /// <param name="o_errorFileList">取込に失敗したファイルパスが返却されるコレクション</param>
        /// <returns>取込処理が成功した場合はtrue、それ以外はfalse</returns>
        protected bool importFiles(CDtBinderFile i_binderFile, System.Collections.Generic.IList<string> i_fileList, bool i_changeToStamp, string i_authorName, System.Drawing.Size i_reduceLargePaperSize, System.Collections.ObjectModel.Collection<CDtImportFile> o_successFileList, System.Collections.ObjectModel.Collection<CDtImportFile> o_errorFileList) {
            // Becomes true only through the count check after the loop.
            bool isFunctionSucceeded = false;
            CDtImporter binderImporter = null;
            // Stays null if an exception occurs before it is assigned; the finally block checks
            // for this.
            System.Collections.Generic.List<string> tempFolders = null;
            try {
                // Cancellation is checked before any work, before each file, and once more after
                // the loop. A cancel after the last file still throws, even though the files were
                // already imported.
                CancelToken.ThrowIfCancellationRequested();
                
                binderImporter = new CDtImporter(i_binderFile);
                // Prepares the supplied document once; each file below is appended through this
                // importer.
                binderImporter.PrepareImport(0, this.DefaultPrintSettings);
                // ファイル毎に取込処理をする
                int errrorFileCount = 0;
                DT_IMPORT_FILE convertedFileInfo;
                // Starts from the default value because the variable is reused for every file.
                convertedFileInfo = default(DT_IMPORT_FILE);
                bool notPdfLimitSizeSheet = false;
                
                string tempFolderPath = CIwAppEnvironment.GetLocalTempPath("BinderLib");
                // Uses the literal "BCN", which matches CDtDefines.MODULE_ID, so this shares the
                // temp location used by CDtBinderFileMaker.
                string dtTempFolderPath = System.IO.Path.Combine(tempFolderPath, "BCN");
                tempFolders = new System.Collections.Generic.List<string>();
                // Computed once from the target document's print settings and the reduce size,
                // then passed to every conversion.
                System.Nullable<System.Drawing.Size> importImageSize = CDtFileUtility.GetImportImageSize(i_binderFile.EditDocument.GetDocumentPrintSettings(), i_reduceLargePaperSize);
                // The success list is optional and filled only when given. The error list has no
                // null check and must be supplied.
                if ((o_successFileList != null)) {
                    o_successFileList.Clear();
                }
                o_errorFileList.Clear();
                foreach (string filePath in i_fileList) {
                    CancelToken.ThrowIfCancellationRequested();
                    // A folder is made and recorded for every path before any check, so rejected
                    // paths also leave a folder, which the finally block deletes.
                    string tempFolder = CDtTemporaryFolderCreater.Create(dtTempFolderPath, string.Empty);
                    tempFolders.Add(tempFolder);
                    DT_IMPORT_FILE fileInfo = new DT_IMPORT_FILE(filePath);
                    // Every path is marked to be taken in as an original file.
                    fileInfo.IsImportOriginalFile = DtIsImportOriginalFile.Yes;
                    // 取込対象のファイルをサポートするかどうかをチェック
                    DtImportFileType importFileType = CDtFileUtility.CheckFileType(filePath);
                    // Executable files and files with an attached signature are rejected without
                    // conversion, and both count as errors.
                    if ((importFileType == DtImportFileType.ExecutableFile)) {
                        fileInfo.Result = DtImportResult.ERROR_INVALID_SOURCE_FILE_ID;
                        o_errorFileList.Add(CDtFileMaker.convertFrom(fileInfo));
                        errrorFileCount = checked((errrorFileCount + 1));
                    } else if ((importFileType == DtImportFileType.SignAttached)) {
                        fileInfo.Result = DtImportResult.FailNotAllowEditBySignature;
                        o_errorFileList.Add(CDtFileMaker.convertFrom(fileInfo));
                        errrorFileCount = checked((errrorFileCount + 1));
                    } else {
                        // SPdfLimitPageSizeが返却されている場合は変換処理をスキップする
                        if (!notPdfLimitSizeSheet) {
                            // ファイルの変換処理を行う
                            convertedFileInfo = CDtConverter.ConvertImportFile(fileInfo, tempFolder, i_changeToStamp, this.DefaultPrintSettings, i_authorName, importImageSize, false, importTimeoutHandler);
                            // PreprocessingCancel is also passed to the importer, which decides
                            // the final result.
                            if ((DtImportResult.Success == convertedFileInfo.Result) || (DtImportResult.PreprocessingCancel == convertedFileInfo.Result)) {
                                // ファイルの取込処理を行う
                                convertedFileInfo = binderImporter.Import(convertedFileInfo, tempFolder, false, false);
                            }
                            // 取込成功の場合は成功ファイルリストに格納、そうでない場合はエラーファイルリストに格納
                            if ((convertedFileInfo.Result == DtImportResult.Success) || (convertedFileInfo.Result == DtImportResult.ValidationCheckWarning)) {
                                if ((o_successFileList != null)) {
                                    o_successFileList.Add(CDtFileMaker.convertFrom(convertedFileInfo));
                                }
                            } else {
                                o_errorFileList.Add(CDtFileMaker.convertFrom(convertedFileInfo));
                                // SPdfLimitPageSizeの場合、以降の処理をすべてスキップ
                                if ((DtImportResult.SPdfLimitPageSizeError == convertedFileInfo.Result)) {
                                    // From here on, remaining files are not converted. The result
                                    // is false no matter how many files succeeded.
                                    notPdfLimitSizeSheet = true;
                                    // キャンセル系の場合はエラーファイル数をカウントしない
                                } else if (((convertedFileInfo.Result != DtImportResult.PreprocessingCancel) && ((convertedFileInfo.Result != DtImportResult.SPdfInvalidPageNumber) && (convertedFileInfo.Result != DtImportResult.ImportFileDeleteCanceled)))) {
                                    errrorFileCount = checked((errrorFileCount + 1));
                                }
                            }
                        } else {
                            // エラーを記録するためにファイル情報にSPdfLimitPageSizeを格納
                            convertedFileInfo = fileInfo;
                            // Files after a page-size error are reported with that code but are
                            // not counted.
                            convertedFileInfo.Result = DtImportResult.SPdfLimitPageSizeError;
                            o_errorFileList.Add(CDtFileMaker.convertFrom(convertedFileInfo));
                        }
                    }
                }
                
                // 取込に失敗したファイルしか含まれない文書を作成しないようにする
                // SPdfLimitPageSizeの場合も作成処理を中断
                if ((i_fileList.Count > errrorFileCount) && !notPdfLimitSizeSheet) {
                    isFunctionSucceeded = true;
                }
                
                CancelToken.ThrowIfCancellationRequested();
            } finally {
                if ((tempFolders != null)) {
                    foreach (string tempFolder in tempFolders) {
                        CDtTemporaryFolderCreater.DeleteFolder(tempFolder);
                    }
                }
                
                // Releases converter resources after every run, including cancelled ones.
                CDtConverter.Dispose();
            }
            return isFunctionSucceeded;
        }
        
        /// <summary>
        /// PDFファイルからBMPファイルを生成した後にそのファイルのパスを返す列挙子メソッド
        /// </summary>
        /// <param name="i_pdfAccessor">変換対象のPDFファイルを含む CDtPdfAccessor オブジェクト</param>
        /// <param name="i_pageNumberList">変換対象のページ番号リスト</param>
        /// <param name="i_colorMode">色空間</param>
        /// <param name="i_resolution">解像度</param>
        /// <param name="i_isDrawAnnotation">注釈を描画するかどうかを表すブール値</param>
        /// <param name="i_tempFolder">BMPファイルを保存するフォルダ</param>
        /// <returns>作成したファイルのパスの列挙</returns>
        protected static IEnumerable<string> convertBmpImages(IDtPdfAccessor i_pdfAccessor, IList<int> i_pageNumberList, DtImageColorMode i_colorMode, double i_resolution, bool i_isDrawAnnotation, string i_tempFolder) {
            // The body is an iterator, so nothing here runs until the caller starts enumerating.
            // Each page is rendered only when the next path is requested.
            CDtBitmapCreator bitmapCreator = new CDtBitmapCreator();
            bitmapCreator.ColorFormat = CDtBitmapCreator.ConvertToBitmapCreatorColorMode(i_colorMode);
            bitmapCreator.DpiX = i_resolution;
            bitmapCreator.DpiY = i_resolution;
            bitmapCreator.IsAnnotationDrawing = i_isDrawAnnotation;
            
            // With no page list, every page from 0 to the page count minus 1 is rendered. With a
            // list, only its entries are rendered, in list order.
            int pdfPageCount = i_pdfAccessor.GetPageCount();
            if ((i_pageNumberList != null)) {
                pdfPageCount = i_pageNumberList.Count;
            }
            
            for (int loopCount = 0; loopCount < pdfPageCount; loopCount = checked((loopCount + 1))) {
                int pageIndex = loopCount;
                if ((i_pageNumberList != null)) {
                    // The list holds 1-based page numbers; this converts them to a 0-based index.
                    // For example, page 3 gives index 2 and the file convertBmpImages_2.bmp.
                    pageIndex = checked((i_pageNumberList[loopCount] - 1));
                }
                
                // File names depend only on the page index, so a repeated page number writes to
                // the same file again. The files stay in i_tempFolder for the caller to delete.
                string imageFilePath = System.IO.Path.Combine(i_tempFolder, string.Concat("convertBmpImages_", pageIndex, ".bmp"));
                // The file is written before its path is yielded, so each returned path already
                // exists when the caller receives it.
                bitmapCreator.CreateFile(imageFilePath, i_pdfAccessor, pageIndex);
                // BMPファイルのパスを返す
                yield return imageFilePath;
            }
        }
        
        /// <summary>
        /// PDFファイルの内容を更新します
        /// </summary>
        /// <param name="i_pdfAcessor">更新対象のPDFファイルを含むCDtPdfAccessorオブジェクト</param>
        /// <param name="i_title">タイトルメタデータ</param>
        /// <param name="i_author">作成者メタデータ</param>
        /// <param name="i_creator">作成アプリケーションメタデータ</param>
        protected static void writePdfMetadata(Selnevel.elroVo.Binder.Common.IDtPdfAccessor i_pdfAcessor, string i_title, string i_author, string i_creator) {
            // Writes the three values under the info keys "Title", "Author" and "Creator" through
            // the accessor.
            i_pdfAcessor.SetInfo("Title", i_title);
            i_pdfAcessor.SetInfo("Author", i_author);
            i_pdfAcessor.SetInfo("Creator", i_creator);
        }
        
        /// <summary>
        /// ファイルの取込処理を行っているスレッドがタイムアウトになった際に呼ばれる関数
        /// </summary>
        /// <param name="i_args">タイムアウト時に通知する <see cref="CDtTimeoutEventArgs"/> オブジェクト</param>
        protected void importTimeoutHandler(CDtTimeoutEventArgs i_args) {
            // With no stored handler, the event arguments are left unchanged.
            if ((this.ImportTimeoutEventHandler != null)) {
                // Forwards to the stored handler only while no cancellation is requested.
                // Otherwise it marks the arguments so the converter skips post-processing and only
                // releases resources.
                if (!CancelToken.IsCancellationRequested) {
                    this.ImportTimeoutEventHandler(this, i_args);
                } else {
                    // キャンセル押下後はタイムアウトが発生しても後処理を実施させずリソースのみ破棄
                    i_args.TimeoutPostProcessing = DtTimeoutPostProcessing.Cancel;
                }
            }
        }
        
        /// <summary>
        /// 取込対象のファイルのパスおよび取込設定の情報を保持する構造体からクラスにデータを変換する関数
        /// </summary>
        /// <param name="i_source">Binderライブラリ(Convert以外)内で必要な取込対象のファイルのパスおよび取込設定の情報を保持するデータ構造体</param>
        /// <returns>業務層やUI層までデータを受け渡すために必要な取込対象のファイルのパスおよび取込設定の情報を保持するデータクラス</returns>
        protected static CDtImportFile convertFrom(DT_IMPORT_FILE i_source) {
            CDtImportFile retVal = new CDtImportFile();
            // The struct's ChapterName becomes Name; the other fields keep their names.
            retVal.Name = i_source.ChapterName;
            retVal.Exception = i_source.Exception;
            retVal.FilePath = i_source.FilePath;
            retVal.IsImportOriginalFile = i_source.IsImportOriginalFile;
            retVal.IsAttachedFile = i_source.IsAttachedFile;
            retVal.IsRemovedPdfReaderExtension = i_source.IsRemovedPdfReaderExtension;
            retVal.Password = i_source.Password;
            retVal.Result = i_source.Result;
            retVal.ConvertData = i_source.ConvertData;
            // Excluded pages go through SetExcludedPages rather than a property assignment.
            retVal.SetExcludedPages(i_source.ExcludedPages);
            return retVal;
        }
        #endregion
    }
}
