/*
 * Imports a list of local files into a cabinet folder on thread-pool threads and gathers the
 * outcome. Execute runs the first file alone, waits until that file has been uploaded or its
 * worker has finished, then queues all remaining files at once and blocks until each per-file
 * event is signalled. Each worker calls importFile, which checks arguments and turns exceptions
 * into a result, and importSingleFile, which uploads, resolves name collisions, checks items out
 * and in, and records the uploaded item. The first non-successful result is copied into ResultData
 * and raises a shared stop flag that makes workers that have not yet started fail at once;
 * uploaded items are collected under a static lock and sorted at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>クラス名：CDtParallelFileImporterクラス
    /// 概　　要：ファイル同時取込み処理を表します。
    /// </summary>
    public class CDtParallelFileImporter : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CDtParallelFileImporter class.
        /// This constructor isn't supported.
        /// </summary>
        /// <remarks>
        /// このコンストラクタは使用できません。<p></p> 
        /// </remarks>
        public CDtParallelFileImporter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtParallelFileImporter class.
        /// </summary>
        /// <param name="i_worker">非同期処理を実行するワーカー</param>
        /// <param name="i_logicViewModel">ロジック呼び出しオブジェクト</param>
        /// <param name="i_ownerWindowInfo">メインウィンドウ情報</param>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_destFolderViewItemInfo">取込み先フォルダ情報</param>
        /// <param name="i_sourceFilePathList">取込み対象ファイルパスリスト</param>
        /// <param name="i_itemProperties">プロパティリスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求</param>
        /// <param name="i_displayPropertyException">プロパティエラーメッセージ表示有無フラグ</param>
        /// <param name="i_canFileOverwrite">上書き有無フラグ</param>
        [System.CLSCompliant(false)]
        public CDtParallelFileImporter(BackgroundWorker i_worker, CDtLogicViewModel i_logicViewModel, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtCabinet i_cabinet, CDtViewItemInfoAdapter i_destFolderViewItemInfo, IList<string> i_sourceFilePathList, IList<CDtItemProperty> i_itemProperties, CDtThumbnailsRequest i_thumbnailsRequest, bool i_displayPropertyException, bool? i_canFileOverwrite)
        {
            // The worker is read only for CancellationPending, which importSingleFile checks
            // before the first attempt and before every retry of the collision loop.
            this.m_worker = i_worker;

            this.m_logicViewModel = i_logicViewModel;

            this.m_ownerWindowInfo = i_ownerWindowInfo;

            this.m_cabinet = i_cabinet;

            this.m_destFolderViewItemInfo = i_destFolderViewItemInfo;

            this.m_sourceFilePathList = i_sourceFilePathList;

            this.m_itemProperties = i_itemProperties;

            this.m_thumbnailsRequest = i_thumbnailsRequest;

            this.m_displayPropertyException = i_displayPropertyException;

            this.m_canFileOverwrite = i_canFileOverwrite;

            // ResultData is only written by the worker that reports the first non-successful
            // result; if no file fails, it keeps whatever this new instance holds.
            this.ResultData = new CDtResultData();

            // Must stay a List<CDtItem>, because Execute casts it to List<CDtItem> in order to
            // sort it after all workers have finished.
            this.m_uploadedItemList = new List<CDtItem>();

            // Starts true and can only be switched to false, by doCheckIn when the cabinet rejects
            // the properties; after that, later files skip check-in when the cabinet does not
            // require checkout.
            this.m_canCheckin = true;

            // Unsignalled at first; the first file's worker sets it, and Execute waits on it
            // before queuing the other files.
            m_firstFileUploadedEvent = new ManualResetEvent(false);
            m_doneEventList = new List<ManualResetEvent>();
        }

        #endregion

        #region Properties

        /// <summary>プロパティ：ResultDataを取得します。(public)</summary>
        /// <value>
        /// このプロパティはランスルー可能なプロパティです。<p></p> 
        /// プロパティ型：CDtResultData
        /// </value>
        public CDtResultData ResultData { get; private set; }

        /// <summary>プロパティ：DisplayPropertyExceptionを取得します。(public)</summary>
        /// <value>
        /// このプロパティはランスルー可能なプロパティです。<p></p> 
        /// プロパティ型：bool
        /// </value>
        public bool DisplayPropertyException
        {
            // Becomes true once a property warning has been shown through doCheckIn, so callers
            // can tell whether that warning was already displayed.
            get { return m_displayPropertyException; }
        }

        /// <summary>プロパティ：UploadedItemListを取得します。(public)</summary>
        /// <value>
        /// このプロパティはランスルー可能なプロパティです。<p></p> 
        /// プロパティ型：IList&lt;CDtItem&gt;
        /// </value>
        [System.CLSCompliant(false)]
        public IList<CDtItem> UploadedItemList
        {
            // Returns the live list that workers append to; it is complete and sorted only after
            // Execute returns.
            get { return m_uploadedItemList; }
        }
        #endregion

        #region Member

        /// <summary>
        /// Only its CancellationPending flag is used; this class never reports progress or
        /// completes the worker.
        /// </summary>
        private BackgroundWorker m_worker;

        private CDtLogicViewModel m_logicViewModel;

        private CDtBrowserDialogOwnerWindowInfo m_ownerWindowInfo; 

        private CDtCabinet m_cabinet;

        private CDtViewItemInfoAdapter m_destFolderViewItemInfo;

        private IList<string> m_sourceFilePathList;

        private IList<CDtItemProperty> m_itemProperties;

        /// <summary>
        /// Raised by the first worker whose result is not Success (cancellation included);
        /// importSingleFile then fails files that have not started yet instead of uploading them.
        /// It is volatile because worker threads read it without taking the lock.
        /// </summary>
        private volatile bool m_isStop;

        private CDtThumbnailsRequest m_thumbnailsRequest;

        /// <summary>
        /// Volatile because doCheckIn reads and sets it from worker threads to show the property
        /// warning at most once per instance.
        /// </summary>
        private volatile bool m_displayPropertyException;

        /// <summary>
        /// Only the value true turns on overwriting; null and false both lead to numbered retry
        /// names on a collision.
        /// </summary>
        private bool? m_canFileOverwrite;

        /// <summary>
        /// Static, so it serializes access across all instances of this class, not just within one
        /// import; it guards the first-error copy into ResultData and additions to the uploaded
        /// item list.
        /// </summary>
        private static object s_lockObject = new Object();

        private IList<CDtItem> m_uploadedItemList;

        private bool m_canCheckin;

        /// <summary>
        /// Set to null once Execute has finished waiting on it, so the null checks in the workers
        /// stop signalling it after that point.
        /// </summary>
        private ManualResetEvent m_firstFileUploadedEvent;

        /// <summary>
        /// Holds one event per source path, in the same order as the paths; a worker signals the
        /// event at its own index in its finally block.
        /// </summary>
        private IList<ManualResetEvent> m_doneEventList;

        /// <summary>
        /// Created on the first category import and then reused by every later file of this
        /// instance.
        /// </summary>
        private CDtCategoryImporter m_categoryImporter;

        private bool m_disposed;

        #endregion

        #region Method

        /// <summary>メソッド：Executeメソッド(public)</summary>
        /// <returns>なし</returns>
        public void Execute()
        {
            // The outer finally logs the end of the run with ResultData.Result, including when
            // waiting or queuing throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                CDtDefines.Logger.LogComment(15u, "Parallel Import Start.");

                // The events are all created before any worker is queued, so each worker can index
                // m_doneEventList without it changing under it.
                for(int i = 0; i < m_sourceFilePathList.Count; i++)
                {
                    ManualResetEvent doneEvent = new ManualResetEvent(false);
                    m_doneEventList.Add(doneEvent);
                }

                // The same delegate serves every file; its argument is the boxed index of the
                // path, so the worker reads the path list and its done event by that index.
                WaitCallback importWorker = (argument) =>
                {
                    int index = (int)argument;

                    try
                    {
                        string sourceFilePath = m_sourceFilePathList[index];
                        // importFile catches the exceptions it knows and turns them into the
                        // returned result, so a failed file normally shows up here as a
                        // non-Success result.
                        CDtResultData uploadResultData = importFile(sourceFilePath, m_destFolderViewItemInfo);

                        if (!DtResultType.Success.Equals(uploadResultData.Result))
                        {
                            // The check and the copy of the result happen under the lock, so when
                            // several files fail at once, only the first one to take the lock
                            // fills ResultData; later failures are dropped.
                            lock (s_lockObject)
                            {
                                if (m_isStop)
                                {
                                    return;
                                }
                                else
                                {
                                    m_isStop = true;

                                    ResultData.Result = uploadResultData.Result;
                                    ResultData.ErrorMessageData = uploadResultData.ErrorMessageData;
                                    ResultData.ErrorType = uploadResultData.ErrorType;
                                    ResultData.DetailData = uploadResultData.DetailData;
                                    return;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // 複数の文書同時取り込み可能な場合に処理が進まなくなることを防止する
                        if (m_firstFileUploadedEvent != null)
                        {
                            // Setting the event in finally means Execute stops waiting even when
                            // the first file fails, is cancelled, or throws, and not only when it
                            // uploads. For the overwrite path, which does not signal it inside
                            // importSingleFile, this is where the first-file event gets set.
                            setFirstFileUploadedEvent();
                        }

                        // The done event is set last, after any first-file signal, so Execute's
                        // final wait cannot finish while a worker is still inside its own finally
                        // block.
                        m_doneEventList[index].Set();
                    }
                };

                // Only index 0 is queued at first; the other files start only after this file has
                // signalled the first-file event.
                ThreadPool.QueueUserWorkItem(importWorker, 0);

                // Inside importSingleFile this event is set right after the upload call succeeds,
                // so the other files can start while the first file is still being checked in,
                // refreshed in the cache, or added to the list.
                m_firstFileUploadedEvent.WaitOne();

                // Sets the field to null once the wait is over; the other workers then skip the
                // signal, because their null check fails.
                disposeFirstFileUploadedEvent();

                if (m_sourceFilePathList.Count > 1)
                {
                    // Queues the other files together with no limit of its own, so they run as far
                    // as the thread pool allows. Example: with three paths, indexes 1 and 2 are
                    // queued right after the first file's signal.
                    for (int i = 1; i < m_sourceFilePathList.Count; i++)
                    {
                        ThreadPool.QueueUserWorkItem(importWorker, i);
                    }
                }

                // Waits for every file, including those that returned at once because of the stop
                // flag or cancellation, so the list is complete before it is sorted.
                foreach(ManualResetEvent doneEvent in m_doneEventList)
                {
                    doneEvent.WaitOne();
                }

                var uploadedItemList = m_uploadedItemList as List<CDtItem>;

                // Workers finish in any order, so the collected items are sorted with
                // CDtItemComparer to give a consistent order; a list with zero or one item is left
                // as it is.
                if ((uploadedItemList != null) && (uploadedItemList.Count > 1))
                {
                    uploadedItemList.Sort(new CDtItemComparer());
                }
            }
            finally
            {
                CDtDefines.Logger.LogComment(15u, "Parallel Import End.");

                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", ResultData.Result);
            }
        }

        /// <summary>メソッド：importFileメソッド(private)</summary>
        /// <param name="i_sourceFilePath">ディスク上のファイルパス</param>
        /// <param name="i_destFolderViewItemInfo">取込み先フォルダ情報</param>
        /// <returns>戻り値の型：CDtResultData</returns>
        private CDtResultData importFile(string i_sourceFilePath, CDtViewItemInfoAdapter i_destFolderViewItemInfo)
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // These three argument checks throw ArgumentException, which none of the earlier
                // catch blocks matches, so they end up in the ArgumentException handler with
                // message MG_FLV_0019 and code 031.
                if (string.IsNullOrEmpty(i_sourceFilePath))
                {
                    throw new ArgumentException("i_sourceFilePath is Null or Empty.");
                }

                if (i_destFolderViewItemInfo == null)
                {
                    throw new ArgumentException("i_destFolderViewItemInfo is Null.");
                }

                if (string.IsNullOrEmpty(i_destFolderViewItemInfo.Address))
                {
                    throw new ArgumentException("i_destFolderPath is Null or Empty.");
                }

                // importSingleFile writes into resultData directly and handles some exceptions
                // itself; any other exception it throws reaches the catch blocks below.
                this.importSingleFile(i_sourceFilePath, i_destFolderViewItemInfo, resultData);
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Unlike most handlers here, this one leaves ErrorType unchanged.
                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                CDtMessageData messageData;

                // A positive version-comment limit means the version comment was too long, so
                // message 0094 is used with that limit; otherwise message 0049 is used with the
                // folder-name and file-name limits.
                if (ex.VersionCommentMaxLength > 0)
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0094", ex.VersionCommentMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                else
                {
                    messageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }

                resultData.ErrorMessageData = messageData;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDirectoryTooDeepException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0221", ex.MaxDepth, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;

                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, resultData, m_cabinet);
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // The WebException and OutOfMemoryException handlers leave all result fields to
                // the utility call and set no Result here.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(
                    ex, 
                    resultData);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageDataCommon.SetOutOfMemoryMessage(
                    resultData, 
                    null, 
                    null,
                    1);
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;

                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
            }
            catch (Exception ex)
            {
                // Last fallback: any other exception becomes a failure with message 0019 and code
                // 041, so the worker always gets a result back.
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }

            return resultData;
        }

        /// <summary>メソッド：importSingleFileメソッド(private)</summary>
        /// <param name="i_sourceFilePath">ディスク上のファイルパス</param>
        /// <param name="i_destFolderViewItemInfo">取込み先フォルダ情報</param>
        /// <param name="io_resultData">実行結果</param>
        /// <returns>なし</returns>
        private void importSingleFile(string i_sourceFilePath, CDtViewItemInfoAdapter i_destFolderViewItemInfo, CDtResultData io_resultData)
        {
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

            // Stays true once any upload path succeeds; the finally block uses it to add destItem
            // to the uploaded list even if a later step such as check-in fails.
            bool isUploaded = false;

            CDtItem destItem = null;

            try
            {
                // Checked before any cabinet call, so a file whose worker starts after
                // cancellation reports Cancel and uploads nothing.
                if (m_worker.CancellationPending)
                {
                    io_resultData.Result = DtResultType.Cancel;
                    return;
                }

                // A file that starts after another file has already failed reports its own failure
                // with code 051, so no further uploads begin after the first error.
                if (m_isStop)
                {
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                    return;
                }

                // 指定したファイルの名前が"Trash"の場合、エラー終了するメソッドをコール
                CDtResultData resultData = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(i_sourceFilePath);
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    io_resultData.SetResultData(resultData);
                    return;
                }

                // 指定したファイルの名前がaddressbook.datかgroup.datの場合、エラー終了するメソッドをコール[BAS-HW04005178]
                resultData 
                    = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(
                          i_sourceFilePath
                        , DtItemType.FILE);
                if (DtResultType.Failure.Equals(resultData.Result))
                {
                    io_resultData.SetResultData(resultData);
                    return;
                }
                
                // The target path joins the destination folder address, passed through
                // ConcatSeparator, with the source file's leaf name; the local directory part is
                // dropped.
                string fileName = Path.GetFileName(i_sourceFilePath);
                string destFilePath
                    = CDtBrowserPathUtility.ConcatSeparator(i_destFolderViewItemInfo.Address)
                        + fileName;

                //ファイル名の型取りチェックを実施する。
                CDtBrowserCheckUtility.CheckSaveAsFileName(
                    m_cabinet.RestrictData, 
                    destFilePath, 
                    Path.GetFileName(destFilePath));
                

                //CategoryAgentは複数文書を1件のエビデンスに登録できる
                //そのため、専用の取込み処理を呼ぶ
                if (m_cabinet.IsThereforeLibrary)
                {
                    // カテゴリエビデンス用の文書取込みアイテム情報を生成
                    CDtItem categoryItem
                        = CDtCommonDataUtility.CreateCategoryImportFileItem(
                            i_destFolderViewItemInfo
                          );
                    destItem = categoryItem;
                    // Category imports skip the collision retry loop and the check-in steps used
                    // by the branch below.
                    CDtFileItem fileItem
                        = this.importCategory(i_sourceFilePath, 
                                              categoryItem, 
                                              m_itemProperties,
                                              true,
                                              null)
                            as CDtFileItem;

                    // Because the enclosing branch already requires a category library, a null
                    // here comes from the category importer itself, and the file is reported as
                    // cancelled.
                    if (fileItem == null)
                    {
                        // 取り込み途中で取り込みを中止
                        io_resultData.Result = DtResultType.Cancel;
                        return;
                    }

                    destItem = fileItem;
                    isUploaded = true;
                    
                    //最初の文書が取り込みされたことを通知する
                    if (m_firstFileUploadedEvent != null)
                    {
                        // Lets Execute release the other files as soon as this first category
                        // upload is done.
                        setFirstFileUploadedEvent();
                    }
                }
                else
                {
                    CDtItem originalItem = CDtCommonDataUtility.CreateItem(destFilePath, DtItemType.FILE);
                    destItem = originalItem;

                    // Numbering for retry names starts at 2 and goes up by one for each collision.
                    // Example: if the original name and the name for index 2 both exist, the next
                    // attempt uses the name built for index 3.
                    uint suffixIndex = 2;
                    do
                    {
                        // Checked on every pass, so a cancel request also ends a long run of
                        // collision retries.
                        if (m_worker.CancellationPending)
                        {
                            io_resultData.Result = DtResultType.Cancel;
                            return;
                        }

                        try
                        {
                            try
                            {
                                //アイテム存在チェックを行い、存在しないなら取込み
                                //存在するならチェックイン機能なし、かつ拡張子が等しいなら取込み
                                //（拡張子が異なる場合は、上書きなし取込みの際、拡張子が自動修正(.TXT→.txt)されていまい、
                                // 上書き取込みへ回すことが出来ない＝＞場所(folder)、ファイル名(file)、拡張子(ext)まで一致して
                                // いない場合、上書きなしのファイルとみなす)
                                CDtItem checkItem = CDtCommonDataUtility.CreateItem(destItem.Location);
                                CDtItem item = m_cabinet.GetItem(null, null, checkItem);
                                // An existing item counts as a collision when the cabinet uses
                                // direct file reference or check-in management, or when its file
                                // type matches; otherwise the no-overwrite upload below goes
                                // ahead.
                                if (m_cabinet.FileDirectReference || m_cabinet.CheckinManagement || item.FileType.Equals(destItem.FileType))
                                {
                                    // 上書きなし取込みの際は衝突回避する
                                    throw CDtDuplicatedException.NewInstance(
                                        "The item exists.",
                                        destItem.Location,
                                        null);
                                }
                            }
                            catch (CDtItemNotFoundException)
                            {
                            }

                            // 単体取込み
                            m_cabinet.Upload(
                                    i_sourceFilePath, 
                                    destItem, 
                                    false, 
                                    false, 
                                    m_itemProperties, 
                                    true, 
                                    m_logicViewModel,
                                    false
                                    /*オニオンスキン*/,
                                    null);
                            //取り込みが成功した場合は戻る
                            isUploaded = true;
                            
                            if (m_firstFileUploadedEvent != null)
                            {
                                setFirstFileUploadedEvent();
                            }
                        }
                        catch (CDtDuplicatedAndRenamedException renameEx)
                        {
                            CDtDefines.Logger.LogErrorException(renameEx);

                            // rename処理の場合はリトライ行わない。
                            destItem = CDtCommonDataUtility.CreateItem(renameEx.RenamedItemLocation, DtItemType.FILE);
                            isUploaded = true;
                            if (m_firstFileUploadedEvent != null)
                            {
                                setFirstFileUploadedEvent();
                            }
                        }
                        catch (CDtDuplicatedException dupEx)
                        {
                            // 上書き取込みをONにしている場合
                            if ((m_canFileOverwrite.HasValue) && (m_canFileOverwrite == true))
                            {
                                CDtItem checkItem = CDtCommonDataUtility.CreateItem(destItem.Location);
                                CDtItem checkLengthItem = m_cabinet.GetItem(null, null, checkItem);

                                // 拡張子が同じでない場合はエラー終了
                                if (!destItem.FileType.Equals(checkLengthItem.FileType))
                                {
                                    io_resultData.Result = DtResultType.Failure;
                                    io_resultData.ErrorType = DtResultErrorType.Error;
                                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dupEx, "MG_FLV_0051", checkLengthItem.FileLeafName, CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
                                    return;
                                }

                                // キャビネットがチェックイン管理の場合は、チェックアウト処理
                                if (m_cabinet.CheckinManagement)
                                {
                                    // doCheckOut only writes the result on failure, so the
                                    // overwrite goes ahead when the result still reads Success
                                    // after the call.
                                    doCheckOut(destItem, io_resultData);
                                    if (!DtResultType.Success.Equals(io_resultData.Result))
                                    {
                                        return;
                                    }
                                }

                                // 上書き取込み
                                m_cabinet.Upload(
                                            i_sourceFilePath, 
                                            destItem, 
                                            true, 
                                            false, 
                                            m_itemProperties, 
                                            true, 
                                            m_logicViewModel, 
                                            false
                                            /*オニオンスキン*/,
                                            null);
                                isUploaded = true;
                            }
                            else
                            {
                                //リトライ
                                destItem 
                                    = CDtCopyMoveCommon.GetNoOverwriteDestItem(
                                         originalItem
                                       , suffixIndex
                                       , String.Empty
                                       , DragDropEffects.Move
                                      );
                                suffixIndex++;
                            }
                        }

                    }while (!isUploaded);

                    //キャビネットがチェックイン管理の場合
                    //  チェックインを行う
                    // 指定アイテムの状態を参照して、チェックインを行わないか判定する
                    bool isAplyGetProperties = false;

                    // Only when the cabinet does not require checkout does the current state
                    // decide this. Check-in is skipped when the file is not checked out by the
                    // current user or when an earlier property rejection has turned off
                    // m_canCheckin.
                    if (m_cabinet.RequireCheckout == false)
                    {
                        // チェックインによる版が上がる現象を防ぐ
                        CDtFileItem checkItem = m_cabinet.GetItem(null, null, destItem) as CDtFileItem;

                        // 自分がチェックアウト中でない、または チェックインできない場合
                        if ((checkItem.IsMyCheckoutFile == false) || (m_canCheckin == false))
                        {
                            isAplyGetProperties = true;
                        }
                    }

                    // The item's path is passed as the name source for error messages; a check-in
                    // failure ends the method, while the uploaded item is still recorded by the
                    // finally block.
                    if (m_cabinet.CheckinManagement && (isAplyGetProperties == false))
                    {
                            doCheckIn(destItem, destItem.Location, io_resultData);
                            if (!DtResultType.Success.Equals(io_resultData.Result))
                            {
                                return;
                            }
                    }
                }

                // プレビューあり、キャッシュ対象のアイテムの場合、キャッシュファイルの更新処理を実施する。
                if (m_cabinet.IsPreviewWithCache(i_sourceFilePath) == true)
                {
                    CDtItem updatedItem = m_cabinet.GetItem(null, null, destItem);
                    m_cabinet.CopyUpdateCacheMngFile(i_sourceFilePath, updatedItem);
                }

                CDtDefines.Logger.LogComment(
                    15u,
                    "FileImport:{0} -> {1} at {2}",
                    i_sourceFilePath,
                    destItem.Location,
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                CDtMessageData messageData;

                if (ex.VersionCommentMaxLength > 0)
                {
                    messageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0094", ex.VersionCommentMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                else
                {
                    messageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }

                io_resultData.ErrorMessageData = messageData;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtAccessDeniedException accessException)
            {
                CDtDefines.Logger.LogErrorException(accessException);

                io_resultData.Result = DtResultType.Failure;

                // An item lock gets its own message, chosen by the cabinet helper, and ErrorType
                // Error; any other access denial gets message 0019 with the exception's return
                // code.
                if (accessException is CDtItemLockedException)
                {
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = 
                        CDtMessageDataCommon.CreateBrowserMessageData(
                              accessException
                            , CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(m_cabinet)
                            , CDtBrowserErrorCodeManager.Instance.GetProperty(accessException._ReturnCode));
                }
                else
                {
                    io_resultData.ErrorMessageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(accessException, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(accessException._ReturnCode));
                }
            }
            catch (CDtArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0111", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDiskFullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            finally
            {
                // Runs on every exit, including failures after the upload, so any file that
                // reached the cabinet is listed in UploadedItemList.
                if (isUploaded)
                {
                    addUploadItemList(destItem);
                }

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }
        
        /// <summary>メソッド：doCheckOutメソッド(private)</summary>
        /// <param name="i_destItem">取込先アイテム情報</param>
        /// <param name="io_resultData">実行結果</param>
        /// <returns>なし</returns>
        private void doCheckOut(CDtItem i_destItem, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                try
                {
                    // Checking out an item that needs no checkout, or that the current user
                    // already has checked out, raises this argument exception; the handler below
                    // tells these cases apart.
                    m_cabinet.CheckOut(i_destItem);
                }
                catch (CDtDMSArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    // インポート対象ファイルは「チェックアウトの必要がないファイル」か「自分がチェックアウト中のファイル」の場合はチェックアウト処理は行われない。
                    // そのため、自分がチェックアウト中でないファイルの場合のみエラーメッセージを表示する。
                    CDtFileItem item = m_cabinet.GetItem(m_cabinet.ExtensionProperties, null, i_destItem) as CDtFileItem;

                    if (item.IsMyCheckoutFile == false)
                    {
                        io_resultData.Result = DtResultType.Failure;
                        io_resultData.ErrorType = DtResultErrorType.Error;
                        io_resultData.ErrorMessageData
                            = CDtMessageDataCommon.CreateBrowserMessageData(
                                  ex, "MG_FLV_0018", item.FileLeafName, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }
                }
                catch (CDtItemLockedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(m_cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>メソッド：doCheckInメソッド(private)</summary>
        /// <param name="i_destItem">取込先アイテム情報</param>
        /// <param name="i_copyItemDataFilePath">コピー元ファイルパス</param>
        /// <param name="io_resultData">実行結果</param>
        /// <returns>なし</returns>
        private void doCheckIn(CDtItem i_destItem, string i_copyItemDataFilePath, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                try
                {
                    // 取込むデータはメジャーにする旨引き渡す
                    m_cabinet.CheckIn(i_destItem, DtVersionType.MAJOR_UP, string.Empty);
                }
                catch (CDtDMSPropertyException dmsPropertyException)
                {
                    CDtDefines.Logger.LogErrorException(dmsPropertyException);

                    // A rejected property disables check-in for later files where the cabinet does
                    // not require checkout, and it does not fail this file, because the result is
                    // not touched.
                    m_canCheckin = false;

                    if (m_displayPropertyException == false)
                    {
                        // The flag is raised before the warning is shown, so other files that hit
                        // the same rejection do not show it again.
                        m_displayPropertyException = true;

                        PropertyExceptionWarningDelegate dele = CDtMessageDataCommon.PropertyExceptionWarning;
                        // Dispatcher.Invoke runs the warning on the UI thread and blocks this
                        // worker until it returns, since the call comes from a thread-pool thread.
                        Dispatcher.Invoke(dele, dmsPropertyException._ReturnCode, m_ownerWindowInfo.OwnerWindow, dmsPropertyException);
                    }   
                }
                catch (CDtAccessDeniedException accessException)
                {
                    CDtDefines.Logger.LogErrorException(accessException);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(
                              accessException, 
                              "MG_FLV_0018", 
                              Path.GetFileName(i_copyItemDataFilePath), 
                              CDtBrowserErrorCodeManager.Instance.GetProperty(accessException._ReturnCode));
                }
                catch (CDtDMSArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    // This handler sets Result and message 0042 but leaves ErrorType unchanged.
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0042", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>メソッド：addUploadItemListメソッド(private)</summary>
        /// <param name="i_fileItem">取込んだアイテム情報</param>
        /// <returns>なし</returns>
        private void addUploadItemList(CDtItem i_fileItem)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // The item is fetched again with the extension properties and the thumbnail
                // request, so the list holds the full stored item instead of the object used for
                // uploading.
                CDtItem item
                    = m_cabinet.GetItem(m_cabinet.ExtensionProperties, m_thumbnailsRequest, i_fileItem);

                // Anything that is not a file item is left out of the list.
                if (item is CDtFileItem)
                {
                    // Only the Add is under the shared lock; the cabinet fetch above runs in
                    // parallel across workers.
                    lock (s_lockObject)
                    {
                        this.m_uploadedItemList.Add(item);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        /// <summary>メソッド：setFirstFileUploadedEventメソッド(private)</summary>
        /// <returns>なし</returns>
        private void setFirstFileUploadedEvent()
        {
            try
            {
                // The field can be disposed and set to null by Execute between a caller's null
                // check and this call; any exception from Set is logged and swallowed, so that
                // race cannot fail a worker.
                if (m_firstFileUploadedEvent != null)
                {
                    m_firstFileUploadedEvent.Set();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>メソッド：importCategoryメソッド(private)</summary>
        /// <param name="i_sourceFilePath">取込対象のファイルのパスを指定する</param>
        /// <param name="i_destFileItem">取込先<see cref="CDtItem"/>を指定する</param>
        /// <param name="i_properties">プロパティ情報</param>
        /// <param name="i_extractAnnotation">取込み元の手書き情報を手書きレイヤから取り出す可否</param>
        /// <param name="i_annotationText">手書き情報として設定するテキスト</param>
        /// <returns>取込み結果</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private CDtItem importCategory(string i_sourceFilePath, CDtItem i_destFileItem, IList<CDtItemProperty> i_properties, bool i_extractAnnotation, string i_annotationText)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // Returns null for a missing or non-category cabinet, which importSingleFile
                // reports as a cancel.
                if (m_cabinet == null || !m_cabinet.IsThereforeLibrary)
                {
                    return null;
                }

                if (m_categoryImporter == null)
                {
                    // The cabinet is passed as a CDtCategory together with the UI dispatcher
                    // chosen by the Dispatcher property, so the category importer can work on the
                    // UI thread.
                    m_categoryImporter
                        = new CDtCategoryImporter(
                            m_cabinet as CDtCategory,
                            this.Dispatcher,
                            m_ownerWindowInfo
                        );
                }

                // Uses the ConvertMultipleDocuments mode and returns whatever item the category
                // importer produces, which may be null.
                return m_categoryImporter.Upload(
                          DtCategoryImporterMode.ConvertMultipleDocuments, 
                          i_sourceFilePath, 
                          i_destFileItem, 
                          i_properties, 
                          i_extractAnnotation, 
                          i_annotationText);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            }
        }

        #endregion

        /// <summary>
        /// Chooses a UI dispatcher in order of preference: the logic view model's agent window,
        /// then the owner window passed in, then the application's dispatcher.
        /// </summary>
        private Dispatcher Dispatcher
        {
            get
            {
                if( m_logicViewModel != null &&
                    m_logicViewModel.Agent  != null &&
                    m_logicViewModel.Agent.OwnerWindow != null &&
                    m_logicViewModel.Agent.OwnerWindow.Dispatcher != null )
                {
                    return m_logicViewModel.Agent.OwnerWindow.Dispatcher;
                }
                else if( m_ownerWindowInfo != null &&
                         m_ownerWindowInfo.OwnerWindow != null &&
                         m_ownerWindowInfo.OwnerWindow.Dispatcher != null )
                {
                    return m_ownerWindowInfo.OwnerWindow.Dispatcher;
                }

                return Application.Current.Dispatcher;
            }
        }

        /// <summary>
        /// Nulling the field in finally, even if Dispose throws, stops later null checks from
        /// signalling a disposed event. Because Execute disposes the event after waiting, it can be
        /// called only once per instance.
        /// </summary>
        private void disposeFirstFileUploadedEvent()
        {
            if (m_firstFileUploadedEvent != null)
            {
                try
                {
                    m_firstFileUploadedEvent.Dispose();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally
                {
                    m_firstFileUploadedEvent = null;
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern: resources are released only when called from Dispose, and
        /// m_disposed makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
            if(!m_disposed)
            {
                if(i_disposing)
                {
                    if(m_firstFileUploadedEvent != null)
                    {
                        disposeFirstFileUploadedEvent();
                    }

                    // Each done event is disposed on its own, so a failure with one is logged and
                    // does not stop the rest.
                    if(m_doneEventList != null && m_doneEventList.Count > 0)
                    {
                        foreach(ManualResetEvent doneEvent in m_doneEventList)
                        {
                            try
                            {
                                doneEvent.Dispose();
                            }
                            catch(Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }

                        // With the list set to null, Execute cannot be called after Dispose, since
                        // it adds its events to this list.
                        m_doneEventList.Clear();
                        m_doneEventList = null;
                    }
                }
                m_disposed = true;
            }
        }

        #endregion
    }
}
