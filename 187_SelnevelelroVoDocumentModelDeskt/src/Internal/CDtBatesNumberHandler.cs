/*
 * Adds Bates numbers to a list of target files and reports a result for each one.
 * CreateBatesNumberDocuments drives the flow in three steps. First, each target that is not the
 * opened document is turned into a temporary PDF through CDtBinderLibraryHandler.MakePdf, in a
 * folder created on first use. Second, the single entry marked as the opened document is numbered
 * in place through the PDF model. Third, the temporary PDFs are copied to destination paths built
 * from the export settings. Numbering runs on across files because a base number is carried from
 * each successful file to the next. The temporary folder path is a field shared by
 * getTemporaryFilePath and deleteTemporaryFolder, and the folder is deleted at the end of every
 * creation run. Changed page indexes are reported through the change event handler, which
 * RemoveBatesNumber also uses.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal
{
    /// <summary>
    /// BatesNumber関連処理の制御（PDFファイル作成、BatesNumber付加）を行うクラス.
    /// </summary>
    internal class CDtBatesNumberHandler
    {
        /// <summary>ログ：クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberHandler";

        #region class private, static members

        /// <summary>一時ファイルを生成する際に作成するディレクトリ名に付加するPrefix文字列。英数字のみが指定出来る</summary>
        private const string TEMPFOLDER_PREFIX = "Bates";
        /// <summary>エクスポートファイルの拡張子</summary>
        private const string EXPORT_FILE_EXTENSION = ".pdf";

        /// <summary>
        /// BatesNumber付加PDF作成データクラス.
        /// </summary>
        private class CDtPdfCreatetionData
        {
            #region class public properties

            /// <summary>
            /// BatesNumber付加PDF作成対象ファイルを取得または設定する.
            /// </summary>
            public CDtBatesNumberTargetFile TargetFile
            {
                get;
                set;
            }

            /// <summary>
            /// BatesNumber付加PDF作成結果を取得または設定する.
            /// </summary>
            public DtBatesNumberFileExportResult Result
            {
                get;
                set;
            }

            /// <summary>
            /// BatesNumber付加PDFファイル作成ファイルパスを取得または設定する.
            /// </summary>
            public string OutputFilePath
            {
                get;
                set;
            }

            /// <summary>
            /// ファイル別番号設定のBatesNumber付加開始番号を取得または設定する.
            /// </summary>
            public Int64 BaseStartNumber
            {
                get;
                set;
            }

            /// <summary>
            /// BatesNumber付加開始番号を取得または設定する.
            /// </summary>
            public Int64 StartBatesNumber
            {
                get;
                set;
            }

            /// <summary>
            /// BatesNumber付加終了番号を取得または設定する.
            /// </summary>
            public Int64 EndBatesNumber
            {
                get;
                set;
            }

            /// <summary>
            /// エラー補足情報例外オブジェクトを取得または設定する
            /// </summary>
            public Exception Exception
            {
                get;
                set;
            }

            #endregion

            #region class public constructor

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtPdfCreatetionData()
            {
                TargetFile = null;
                Result = default(DtBatesNumberFileExportResult);
                OutputFilePath = string.Empty;
                BaseStartNumber = 0;
                // An entry starts with no output path, a zero base and -1 for both Bates numbers.
                // Later code reads -1 as "no numbers were added": getExportFilePath checks for a
                // negative start, and makeBatesNumberCreationResult checks for -1 on both numbers.
                StartBatesNumber = -1;
                EndBatesNumber = -1;
                Exception = null;
            }

            #endregion


            #region class public method

            /// <summary>
            /// オープン文書PDFファイルでのBatesNumber付加対象かどうかを判定する.
            /// </summary>
            /// <returns>判定結果</returns>
            public bool IsOpenedDocumentFile()
            {
                bool retVal = false;
                // Only an entry whose source path equals this fixed marker text is treated as the
                // document already loaded in the PDF model. A null target or an empty path gives
                // false.
                if (null != TargetFile && !String.IsNullOrEmpty(TargetFile.SourceFilePath))
                {
                    retVal = TargetFile.SourceFilePath.Equals("<<OPENED_DOCUMENT>>");
                }
                return retVal;
            }

            #endregion
        }

        #endregion

        #region private members

        /// <summary>PDFファイル制御情報ハンドラ</summary>
        private CDtPDFModel m_pdfModel = null;

        /// <summary>ページ編集処理を行ったことを通知する通知メソッドのイベントハンドラ</summary>
        private EventHandler<CDtChangeEventArgs> m_changeEventHandler = null;

        /// <summary>PDF作成処理や書き出し処理に使用する一時フォルダのパス</summary>
        private string m_temporaryFolder = null;
        #endregion

        #region private methods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtBatesNumberHandler()
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_pdfModel">PDFファイル制御情報のハンドラ</param>
        /// <param name="i_changeEventHandler">ページ編集処理を行ったことを通知する通知メソッドのイベントハンドラ</param>
        public CDtBatesNumberHandler(CDtPDFModel i_pdfModel, EventHandler<CDtChangeEventArgs> i_changeEventHandler)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_pdfModel);

                // Only the PDF model is required. The change handler may be null, and then
                // notifyUpdatePages sends nothing.
                if(null == i_pdfModel)
                {
                    throw new ArgumentNullException("i_pdfModel");
                }
                
                m_pdfModel = i_pdfModel;
                m_changeEventHandler = i_changeEventHandler;
                // An empty temporary folder path means the folder has not been created yet.
                // getTemporaryFilePath creates it on first use, and deleteTemporaryFolder clears
                // the path again.
                m_temporaryFolder = string.Empty;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// BatesNumber付加PDFファイル作成を行う.
        /// </summary>
        /// <param name="i_creationSettings">BatesNumber付加PDFファイル作成設定情報</param>
        /// <returns>BatesNumber付加PDFファイル作成結果情報</returns>
        public CDtBatesNumberCreationResult CreateBatesNumberDocuments(CDtBatesNumberCreationSettings i_creationSettings)
        {
            CDtBatesNumberCreationResult retVal = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_creationSettings);

                //戻り値として使用するBatesNumber付加PDFファイル作成結果
                DtBatesNumberCreationResult createResult = DtBatesNumberCreationResult.SUCCESS;
                // Stays null unless the opened document gets numbered. A non-empty list later
                // triggers the change notification and adds the SUCCESS_WITH_EDIT_CACHE flag.
                IList<int> updatePagesIndexList = null;

                //引数：BatesNumber付加PDFファイル作成設定情報のチェック
                if (null == i_creationSettings)
                {
                    throw new ArgumentNullException("i_creationSettings");
                }
                // TargetFileList, FileExportSettings and HeaderFooterSettings are read later
                // without null checks. A missing one therefore fails here with ArgumentException,
                // before any temporary file is made.
                if (null == i_creationSettings.TargetFileList)
                {
                    throw new ArgumentException("i_creationSettings.TargetFileListの値がnullです", "i_creationSettings");
                }
                if (null == i_creationSettings.FileExportSettings)
                {
                    throw new ArgumentException("i_creationSettings.FileExportSettingsの値がnullです", "i_creationSettings");
                }
                if (null == i_creationSettings.HeaderFooterSettings)
                {
                    throw new ArgumentException("i_creationSettings.HeaderFooterSettingsの値がnullです", "i_creationSettings");
                }

                //対象ファイル毎にBatesNumber付加PDF作成データを作成
                IList<CDtPdfCreatetionData> createDataList = new List<CDtPdfCreatetionData>();
                // One creation-data entry is made per target, in list order. The order matters
                // because Bates numbers run on from one entry to the next.
                foreach (CDtBatesNumberTargetFile targetFile in i_creationSettings.TargetFileList)
                {
                    CDtPdfCreatetionData creationData = new CDtPdfCreatetionData();
                    creationData.TargetFile = targetFile;
                    createDataList.Add(creationData);
                }
                // -1 means that no target refers to the opened document.
                int openedDocumentIndex = -1;

                #region BatesNumber付加PDFファイルの作成

                // Cancellation is turned into the CANCELED flag instead of being thrown on. It can
                // come from the token or from MakePdf reporting Cancel. Other exceptions, such as
                // a second opened-document entry, reach the outer catch and are rethrown after
                // logging.
                try
                {
                    //各ファイルに対してBatesNumber付加PDFファイルを作成する
                    openedDocumentIndex = createTemporaryBatesNumberPdfFiles(
                                                                i_creationSettings,
                                                                ref createDataList);

                    //中断要求をチェック
                    i_creationSettings.CancelToken.ThrowIfCancellationRequested();
                }
                catch (OperationCanceledException)
                {
                    createResult |= DtBatesNumberCreationResult.CANCELED;
                }

                #endregion


                #region オープン済み文書、BatesNumber付加PDFファイルへのBatesNumber付加処理

                // The value 1 is only a fallback for the canceled path, where the result builder
                // does not use it. Otherwise it is replaced by the first Bates option's digit
                // count, or by 0 when the header and footer hold no Bates option.
                int digitNumber = 1;
                // After a cancellation nothing is numbered or copied. Any temporary files already
                // made are removed with the folder in the finally block.
                if (!createResult.HasFlag(DtBatesNumberCreationResult.CANCELED))
                {
                    //ファイル名用の桁数を取得
                    digitNumber = getDigitNumberForFileName(i_creationSettings.HeaderFooterSettings);
                    
                    //内部的にオープンしている文書でのBatesNumber付加を行う
                    if (-1 != openedDocumentIndex)
                    {
                        // The opened document is numbered only after every temporary file has been
                        // attempted. It uses the base number that was prepared for its position in
                        // the list.
                        CDtPdfCreatetionData creationData = createDataList[openedDocumentIndex];
                        updatePagesIndexList = createBatesNumberToOpenedDocument(
                                                        i_creationSettings,
                                                        digitNumber,
                                                        ref creationData);
                    }

                    //BatesNumber付加PDFファイルの書き出し
                    exportBatesNumberPdfFiles(
                                    i_creationSettings.FileExportSettings,
                                    digitNumber,
                                    ref createDataList);
                }

                //オープン済み文書でのBatesNumber付加処理が行われた場合、ページ編集処理が行われたとみなして通知を行う
                if (null != updatePagesIndexList && 0 < updatePagesIndexList.Count)
                {
                    // Notification happens only when pages actually changed. An opened document
                    // that failed, or was blocked by an existing destination file, therefore
                    // raises no event.
                    notifyUpdatePages(updatePagesIndexList);
                    createResult |= DtBatesNumberCreationResult.SUCCESS_WITH_EDIT_CACHE;
                }

                #endregion

                //BatesNumber付加PDFファイル作成結果を作成して返す
                retVal = makeBatesNumberCreationResult(createResult, createDataList, digitNumber);
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown unchanged. The finally block still deletes
                // the temporary folder.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                //テンポラリフォルダの削除
                deleteTemporaryFolder();

                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// BatesNumberを削除する.
        /// </summary>
        /// <returns>BatesNumber削除結果</returns>
        public DtRemoveBatesNumberResult RemoveBatesNumber()
        {
            // This default result stays when the PDF model reports no changed pages. Any changed
            // page switches it to Succeeded.
            DtRemoveBatesNumberResult retVal = DtRemoveBatesNumberResult.NotExistsBatesNumber;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());

                //BatesNumber削除
                IList<int> updatePagesIndexList = m_pdfModel.GetPdfBatesNumberIF().RemoveBatesNumber();

                //ページ編集処理が行われた場合、編集処理が行われたと見なして、通知を行う
                if (updatePagesIndexList.Count > 0)
                {
                    // Removing the numbers edits the opened document, so the same page-update
                    // notification as for numbering is sent.
                    notifyUpdatePages(updatePagesIndexList);
                    retVal = DtRemoveBatesNumberResult.Succeeded;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}", retVal);
            }

            return retVal;
        }

        #endregion

        #region BatesNumberPdfファイル作成処理

        /// <summary>
        /// BatesNumber付加PDF作成対象のファイルからBatesNumber付加PDFファイルを作成する.
        /// </summary>
        /// <param name="i_creationSettings">BatesNumber付加PDFファイル作成設定情報</param>
        /// <param name="io_creationDataList">BatesNumber付加PDF作成データ構造体配列</param>
        /// <returns>オープン済み文書ファイルのインデックス（ない場合は-1）</returns>
        private int createTemporaryBatesNumberPdfFiles(
                                        CDtBatesNumberCreationSettings i_creationSettings,
                                        ref IList<CDtPdfCreatetionData> io_creationDataList)
        {
            // Index of the opened-document entry. Only one such entry is allowed; a second one
            // throws InvalidOperationException.
            int retVal = -1;
            // Running offset added to each file's own numbering, so numbers continue across files
            // instead of starting over in each one.
            Int64 baseStartNumber = 0;
            for (int i = 0; i < io_creationDataList.Count; ++i)
            {
                //中断要求をチェック
                i_creationSettings.CancelToken.ThrowIfCancellationRequested();

                CDtPdfCreatetionData creationData = io_creationDataList[i];
                // The opened document is not converted here. Only its expected start and end
                // numbers are computed, so that later files can continue after it.
                if (creationData.IsOpenedDocumentFile())
                {
                    //オープン済み文書ファイル
                    if (-1 != retVal)
                    {
                        //複数オープン済み文書ファイルは不整合が発生する可能性が高い
                        throw new InvalidOperationException("BatesNumber作成対象にオープン文書が複数回指定された.");
                    }
                    prepareCreationDataForOpenedDocument(i_creationSettings.HeaderFooterSettings, baseStartNumber, ref creationData);
                    retVal = i;
                }
                else
                {
                    //オープン済み文書ファイル以外の対象ファイル
                    createTemporaryBatesNumberPdf(
                                    i_creationSettings,
                                    baseStartNumber,
                                    ref creationData);
                }
                
                //BatesNumber付加番号を最初から付加した場合はファイル別に通し番号が重複するので、ファイル毎に再設定
                if (DtBatesNumberFileExportResult.Success == creationData.Result
                    && 0 < creationData.EndBatesNumber)
                {
                    // Example: a first file numbered 1 to 10 adds 10, so the next entry gets base
                    // 10. If that entry is the opened document with an option start of 1 and 5
                    // pages, it is prepared as 11 to 15. A failed file, or one left at -1 because
                    // it has no Bates option, does not move the base.
                    baseStartNumber += (creationData.EndBatesNumber - creationData.StartBatesNumber) + 1;
                }
            }

            return retVal;
        }

        /// <summary>
        /// 共通化処理：ファイルからBatesNumber付加PDFファイル（テンポラリ）を作成する.
        /// </summary>
        /// <param name="i_creationSettings">BatesNumber付加PDF作成設定情報</param>
        /// <param name="i_baseStartNumber">BatesNumberを付加する際の番号の起点となる番号</param>
        /// <param name="io_creationData">BatesNumber付加PDF作成データ</param>
        /// <remarks>テンポラリファイルを生成するものであって、最終成果物を生成するものではない</remarks>
        private void createTemporaryBatesNumberPdf(
                                        CDtBatesNumberCreationSettings i_creationSettings,
                                        Int64 i_baseStartNumber,
                                        ref CDtPdfCreatetionData io_creationData)
        {
            // Each call gets a new file name that does not yet exist in the shared temporary
            // folder. The first call also creates the folder.
            string temporaryFilePath = getTemporaryFilePath();

            //PDF作成設定情報
            string[] sourcePaths = new string[] { io_creationData.TargetFile.SourceFilePath };
            // The request's timeout handler and cancel token are passed through, so MakePdf can
            // time out or be interrupted.
            CDtMakePdfSettings makePdfSettings = new CDtMakePdfSettings(
                                                    temporaryFilePath,
                                                    sourcePaths,
                                                    i_creationSettings.TimeoutEventHandler,
                                                    i_creationSettings.CancelToken);
            makePdfSettings.PdfCreationSettings = null;
            makePdfSettings.AnnotaionAuthorName = i_creationSettings.AnnotaionAuthorName;

            //判型削減
            makePdfSettings.ReduceLargePaperSize = i_creationSettings.ReduceLargePaperSize;


            //BatesNumber付加PDF作成設定情報
            CDtMakeBatesNumberPdfSettings makeBatesNumberPdfSettings = new CDtMakeBatesNumberPdfSettings();
            makeBatesNumberPdfSettings.HeaderFooterSettings = i_creationSettings.HeaderFooterSettings;
            // The running base is given to the library, so this file's numbers continue after the
            // previous files.
            makeBatesNumberPdfSettings.BaseStartNumber = i_baseStartNumber;
            makeBatesNumberPdfSettings.DocumentName = io_creationData.TargetFile.SourceFileNameWithoutExtension;


            //BatesNumber付加PDFファイル作成処理
            bool errorOnMakeFile = false;
            CDtMakeBatesNumberPdfResult makePdfResult = null;
            // An exception from MakePdf only fails this file: the entry gets Fail and keeps the
            // exception, and the caller's loop goes on with the next target.
            try
            {
                makePdfResult = CDtBinderLibraryHandler.MakePdf(makePdfSettings, makeBatesNumberPdfSettings);
            }
            catch (Exception ex)
            {
                //BatesNumber付加PDFファイル作成処理で例外発生
                CDtDefines.LOGGER.LogWarning("CDtBinderLibraryHandler.MakePdf()で例外発生 : " + ex.ToString());
                errorOnMakeFile = true;
                io_creationData.Result = DtBatesNumberFileExportResult.Fail;
                io_creationData.Exception = ex;
            }

            // A Cancel result from the library stops the whole run. The OperationCanceledException
            // thrown here is caught in CreateBatesNumberDocuments, which marks the run as
            // canceled.
            if (!errorOnMakeFile)
            {
                //PDF作成処理が終了した時点で中断要求の状態をチェックして処理を切り替える
                if (makePdfResult.MakeResult == DtMakeFileResult.Cancel)
                {
                    //離脱状態が中断ならば、中断終了
                    throw new OperationCanceledException("Canceled in CDtBinderLibraryHandler.MakePdf()");
                }
                
                //取得した結果をこのクラスが利用できる形式に変換
                convertMakePdfResult(makePdfResult, ref io_creationData);

                // The output path and numbers are recorded only on success. A failed entry keeps
                // the -1 numbers and an empty path.
                if (DtBatesNumberFileExportResult.Success == io_creationData.Result)
                {
                    //成功した場合のみ作成済みファイルパスを格納する
                    io_creationData.OutputFilePath = temporaryFilePath;

                    //BatesNumberページについての今回付加情報
                    io_creationData.BaseStartNumber = i_baseStartNumber;
                    io_creationData.StartBatesNumber = makePdfResult.StartBatesNumber;
                    io_creationData.EndBatesNumber = makePdfResult.EndBatesNumber;
                }
            }
        }
        
        /// <summary>
        /// 共通化処理：エラー情報の転送を行う.
        /// </summary>
        /// <param name="i_makePdfResult">BatesNumber付加PDF作成結果</param>
        /// <param name="io_creationData">BatesNumber付加PDF作成データ</param>
        private static void convertMakePdfResult(
                                        CDtMakeBatesNumberPdfResult i_makePdfResult,
                                        ref CDtPdfCreatetionData io_creationData)
        {
            DtBatesNumberFileExportResult result = default(DtBatesNumberFileExportResult);
            Exception error = null;

            // Success and Cancel map directly. Every other outcome, including ERROR_INPUTFILE, is
            // taken from the first failing input file only.
            switch (i_makePdfResult.MakeResult)
            {
            case DtMakeFileResult.Success:
                result = DtBatesNumberFileExportResult.Success;
                break;

            case DtMakeFileResult.Cancel:
                result = DtBatesNumberFileExportResult.Cancel;
                break;

            case DtMakeFileResult.ERROR_INPUTFILE:
            default:
                // PDF作成対象ファイルのエラー情報から結果を生成:１つ目の問題のみを通知
                if (0< i_makePdfResult.ErrorInputFiles.Count)
                {
                    switch (i_makePdfResult.ErrorInputFiles[0].Result)
                    {
                    //ファイルが存在しない、ファイルパスが不正
                    case DtImportResult.ERROR_FILE_NOT_FOUND:
                    case DtImportResult.ERROR_NOT_FOUND_SOURCE_FILE:
                        result = DtBatesNumberFileExportResult.FileNotFound;
                        break;
                    //フォーマット不正
                    case DtImportResult.ERROR_INVALID_FORMAT:
                        result = DtBatesNumberFileExportResult.ERROR_INVALID_FORMAT;
                        break;
                    //データが壊れている、破損、データ不整合
                    case DtImportResult.ERROR_DATABROKEN:
                        result = DtBatesNumberFileExportResult.ERROR_DATABROKEN;
                        break;
                    //ライブラリが破損している
                    case DtImportResult.ERROR_INTERNAL_CONFLICT:
                        result = DtBatesNumberFileExportResult.ERROR_INTERNAL_CONFLICT;
                        break;
                    //想定外の問題
                    case DtImportResult.ERROR_FAILURE:
                        result = DtBatesNumberFileExportResult.ERROR_IMPORT_ERROR;
                        break;
                    //パスワード付き
                    case DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING:
                        result = DtBatesNumberFileExportResult.PasswordProtected;
                        break;
                    //パーミッションでの制限
                    case DtImportResult.ERROR_INSUFFICIENT_ANNOTATIONRIGHTS:
                        result = DtBatesNumberFileExportResult.ERROR_INSUFFICIENT_ANNOTATIONRIGHTS;
                        break;
                    //ページ数が上限を超えている
                    case DtImportResult.ERROR_INSUFFICIENT_BINDPAGE_LIMIT:
                        result = DtBatesNumberFileExportResult.ERROR_INSUFFICIENT_BINDPAGE_LIMIT;
                        break;
                    //非対応ファイル形式
                    case DtImportResult.ERROR_INVALID_SOURCE_FILE_ID:
                        result = DtBatesNumberFileExportResult.NotSupported;
                        break;
                    //メモリ不足
                    case DtImportResult.ERROR_INSUFFICIENT_MEMORY:
                        result = DtBatesNumberFileExportResult.ERROR_INSUFFICIENT_MEMORY;
                        break;
                    //中断
                    case DtImportResult.CANCELED:
                        result = DtBatesNumberFileExportResult.Cancel;
                        break;
                    // An import result not listed above becomes a plain Fail.
                    default:
                        //不明な問題
                        result = DtBatesNumberFileExportResult.Fail;
                        break;
                    }
                    // The first input file's exception is kept as this entry's error. When there
                    // are no input-file errors, the result is Fail with no exception.
                    error = i_makePdfResult.ErrorInputFiles[0].Exception;
                }
                else
                {
                    result = DtBatesNumberFileExportResult.Fail;
                }
                break;
            }

            // Both fields are always overwritten, so a successful conversion leaves the entry with
            // no exception.
            io_creationData.Result = result;
            io_creationData.Exception = error;
        }

        #endregion

        #region BatesNumber付加処理

        /// <summary>
        /// オープン済み文書ファイルでのBatesNumber付加情報の準備を行う.
        /// （算出と格納のみ行う）
        /// </summary>
        /// <param name="i_headerFooterSettings">ヘッダフッタ情報</param>
        /// <param name="i_baseStartNumber">BatesNumberを付加する際の番号の起点となる番号</param>
        /// <param name="io_creationData">BatesNumber付加PDF作成データ</param>
        /// <remarks>付加可能文字列で最初に現れるBatesNumber付加命令文字列の開始番号のみしか考慮しない</remarks>
        private void prepareCreationDataForOpenedDocument(
                                        CDtBatesNumberHeaderFooterSettings i_headerFooterSettings,
                                        Int64 i_baseStartNumber,
                                        ref CDtPdfCreatetionData io_creationData)
        {
            //失敗時の値を格納
            io_creationData.StartBatesNumber = -1;
            // Reset first, so that an opened document with no pages or no Bates option reports no
            // numbers.
            io_creationData.EndBatesNumber = -1;

            //ページ数を取得する
            int pageCount = m_pdfModel.GetPdfBasicIF().GetPageCount();
            // A page count of zero or less marks the opened document as Fail. It is then skipped
            // by numbering and counted as an error in the result.
            if (0 < pageCount)
            {
                //BatesNumber付加命令文字列を1つ取得（BatesNumber付加と同じ処理）
                CDtBatesNumberOption firstBatesNumberOption = CDtBatesNumberHandler.getTopBatesNumberOption(i_headerFooterSettings);
                // Without a Bates option the entry still counts as Success but keeps -1 numbers.
                // No offset is then added for the files after it, and its export name falls back
                // to the original file name.
                if (null != firstBatesNumberOption)
                {
                    //BatesNumberを付加する時と同じ算出を行うことで番号を算出する

                    //ファイルに対する終了番号を更新
                    io_creationData.BaseStartNumber = i_baseStartNumber;
                    io_creationData.StartBatesNumber = i_baseStartNumber + firstBatesNumberOption.StartNumber;
                    // Only the first option's start number is used. Example: base 10, option start
                    // 1 and 5 pages give a start of 11 and an end of 10 + 1 + 5 - 1 = 15.
                    io_creationData.EndBatesNumber = i_baseStartNumber + firstBatesNumberOption.StartNumber + pageCount - 1;
                }

                //値を格納
                io_creationData.Result = DtBatesNumberFileExportResult.Success;
            }
            else
            {
                //ページ数が取得できない
                io_creationData.Result = DtBatesNumberFileExportResult.Fail;
            }
        }

        /// <summary>
        /// 共通化処理：オープン済み文書にBatesNumberを付加する.
        /// </summary>
        /// <param name="i_creationSettings">BatesNumber付加PDFファイル作成設定情報</param>
        /// <param name="i_digitNumber">BatesNumber付加情報の桁数</param>
        /// <param name="io_creationData">BatesNumber付加PDF作成データ</param>
        /// <returns>BatesNumber付加したページインデックスのリスト</returns>
        private IList<int> createBatesNumberToOpenedDocument(CDtBatesNumberCreationSettings i_creationSettings, int i_digitNumber, ref CDtPdfCreatetionData io_creationData)
        {
            IList<int> updatePagesIndexList = null;
            // Skipped when preparation failed. The null return then means no notification is sent.
            if (DtBatesNumberFileExportResult.Success == io_creationData.Result)
            {
                CDtBatesNumberFileExportSettings fileExportSettings = i_creationSettings.FileExportSettings;

                //格納先ファイルパス（ファイル名や拡張子の付け方）は、ファイルでのBatesNumber付加と同じように取得する
                string destinationFilePath = getExportFilePath(fileExportSettings, i_digitNumber, io_creationData);
                //ファイル上書き可能かどうかの情報
                bool forceReplace = fileExportSettings.IsReplaceExistingFile;

                //存在するファイルを上書きできない場合は、エラーにする
                if (File.Exists(destinationFilePath) && !forceReplace)
                {
                    // An existing file that may not be replaced marks the entry
                    // ERROR_DUPLICATE_FILE before the document is touched. The opened document
                    // then stays unnumbered.
                    io_creationData.Result = DtBatesNumberFileExportResult.ERROR_DUPLICATE_FILE;
                }
                else
                {
                    CDtBatesNumberHeaderFooterSettings headerFooterSettings = i_creationSettings.HeaderFooterSettings;
                    // The base set during preparation keeps this numbering in line with the range
                    // that later files were offset by.
                    Int64 baseStartNumber = io_creationData.BaseStartNumber;
                    string documentName = io_creationData.TargetFile.SourceFileNameWithoutExtension;
                    try
                    {
                        //保持している文書ファイルに対してBatesNumber付加
                        CDtPDFCreateBatesNumberResult createBatesResult = m_pdfModel.GetPdfBatesNumberIF().CreateBatesNumber(headerFooterSettings, baseStartNumber, documentName);

                        // The start and end numbers from the actual numbering replace the values
                        // estimated during preparation. Only the destination path is recorded
                        // here; this method copies no file.
                        io_creationData.Result = DtBatesNumberFileExportResult.Success;
                        io_creationData.OutputFilePath = destinationFilePath;
                        io_creationData.StartBatesNumber = createBatesResult.StartBatesNumber;
                        io_creationData.EndBatesNumber = createBatesResult.EndBatesNumber;
                        updatePagesIndexList = createBatesResult.UpdatePageList;
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.LOGGER.LogWarning("オープン文書のBatesNumber作成に失敗 : " + ex.ToString());

                        // A numbering failure is reported as ExportFailed and keeps the exception.
                        // The page list stays null, so no notification follows.
                        io_creationData.Result = DtBatesNumberFileExportResult.ExportFailed;
                        io_creationData.Exception = ex;
                    }
                }
            }
            return updatePagesIndexList;
        }


        /// <summary>
        /// 共通化処理：ヘッダフッタ設定から最初に現れるBatesNumber付加オプションを取得する.
        /// </summary>
        /// <param name="i_headerFooterSettings">ヘッダフッタ情報</param>
        /// <returns>BatesNumber付加オプション（見つからない場合はnull）</returns>
        private static CDtBatesNumberOption getTopBatesNumberOption(CDtBatesNumberHeaderFooterSettings i_headerFooterSettings)
        {
            // Texts are searched in this order: header left, center, right, then footer left,
            // center, right. Empty texts and a missing header or footer are skipped.
            CDtBatesNumberOption firstBatesNumberOption = null;

            //全てのヘッダフッタ文字列を取得
            IList<string> headerFooterTextList = new List<string>();
            if (null != i_headerFooterSettings.HeaderData)
            {
                //ヘッダ設定
                CDtBatesNumberHeaderFooterData headerData = i_headerFooterSettings.HeaderData;
                if (!string.IsNullOrEmpty(headerData.LeftPositionText))
                {
                    headerFooterTextList.Add(headerData.LeftPositionText);
                }
                if (!string.IsNullOrEmpty(headerData.CenterPositionText))
                {
                    headerFooterTextList.Add(headerData.CenterPositionText);
                }
                if (!string.IsNullOrEmpty(headerData.RightPositionText))
                {
                    headerFooterTextList.Add(headerData.RightPositionText);
                }
            }
            if (null != i_headerFooterSettings.FooterData)
            {
                //フッタ設定
                CDtBatesNumberHeaderFooterData footerData = i_headerFooterSettings.FooterData;
                if (!string.IsNullOrEmpty(footerData.LeftPositionText))
                {
                    headerFooterTextList.Add(footerData.LeftPositionText);
                }
                if (!string.IsNullOrEmpty(footerData.CenterPositionText))
                {
                    headerFooterTextList.Add(footerData.CenterPositionText);
                }
                if (!string.IsNullOrEmpty(footerData.RightPositionText))
                {
                    headerFooterTextList.Add(footerData.RightPositionText);
                }
            }

            //ヘッダフッタ文字列からBatesNumber付加命令文字列を全て取得
            foreach (string headerFooterText in headerFooterTextList)
            {
                // Each text may hold several Bates macros. The first one that parses into an
                // option is used, and both loops stop there.
                IList<string> batesNumberMacroTextList = CDtBatesNumberMacroUtility.GetBatesNumberMacroTextList(headerFooterText);

                //ヘッダフッタ文字列に含まれるBatesNumber付加命令文字列を走査
                foreach (string batesNumberMacroText in batesNumberMacroTextList)
                {
                    firstBatesNumberOption = CDtBatesNumberMacroUtility.GetBatesNumberOptionFromMacroText(batesNumberMacroText);

                    if (null != firstBatesNumberOption)
                    {
                        //取得成功なので走査終了
                        break;
                    }
                }

                if (null != firstBatesNumberOption)
                {
                    //取得成功なので走査終了
                    break;
                }
            }
            // Null when no text contains a macro that parses into an option.
            return firstBatesNumberOption;
        }

        /// <summary>
        /// 共通化処理：エクスポートファイル名に付加する番号の桁数を取得する.
        /// </summary>
        /// <param name="i_headerFooterSettings">ヘッダフッタ情報</param>
        /// <returns>エクスポートファイル名付加用数値による桁数（BatesNumber付加命令がない場合は0）</returns>
        private static int getDigitNumberForFileName(CDtBatesNumberHeaderFooterSettings i_headerFooterSettings)
        {
            // Returns 0 when there is no Bates option. With a D0 format the numbers then print
            // with no zero padding, for example 11 stays 11.
            int digitNumber = 0;
            CDtBatesNumberOption firstBatesNumberOption = getTopBatesNumberOption(i_headerFooterSettings);

            //ファイル名用にBatesNumber付加番号の桁数を取得する
            if (null != firstBatesNumberOption)
            {
                digitNumber = firstBatesNumberOption.DigitNumber;
            }
            return digitNumber;
        }

        #endregion

        #region BatesNumber付加後PDFファイルの書き出し処理

        /// <summary>
        /// 共通化処理：ファイル毎にエクスポートファイルの名前を求めて拡張子を修正し、格納先のフォルダにPDFファイルを書き出す.
        /// </summary>
        /// <param name="i_fileExportSettings">ファイルの書き出し設定情報</param>
        /// <param name="i_digitNumber">BatesNumber付加情報の桁数</param>
        /// <param name="io_creationDataList">BatesNumber付加PDF作成データ</param>
        private static void exportBatesNumberPdfFiles(CDtBatesNumberFileExportSettings i_fileExportSettings, int i_digitNumber, ref IList<CDtPdfCreatetionData> io_creationDataList)
        {
            // Runs after the opened document has been handled. The opened-document entry is left
            // to createBatesNumberToOpenedDocument, and entries that already failed are skipped
            // unchanged.
            for (int i = 0; i < io_creationDataList.Count; ++i)
            {
                CDtPdfCreatetionData creationData = io_creationDataList[i];

                //オープン済み文書ファイル以外への書き出し処理
                if (!creationData.IsOpenedDocumentFile())
                {
                    if (DtBatesNumberFileExportResult.Success == creationData.Result)
                    {
                        string destinationFilePath = getExportFilePath(i_fileExportSettings, i_digitNumber, creationData);
                        //存在するファイルを上書きできるかどうかの情報
                        bool forceReplace = i_fileExportSettings.IsReplaceExistingFile;

                        //存在するファイルを上書きできない場合は、エラーにする
                        if (File.Exists(destinationFilePath) && !forceReplace)
                        {
                            // The existence check comes before copying, so an existing file is
                            // reported as a duplicate instead of causing an exception. File.Copy
                            // still receives the overwrite flag.
                            creationData.Result = DtBatesNumberFileExportResult.ERROR_DUPLICATE_FILE;
                        }
                        else
                        {
                            //ファイル作成済み
                            try
                            {
                                //テンポラリファイルから出力ファイルの格納先にコピーする
                                File.Copy(creationData.OutputFilePath, destinationFilePath, forceReplace);
                                // On success OutputFilePath changes from the temporary file to the
                                // final destination, which is the path the result reports.
                                creationData.OutputFilePath = destinationFilePath;
                            }
                            catch (Exception ex)
                            {
                                // The type is compared exactly, so only PathTooLongException
                                // itself maps to ExportPathTooLong. Every other exception becomes
                                // ExportFailed.
                                CDtDefines.LOGGER.LogWarning("BatesNumber付加PDFエクスポートに失敗 : " + ex.ToString());

                                //ファイル書き込み時のエラー
                                if (typeof(PathTooLongException) == ex.GetType())
                                {
                                    //ファイルパスが長いエラー：PathTooLongException
                                    creationData.Result = DtBatesNumberFileExportResult.ExportPathTooLong;
                                }
                                else
                                {
                                    //その他エラー
                                    creationData.Result = DtBatesNumberFileExportResult.ExportFailed;
                                }
                                creationData.Exception = ex;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 共通化処理：書き出しを行うエクスポートファイルの名前と格納先のフォルダのパスを求める.
        /// </summary>
        /// <param name="i_fileExportSettings">ファイルの書き出し設定情報</param>
        /// <param name="i_digitNumber">BatesNumber付加情報の桁数</param>
        /// <param name="i_creationData">BatesNumber付加PDF作成データ</param>
        /// <returns>エクスポートファイルのパス</returns>
        private static string getExportFilePath(CDtBatesNumberFileExportSettings i_fileExportSettings, int i_digitNumber, CDtPdfCreatetionData i_creationData)
        {
            // The name is built without an extension. The .pdf extension is then appended and the
            // name is combined with the target's own destination folder, so each target can be
            // written to a different folder.
            string destinationFilePath = string.Empty;

            //作成PDFファイルの情報
            CDtBatesNumberTargetFile sourceFile = i_creationData.TargetFile;

            //BatesNumber付加情報作成に失敗した時は、最初の設定にかかわらず常にオリジナルファイル名ベースに切り替える
            CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat targetFileNameFormat = i_fileExportSettings.FileNameFormat;
            // A start-end name needs numbers. When the start is negative, meaning no Bates numbers
            // were added, the original file name is used instead.
            if (CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat.UseStartNumberAndEndNumber == targetFileNameFormat
                && i_creationData.StartBatesNumber < 0)
            {
                targetFileNameFormat = CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat.KeepOriginalFileName;
            }

            //格納先ファイル名を作成
            switch (targetFileNameFormat)
            {
            // The configured prefix and suffix are placed around the source name without its
            // extension.
            case CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat.AddPrefixAndSuffix:
                //オリジナルファイル名+先頭文字列+末尾文字列
                destinationFilePath = i_fileExportSettings.FileNamePrefix + sourceFile.SourceFileNameWithoutExtension + i_fileExportSettings.FileNameSuffix;
                break;

            case CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat.UseStartNumberAndEndNumber:
                //BatesNumber付加における格納先のファイル名は「開始番号-終了番号」という書式
                //桁数は設定に従い、番号（桁数が設定値より少ない場合は先頭を「0」で埋める）
                string numberFormat = string.Empty;
                // Example: a digit count of 4 builds the format {0:D4}-{1:D4}, so a start of 11
                // and an end of 15 give the name 0011-0015.
                numberFormat += "{0:D" + i_digitNumber.ToString(CultureInfo.InvariantCulture) + "}";
                numberFormat += "-";
                numberFormat += "{1:D" + i_digitNumber.ToString(CultureInfo.InvariantCulture) + "}";
                destinationFilePath = string.Format(
                                                CultureInfo.CurrentCulture,
                                                numberFormat,
                                                i_creationData.StartBatesNumber,
                                                i_creationData.EndBatesNumber);
                break;

            case CDtBatesNumberFileExportSettings.DtBatesNumberFileNameFormat.KeepOriginalFileName:
            // Any other format value falls back to the source file name.
            default:
                //オリジナルファイル名
                destinationFilePath = sourceFile.SourceFileNameWithoutExtension;
                break;
            }

            //拡張子を作成
            destinationFilePath += CDtBatesNumberHandler.EXPORT_FILE_EXTENSION;

            //格納先フォルダにファイルパスを結合
            return Path.Combine(i_creationData.TargetFile.DestinationFolderPath, destinationFilePath);
        }

        #endregion

        #region テンポラリ制御処理

        /// <summary>
        /// テンポラリファイルのパスを取得する.
        /// </summary>
        /// <returns>テンポラリファイルのパス</returns>
        private string getTemporaryFilePath()
        {
            //フォルダ作成済みならばパスを生成するだけ
            string temporaryFilePath = string.Empty;
            // The folder sits under a DDM subfolder of the application's local DocumentModel temp
            // path. It is created once per run and reused for every temporary file until
            // deleteTemporaryFolder clears the field.
            if (string.IsNullOrEmpty(m_temporaryFolder))
            {
                //ターゲットフォルダのルートパスを作成
                string temporaryFolderRoot = string.Empty;
                temporaryFolderRoot = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetLocalTempPath("DocumentModel");
                temporaryFolderRoot = Path.Combine(temporaryFolderRoot, "DDM");

                m_temporaryFolder = CDtTemporaryFolderCreater.Create(temporaryFolderRoot, TEMPFOLDER_PREFIX);
            }

            //パスの生成
            for (int i = 0; i < int.MaxValue; ++i)
            {
                // A new GUID name is tried until no file with that name exists. The result is
                // empty only if every attempt collided.
                temporaryFilePath = Path.Combine(m_temporaryFolder, Guid.NewGuid().ToString() + EXPORT_FILE_EXTENSION);
                if (!File.Exists(temporaryFilePath))
                {
                    break;
                }
                temporaryFilePath = string.Empty;
            }

            return temporaryFilePath;
        }

        /// <summary>
        /// テンポラリフォルダを削除する.
        /// </summary>
        private void deleteTemporaryFolder()
        {
            // Clearing the field lets a later run on the same handler create a new folder. When no
            // folder exists, nothing happens.
            if (!string.IsNullOrEmpty(m_temporaryFolder))
            {
                CDtTemporaryFolderCreater.DeleteFolder(m_temporaryFolder);
                m_temporaryFolder = string.Empty;
            }
        }

        #endregion

        #region BatesNumber付加PDF作成結果作成処理

        /// <summary>
        /// BatesNumber付加PDFファイル作成結果を作成する.
        /// </summary>
        /// <param name="i_creationResult">BatesNumber付加PDFファイル作成全体結果</param>
        /// <param name="i_creationDataList">BatesNumber付加PDF作成データ</param>
        /// <param name="i_digitNumber">BatesNumber付加情報の桁数</param>
        /// <returns>エクスポートPDFファイル作成結果</returns>
        /// <remarks>中断の場合は中断時点で再開できない状態になる（テンポラリファイルは削除される）</remarks>
        private static CDtBatesNumberCreationResult makeBatesNumberCreationResult(
                                                        DtBatesNumberCreationResult i_creationResult,
                                                        IList<CDtPdfCreatetionData> i_creationDataList,
                                                        int i_digitNumber)
        {
            CDtBatesNumberCreationResult retVal = new CDtBatesNumberCreationResult();

            //取得結果情報
            if (i_creationResult.HasFlag(DtBatesNumberCreationResult.CANCELED))
            {
                //中断状態
                retVal.Result = DtBatesNumberCreationResult.CANCELED;
                //出力ファイルなどすべて未格納として出力ファイル格納情報を設定する
                foreach (CDtPdfCreatetionData creationData in i_creationDataList)
                {
                    // On cancel every entry is reported as Cancel, with an empty path and empty
                    // numbers. This includes files already converted, because export was skipped
                    // and their temporary copies are deleted.
                    CDtBatesNumberFileExportResult exportResult = new CDtBatesNumberFileExportResult();
                    exportResult.Result = DtBatesNumberFileExportResult.Cancel;
                    exportResult.SourceFilePath = creationData.TargetFile.SourceFilePath;
                    exportResult.ExportFilePath = string.Empty;
                    exportResult.StartBatesNumber = string.Empty;
                    exportResult.EndBatesNumber = string.Empty;
                    exportResult.Exception = null;
                    retVal.AddFileExportResult(exportResult);
                }
            }
            else
            {
                //成功、エラーあり、文字列桁溢れ、それ以外
                retVal.Result = i_creationResult;

                //処理対象ファイル毎に付加結果を設定
                foreach (CDtPdfCreatetionData creationData in i_creationDataList)
                {
                    // The overall result keeps the flags set during the run, such as
                    // SUCCESS_WITH_EDIT_CACHE. It gains ERROR if any entry did not succeed.
                    if (DtBatesNumberFileExportResult.Success != creationData.Result)
                    {
                        //処理対象ファイル単位で1件でもエラーならば全体の結果もエラーにセットする
                        retVal.Result |= DtBatesNumberCreationResult.ERROR;
                    }

                    CDtBatesNumberFileExportResult exportResult = new CDtBatesNumberFileExportResult();
                    string exportFilePath = string.Empty;
                    string startBatesNumberText = string.Empty;
                    string endBatesNumberText = string.Empty;
                    // A path and numbers are reported only for successful entries. A failed entry
                    // gets empty strings alongside its result and exception.
                    if (DtBatesNumberFileExportResult.Success == creationData.Result)
                    {
                        //ファイル格納先情報
                        exportFilePath = creationData.OutputFilePath;

                        //BatesNumberが付加されたかの判定のみ
                        if (-1 != creationData.StartBatesNumber && -1 != creationData.EndBatesNumber)
                        {
                            //BatesNumber付加番号
                            string numberFormat = "{0:D" + i_digitNumber.ToString(CultureInfo.InvariantCulture) + "}";
                            // Numbers are printed with the same digit count as the file names.
                            // Example: a digit count of 4 and a start of 7 give 0007. An entry
                            // still at -1, because it had no Bates option, gets empty number text.
                            startBatesNumberText = string.Format(
                                                        CultureInfo.CurrentCulture,
                                                        numberFormat,
                                                        creationData.StartBatesNumber);
                            endBatesNumberText = string.Format(
                                                        CultureInfo.CurrentCulture,
                                                        numberFormat,
                                                        creationData.EndBatesNumber);
                        }
                    }

                    //ファイル書き出し情報
                    exportResult.Result = creationData.Result;
                    exportResult.SourceFilePath = creationData.TargetFile.SourceFilePath;
                    exportResult.ExportFilePath = exportFilePath;
                    exportResult.StartBatesNumber = startBatesNumberText;
                    exportResult.EndBatesNumber = endBatesNumberText;
                    exportResult.Exception = creationData.Exception;
                    retVal.AddFileExportResult(exportResult);
                }
            }

            return retVal;
        }

        #endregion

        #region ページ編集処理の通知

        /// <summary>
        /// ページ編集を行ったことを通知する.
        /// </summary>
        /// <param name="i_updatePagesIndexList">ページインデックス</param>
        private void notifyUpdatePages(IList<int> i_updatePagesIndexList)
        {
            // Without a handler nothing is sent, although the page edits have already been made.
            if (null != m_changeEventHandler)
            {
                CDtChangeEventArgs changeArgs = new CDtChangeEventArgs();

                //ファイル変更通知
                changeArgs.IsBatesNumberEdit = true;

                //BatesNumber付加のためにページを更新
                changeArgs.PageSettingsList = new List<CDtPageChangeSettings>();
                foreach (int updatePageIndex in i_updatePagesIndexList)
                {
                    CDtPageChangeSettings changeSettings = new CDtPageChangeSettings();
                    // Each changed page is reported as an in-place update, so the old and new
                    // index are the same page.
                    changeSettings.Kind = CDtPageChangeSettings.DtKind.Update;
                    changeSettings.OldPageIndex = updatePageIndex;
                    changeSettings.NewPageIndex = updatePageIndex;
                    changeArgs.PageSettingsList.Add(changeSettings);
                }

                // The handler is called synchronously, with this object as the sender.
                m_changeEventHandler(this, changeArgs);
            }
        }

        #endregion
    }
}
