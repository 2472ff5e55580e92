/*
 * Builds a new binder file from a list of import entries and reports each entry that could not be
 * taken in. MakeBinder checks the arguments, stores the timeout handler in the base class and
 * hands the work to createBinderFile. createBinderFile creates an empty binder document, sorts the
 * entries by type, then converts and imports each supported file, with timeouts routed through the
 * base class's importTimeoutHandler. The file is saved only when at least one entry got in.
 * Temporary folders, the converter and the document are released in finally blocks, and
 * MakeBinder's finally resets the base-class state through initializeData.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using CDtLogManager = Selnevel.iW.Common.Library.Log.CIwLogManager;
using CDtLogger = Selnevel.iW.Common.Library.Log.CIwLogger;

namespace Selnevel.elroVo.Binder.Convert {
    /// <summary>
    /// バインダーファイルの新規作成クラス
    /// </summary>
    public class CDtBinderFileMaker : CDtFileMaker {
        
        #region クラス定数
        
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBinderFileMaker";
        
        #endregion
        
        #region コンストラクタ
        
        /// <summary>
        /// Private, so code outside the class cannot create an instance without default print
        /// settings.
        /// </summary>
        private CDtBinderFileMaker() : base() {}
        
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        /// <param name="i_defaultPrintSettings">ページ設定</param>
        public CDtBinderFileMaker(CDtPrintSettings i_defaultPrintSettings) : base(i_defaultPrintSettings) {}
        
        #endregion
        
        #region メソッド
        
        /// <summary>
        /// バインダーファイルを作成します
        /// </summary>
        /// <param name="i_binderPath">バインダーファイルの保存先パス</param>
        /// <param name="i_fileList">取込対象のファイルパスおよび取込設定を保持する配列</param>
        /// <param name="i_reduceLargePaperSize">縮小対象とする用紙サイズ</param>
        /// <param name="i_printSettings">利用するページ設定</param>
        /// <param name="i_timeoutEventHandler">取込処理中にタイムアウトが発生した際に呼ばれるイベントハンドラ</param>
        /// <param name="i_authorName">スタンプ消し変換時に使用する名前</param>
        /// <param name="o_errorFileList">取込に失敗したファイルパスを返却するコレクション</param>
        /// <returns>バインダーファイルの作成が成功した場合はtrue、それ以外はfalse</returns>
        public bool MakeBinder(string i_binderPath, DT_IMPORT_FILE[] i_fileList, System.Drawing.Size i_reduceLargePaperSize, CDtPrintSettings i_printSettings, EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler, string i_authorName, System.Collections.ObjectModel.Collection<CDtImportFile> o_errorFileList) {
            // Stays false unless createBinderFile returns true; it is logged in the finally block
            // even when an exception leaves the method.
            bool isFunctionSucceeded = false;
            try {
                // Logs every argument on entry. The matching LogFunctionEnd runs in the finally
                // block, so it also runs on failure.
                CDtDefines.LOGGER.LogFunctionStart("CDtBinderFileMaker.MakeBinder", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_binderPath, i_fileList, i_reduceLargePaperSize, i_printSettings, i_timeoutEventHandler, i_authorName, o_errorFileList);
                
                #region 引数チェック
                // A null or empty save path is rejected before any work. i_printSettings,
                // i_timeoutEventHandler and i_authorName are not checked here.
                if (string.IsNullOrEmpty(i_binderPath)) {
                    CDtDefines.LOGGER.LogError("{0}が不正です", i_binderPath);
                    throw new ArgumentException("i_binderPathが不正です", "i_binderPath");
                }
                
                // An empty array passes this check; createBinderFile then finds nothing to import
                // and returns false.
                if (i_fileList == null) {
                    CDtDefines.LOGGER.LogError("{0}がnullです", i_fileList);
                    throw new ArgumentException("i_fileListがnullです", "i_fileList");
                }
                
                // The error list is required because createBinderFile clears it and fills it. The
                // caller owns it and reads it after the call.
                if (o_errorFileList == null) {
                    CDtDefines.LOGGER.LogError("{0}の値が不正です", o_errorFileList);
                    throw new ArgumentException("o_errorFileListの値がnullです", "o_errorFileList");
                }
                #endregion
                
                // タイムアウトイベントハンドラの設定
                ImportTimeoutEventHandler = i_timeoutEventHandler;
                
                // ImportTimeoutEventHandler must be set before this call, because the conversions
                // inside forward timeouts to it through importTimeoutHandler.
                isFunctionSucceeded = this.createBinderFile(i_binderPath, i_fileList, i_reduceLargePaperSize, i_printSettings, i_authorName, o_errorFileList);
            } catch (CIwException ex) {
                // Library exceptions are logged once here. An exception thrown from this catch is
                // not caught by the general catch below, so it is not logged twice.
                CDtDefines.LOGGER.LogErrorException(ex);
                
                // Only errors from module "BTK" are translated: return code 2 becomes
                // UnauthorizedAccessException and return code 6 becomes OutOfMemoryException, each
                // keeping the original as its inner exception.
                if (ex._ModuleId == "BTK") {
                    if (ex._ReturnCode == 2) {
                        throw new UnauthorizedAccessException("アクセス権エラーが発生しました", ex);
                    } else if (ex._ReturnCode == 6) {
                        throw new System.OutOfMemoryException("BinderTKでメモリ不足が発生しました", ex);
                    }
                    // Any other "BTK" return code is rethrown unchanged, and `throw;` keeps the
                    // original stack trace.
                    throw;
                }
                // Library exceptions from other modules are also rethrown as they are.
                throw;
            } catch (Exception ex) {
                // Any non-library exception, including the ArgumentExceptions from the checks
                // above, is logged and rethrown.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally 
            {
                // Runs on success and on failure, and clears all four base-class properties. This
                // includes the DefaultPrintSettings given to the constructor, so a later call on
                // the same instance sees them as null.
                this.initializeData();
                CDtDefines.LOGGER.LogFunctionEnd("CDtBinderFileMaker.MakeBinder", "Return = {0} : Result1 = {1}", isFunctionSucceeded, o_errorFileList);
            }
            // Reaching here with false means no exception occurred, but no binder was saved.
            return isFunctionSucceeded;
        }
        
        /// <summary>
        /// ファイルリストからバインダーファイルを作成します
        /// </summary>
        /// <param name="i_binderPath">バインダーファイルの保存先パス</param>
        /// <param name="i_fileList">取込対象のファイルパスおよび取込設定を保持する配列</param>
        /// <param name="i_reduceLargePaperSize">縮小対象とする用紙サイズ</param>
        /// <param name="i_usePrintSettings">利用するページ設定</param>
        /// <param name="i_authorName">スタンプ消し変換時に使用する名前</param>
        /// <param name="o_errorFileList">取込に失敗したファイルパスを返却するコレクション</param>
        /// <returns>バインダーファイルの作成が成功した場合はtrue、それ以外はfalse</returns>
        private bool createBinderFile(string i_binderPath, DT_IMPORT_FILE[] i_fileList, System.Drawing.Size i_reduceLargePaperSize, CDtPrintSettings i_usePrintSettings, string i_authorName, System.Collections.ObjectModel.Collection<CDtImportFile> o_errorFileList) {
            // Becomes true only after the document has been saved to i_binderPath.
            bool isFunctionSucceeded = false;
            // Declared outside both try blocks so the outer finally can close and dispose it, even
            // if creation failed partway.
            CDtBinderFile binderFile = null;
            try {
                // Temporary work goes under the local temp path's "BinderLib" folder, in a
                // subfolder named by MODULE_ID ("BCN"). This is the same place importFiles uses.
                string tempFolderPath = CIwAppEnvironment.GetLocalTempPath("BinderLib");
                string dtTempFolderPath = System.IO.Path.Combine(tempFolderPath, CDtDefines.MODULE_ID);
                // Collects each per-file folder so the inner finally can delete them all, even if
                // a conversion throws.
                System.Collections.Generic.List<string> tempFolders = new System.Collections.Generic.List<string>();
                try {
                    // バインダーファイルのインスタンスを生成して作成する
                    binderFile = new CDtBinderFile(string.Empty, this.DefaultPrintSettings, null);
                    // The document is built with an empty path and the constructor's default
                    // settings. It is initialized, then created with the caller's print settings;
                    // it gets its real path only when Save is called.
                    binderFile.Initialize();
                    binderFile.Create(false, i_usePrintSettings, string.Empty, true);
                    
                    // The sorted collection splits the entries into unsupported files and groups
                    // of supported files of the same type. The groups decide the import order.
                    CDtSortedImportFiles sortedImportFiles = new CDtSortedImportFiles();
                    foreach (DT_IMPORT_FILE fileInfo in i_fileList) {
                        sortedImportFiles.Add(fileInfo);
                    }
                    // Counts rejected entries: unsupported ones and failed conversions or imports.
                    // Entries skipped after a page-size error are not counted.
                    int invalidFileCount = 0; // エラーとなったファイルの数
                    sortedImportFiles.Sort();
                    // Cleared after sorting, so the list holds only this call's results.
                    // Unsupported entries are added first, then failures in processing order.
                    o_errorFileList.Clear();
                    
                    // Each unsupported entry goes straight to the error list and is counted,
                    // without any conversion attempt.
                    for (int fileNameIndex = 0; (fileNameIndex < sortedImportFiles.NotSupportedFiles.Count); fileNameIndex = checked((fileNameIndex + 1))) {
                        o_errorFileList.Add(convertFrom(sortedImportFiles.NotSupportedFiles[fileNameIndex]));
                        invalidFileCount = checked((invalidFileCount + 1));
                    }
                    
                    // One importer serves the whole document, so every converted file is appended
                    // to the same binder.
                    CDtImporter binderImporter = new CDtImporter(binderFile);
                    binderImporter.PrepareImport(0, this.DefaultPrintSettings);
                    // Computed once from the new document's print settings and the reduce size,
                    // then passed to every conversion.
                    System.Nullable<System.Drawing.Size> importImageSize = CDtFileUtility.GetImportImageSize(binderFile.EditDocument.GetDocumentPrintSettings(), i_reduceLargePaperSize);
                    DT_IMPORT_FILE convertedFileInfo = new DT_IMPORT_FILE();
                    // Once set, every later entry is reported as a page-size error without being
                    // converted.
                    bool notPdfLimitSizeSheet = false;
                    
                    foreach (System.Collections.Generic.List<DT_IMPORT_FILE> sameTypeFiles in sortedImportFiles.SupportedFileTypeList) {
                        // ファイル単位で取込処理をする
                        foreach (DT_IMPORT_FILE fileInfo in sameTypeFiles) {
                            // 取込ファイルを一時作業用のディレクトリに一時格納するためのパスを作成する
                            string tempFolder = CDtTemporaryFolderCreater.Create(dtTempFolderPath, string.Empty);
                            // A folder is created and recorded for every supported entry, even one
                            // skipped because of the flag.
                            tempFolders.Add(tempFolder);
                            
                            // SPdfLimitPageSizeが返却されている場合は変換処理をスキップする
                            if (!notPdfLimitSizeSheet) {
                                // ファイルの変換処理を行う
                                convertedFileInfo = CDtConverter.ConvertImportFile(fileInfo, tempFolder, true, this.DefaultPrintSettings, i_authorName, importImageSize, false, importTimeoutHandler);
                                // Only a successful conversion is imported. Any other result goes
                                // straight to the failure branch with the converter's result.
                                if (DtImportResult.Success == convertedFileInfo.Result) {
                                    // ファイルの取込処理を行う
                                    convertedFileInfo = binderImporter.Import(convertedFileInfo, tempFolder, false, false);
                                }
                                // 取込失敗の場合、エラーファイルリストに格納
                                if (!(DtImportResult.Success == convertedFileInfo.Result)) {
                                    // A page-size error stops conversion for the rest of the
                                    // entries. The entry itself is still counted and reported.
                                    if ((DtImportResult.SPdfLimitPageSizeError == convertedFileInfo.Result)) {
                                        // 以降はSPdfLimitPageSizeError以外が出ないのでスキップのフラグを立てる
                                        notPdfLimitSizeSheet = true;
                                    }
                                    o_errorFileList.Add(CDtFileMaker.convertFrom(convertedFileInfo));
                                    invalidFileCount = checked((invalidFileCount + 1));
                                }
                            } else {
                                // エラーを記録するためにファイル情報にSPdfLimitPageSizeを格納
                                convertedFileInfo = fileInfo;
                                // Skipped entries are reported with SPdfLimitPageSizeError but do
                                // not raise invalidFileCount. The set flag already blocks the save
                                // below.
                                convertedFileInfo.Result = DtImportResult.SPdfLimitPageSizeError;
                                o_errorFileList.Add(CDtFileMaker.convertFrom(convertedFileInfo));
                            }
                        }
                    }
                    
                    // The file is saved only when there are more input entries than rejected ones
                    // and no page-size error occurred. For example, 4 entries with 1 unsupported
                    // and 1 failed give 4 > 2, so the file is saved; 2 entries with both failed
                    // give 2 > 2 is false, so nothing is written.
                    if (((i_fileList.Length > invalidFileCount) && !notPdfLimitSizeSheet)) {
                        binderFile.Save(i_binderPath, null, false);
                        isFunctionSucceeded = true;
                    } else {
                        // 取込に失敗したファイルしか含まれないバインダーを作成しないようにする
                        isFunctionSucceeded = false;
                    }
                } finally {
                    // Runs before the document is closed and deletes every per-file folder,
                    // whether or not saving happened.
                    foreach (string tempFolder in tempFolders) {
                        CDtTemporaryFolderCreater.DeleteFolder(tempFolder);
                    }
                    
                    // Releases converter resources after each whole run, as importFiles also does.
                    CDtConverter.Dispose();
                }
            } finally {
                // Close runs in a try so that Dispose in the nested finally still runs if Close
                // throws.
                if ((binderFile != null)) {
                    try {
                        // 閉じる
                        binderFile.Close();
                    } finally {
                        binderFile.Dispose();
                        binderFile = null;
                    }
                }
            }
            return isFunctionSucceeded;
        }
        
        #endregion
    }
}
