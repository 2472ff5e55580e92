/*
 * Splits a multi-page PDF into one file per page and uploads each page as its own item next to the
 * source document. Execute builds a progress dialog and starts a BackgroundWorker. The worker
 * opens the cached source PDF through openPdf, then loops over the pages. ControlPdf exports one
 * page and fills per-page fields: path, thumbnails and annotation data. The loop snapshots those
 * fields into a CDtUploadThread, queues it on the thread pool and clears them before the next
 * page. Each upload thread records a failure into the shared UploadResultData and always signals
 * its ManualResetEvent. The worker waits on every event, assigns thumbnails on the UI thread,
 * collects the uploaded items, and deletes the source only when nothing failed or was cancelled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// PDF1ページ単位分割コマンドクラス
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPdfOnePageDivideCommand : CDtPdfDivideCommand, IDisposable
    {
        /// <summary>
        /// アップロードスレッドクラス
        /// </summary>
        private class CDtUploadThread
        {
            #region 内部メンバ変数

            /// <summary>
            /// コマンドクラス
            /// </summary>
            private CDtPdfOnePageDivideCommand m_command = null;


            /// <summary>
            /// スレッドの終了を通知するオブジェクト
            /// </summary>
            private ManualResetEvent m_doneEvent = null;

            /// <summary>
            /// キャビネット
            /// </summary>
            private CDtCabinet   m_cabinet = null;

            /// <summary>
            /// 選択アイテム
            /// </summary>
            private IDtViewItemInfo m_sourceViewItemInfo = null;

            /// <summary>
            /// 対象先のファイルアイテム
            /// </summary>
            private CDtFileItem m_destFileItem = null;

            /// <summary>
            /// 作成したファイルアイテムが格納されている目次ツリー項目
            /// </summary>
            private CDtTreeItemViewModel m_navigationPaneTreeViewItem;

            /// <summary>
            /// ロジックViewModel
            /// </summary>
            private CDtLogicViewModel m_logicViewModel;

            /// <summary>
            /// アップロードしたファイルアイテム
            /// </summary>
            private CDtFileItem m_uploadFileItem;

            /// <summary>
            /// プロパティリスト
            /// </summary>
            private IList<CDtItemProperty> m_itemProperties;

            /// <summary>
            /// Annotationの有無
            /// </summary>
            private bool m_hasAnnotation;

            //Thumbnail
            private CDtPDFThumbnailSet m_pdfThumbnailSet;

            #endregion

            #region プロパティ

            /// <summary>
            /// ResultData.
            /// </summary>
            public CDtResultData ResultData
            {
                // Returns the per-page result object passed into the constructor; it replaces the
                // initializer value. The worker loop reads it from earlier threads to stop
                // queueing pages once one of them has recorded Failure.
                get { return m_resultData; }
            }

            /// <summary>
            /// 作成したファイルアイテムが格納されている目次ツリー項目
            /// </summary>
            public CDtTreeItemViewModel NavigationPaneTreeItem
            {
                get
                {
                    // Set by the worker loop before the thread is queued. UploadPdf passes its
                    // ViewItem to UploadItem as the parent folder, and uploadDuplicated uses that
                    // folder to compute numbered destination names.
                    return m_navigationPaneTreeViewItem;
                }
                set
                {
                    m_navigationPaneTreeViewItem = value;
                }
            }

            /// <summary>
            /// ロジックViewModel
            /// </summary>
            public CDtLogicViewModel LogicViewModel
            {
                get
                {
                    // Set before queueing. The DMS Upload calls receive it, and CheckIn uses its
                    // Agent to show the property warning on the UI thread. When it is null, that
                    // warning is skipped.
                    return m_logicViewModel;
                }
                set
                {
                    m_logicViewModel = value;
                }
            }

            /// <summary>
            /// アップロードしたファイルアイテム
            /// </summary>
            public CDtFileItem UploadFileItem
            {
                get
                {
                    // Stays null until an upload path assigns it. That happens in the library
                    // branch, in the renamed-duplicate catch, or when getItemAndProperties
                    // re-fetches the item. The worker only collects threads whose result is
                    // Success and whose item here is non-null.
                    return m_uploadFileItem;
                }
            }

            /// <summary>
            /// キャビネット
            /// </summary>
            public CDtCabinet Cabinet
            {
                // Set by the worker right after construction. UploadPdf passes it to UploadItem,
                // which returns Break without touching the result data when it is null.
                get { return m_cabinet; }
                set { m_cabinet = value; }
            }
            #endregion

            /// <summary>
            /// Category取込用クラス
            /// </summary>
            public CDtCategoryImporter CategoryImporter { get; set; }

            /// <summary>
            /// ResultData.
            /// </summary>
            private CDtResultData m_resultData = new CDtResultData();

            /// <summary>
            /// Annotationの文字列
            /// </summary>
            private string m_annotationText = string.Empty;

            /// <summary>
            /// ターゲットのファイル
            /// </summary>
            private string m_targetFilePath = string.Empty;

            /// <summary>
            /// PDFサムネイルセット
            /// </summary>
            public CDtPDFThumbnailSet PdfThumbnailSet
            {
                // The thumbnail set captured for this page at construction. After all threads
                // finish, the worker reads it to assign the small, medium and large thumbnails to
                // the uploaded item. The command clears its own field after each queue, but this
                // reference keeps the page's set.
                get { return m_pdfThumbnailSet; }
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtUploadThread(CDtPdfOnePageDivideCommand i_command, ManualResetEvent doneEvent, string i_targetFilePath, CDtResultData i_resultData
            ,IDtViewItemInfo i_sourceViewItemInfo,CDtFileItem i_destFileItem,IList<CDtItemProperty> i_itemProperties,bool i_hasAnnotation,string i_annotationText 
            , CDtPDFThumbnailSet i_pdfThumbnailSet)
            {
                // Only stores references. The property list is the same instance for every page;
                // UploadPdf builds a new per-thread list from it rather than changing it. Cabinet,
                // LogicViewModel, NavigationPaneTreeItem and CategoryImporter are assigned
                // separately through their setters.
                m_command = i_command;
                m_doneEvent = doneEvent;
                m_targetFilePath = i_targetFilePath;
                m_resultData = i_resultData;
                m_sourceViewItemInfo = i_sourceViewItemInfo;
                m_destFileItem =i_destFileItem;
                m_hasAnnotation = i_hasAnnotation;
                m_annotationText = i_annotationText;
                m_itemProperties = i_itemProperties;
                m_pdfThumbnailSet = i_pdfThumbnailSet;
            }

            /// <summary>
            /// スレッド起動
            /// </summary>
            /// <param name="threadContext">コンテキストオブジェクト</param>
            public void ThreadPoolCallback(Object threadContext)
            {
                // Starts at 0 so the finally block can still log a value if the context cast
                // fails.
                int threadIndex = 0;

                try
                {
                    // コンテキスト情報からスレッド番号を取得する
                    threadIndex = (int)threadContext;

                    // The context object is the 0-based page counter the worker passes to
                    // QueueUserWorkItem, so log lines can be matched to pages.
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Upload thread {0} started... at {1}", threadIndex, GetType().Name + "." + CIwLogger.GetMethodName("ThreadPoolCallback"));

                    //キャンセルページチェック

                    if(m_command != null){

                        // A pending cancel skips the upload entirely. The per-thread result keeps
                        // whatever value it was created with, and the finally block still signals
                        // the done event.
                        if (m_command.Worker != null && m_command.Worker.CancellationPending)
                        {
                            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Upload thread {0} CancellationPending at {1}", threadIndex, GetType().Name + "." + CIwLogger.GetMethodName("ThreadPoolCallback"));
                            return;
                        }
                        else if (DtResultType.Failure.Equals(m_command.UploadResultData.Result))
                        {
                            // Another page's thread has already copied a Failure into the
                            // command's shared UploadResultData, so this page is not uploaded at
                            // all. Once one page fails, queued pages that have not started yet do
                            // no work.
                            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Upload thread {0} Canceled Other Failure at {1}", threadIndex, GetType().Name + "." + CIwLogger.GetMethodName("ThreadPoolCallback"));
                            return;
                        }
                    }

                    //アップロード
                    UploadPdf(m_sourceViewItemInfo,m_destFileItem,m_resultData);
                    
                    // Only failures are copied into the shared UploadResultData. A successful page
                    // never overwrites an earlier failure recorded by another thread.
                    if (m_command != null)
                    {
                        if (DtResultType.Failure.Equals(m_resultData.Result))
                        {
                            m_command.UploadResultData.SetResultData(m_resultData);
                        }
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Upload thread {0} result {1}... at {2}", threadIndex,
                                                 m_resultData.Result, GetType().Name + "." + CIwLogger.GetMethodName("ThreadPoolCallback"));
                    // Runs on every exit path, including the early returns for cancel and earlier
                    // failure. The worker blocks on WaitOne for each event with no timeout, so a
                    // missing Set would hang it.
                    m_doneEvent.Set();
                }
            }

            /// <summary>
            /// ディレクトリ(ファイル)をアップロードします。
            /// </summary>
            /// <param name="i_uploadPath">アップロード対象のパス</param>
            /// <param name="i_uploadFileItem">アップロードアイテム</param>
            /// <param name="i_itemProperties">プロパティリスト</param>
            /// <param name="io_resultData">結果情報。</param>
            protected DtResultLoopType UploadItem(CDtCabinet i_cabinet, string i_uploadPath, IDtViewItemInfo i_folderItem, CDtFileItem i_uploadFileItem, IList<CDtItemProperty> i_itemProperties, bool i_isForce, CDtResultData io_resultData)
            {
                // Any of the three arguments being null ends the call with Break. The result data
                // is not marked as failed in that case.
                if ((i_uploadFileItem == null) || (io_resultData == null) || (i_cabinet == null))
                {
                    return DtResultLoopType.Break;
                }

                DtResultLoopType result = DtResultLoopType.Proceed;

                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("UploadItem"));

                    // Library cabinets go through the CategoryImporter, which the worker creates
                    // only for such cabinets, so it is set on this path. All other cabinets use
                    // the DMS Upload with check-in and duplicate handling.
                    if ((i_cabinet != null) && (i_cabinet.IsThereforeLibrary))
                    {
                        // The importer returns the stored item, which is cast to CDtFileItem and
                        // kept as UploadFileItem. getItemAndProperties then replaces it with a
                        // re-fetched copy carrying the properties.
                        i_uploadFileItem = CategoryImporter.Upload(DtCategoryImporterMode.Upload, i_uploadPath,
                                                 i_uploadFileItem, i_itemProperties, false, m_annotationText) as CDtFileItem;

                        //アップロードしたアイテムで 任意のアイテムを作成
                        m_uploadFileItem = i_uploadFileItem;
                        getItemAndProperties(i_cabinet, i_uploadFileItem, i_itemProperties);
                    }
                    else
                    {
                        // The inner try catches only the two duplicate cases. Every other
                        // exception falls through to the outer catches, which turn it into a
                        // Failure in the result data.
                        try
                        {
                            //DMS.Upload
                            i_cabinet.Upload(i_uploadPath, i_uploadFileItem, i_isForce, true, i_itemProperties, false, LogicViewModel ,false, m_annotationText);

                            //チェックインの必要があれば行う
                            CheckIn(i_cabinet, i_uploadFileItem, io_resultData);

                            //アップロードしたアイテムで 任意のアイテムを作成
                            getItemAndProperties(i_cabinet, i_uploadFileItem, i_itemProperties);
                        }
                        catch (CDtDuplicatedAndRenamedException e)
                        {
                            // The cabinet has already stored the page under a new name, taken from
                            // RenamedItemLocation. On this path there is no check-in and no
                            // re-fetch, so UploadFileItem is the bare item built from that
                            // location.
                            CDtDefines.Logger.LogErrorException(e);

                            //重複ファイルを リネームしたアイテムを作成しておく
                            i_uploadFileItem = CDtCommonDataUtility.CreateFileItem(e.RenamedItemLocation);
                            m_uploadFileItem = i_uploadFileItem;
                        }
                        catch (CDtDuplicatedException)
                        {
                            //リネームして登録する パターン2
                            result = uploadDuplicated(i_cabinet, i_uploadPath, i_folderItem, i_uploadFileItem, i_itemProperties, io_resultData);

                            // Returning from inside the try still runs the finally block below,
                            // which turns any Failure recorded by uploadDuplicated or its CheckIn
                            // into Break.
                            return result;
                        }
                    }
                }
                catch (CDtFileConflictException ex)
                {
                    // A file conflict sets Break directly and marks Failure without attaching any
                    // error message data.
                    CDtDefines.Logger.LogErrorException(ex);

                    result = DtResultLoopType.Break;

                    //ファイル競合エラー
                    io_resultData.Result = DtResultType.Failure;
                }
                catch (CDtDiskFullException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    //保存先のディスクが一杯であるため取込できないエラー
                    io_resultData.Result = DtResultType.Failure;
                    // The ErrorType is not set here, so it keeps whatever value the result object
                    // already had. The same holds for the other clauses that only set Result and
                    // the message.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtInvalidTitleException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    // The exception already carries its own display message, so it is used as is
                    // instead of building one from a message id and error code.
                    io_resultData.ErrorMessageData = ex.DisplayMessageData;
                }
                catch (CDtDBLockedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    // A locked database is reported as an Error, unlike the warnings below. The
                    // code text comes from the exception's return code.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185",
                                                                                                   CDtBrowserErrorCodeManager.
                                                                                                       Instance.
                                                                                                       GetProperty(
                                                                                                        ex._ReturnCode));
                }
                catch (CDtNotSupportedItemException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0226",
                                                                                                   CDtBrowserErrorCodeManager.
                                                                                                       Instance.
                                                                                                       GetProperty(
                                                                                                           ex._ReturnCode));
                }
                catch (CDtNotSupportedLocationException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0227",
                                                                                                   CDtBrowserErrorCodeManager.
                                                                                                       Instance.
                                                                                                       GetProperty(
                                                                                                           ex._ReturnCode));
                }
                catch (CDtResourceThresholdException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230",
                                                                                                   CDtBrowserErrorCodeManager.
                                                                                                       Instance.
                                                                                                       GetProperty(
                                                                                                        ex._ReturnCode));
                }
                catch (PathTooLongException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    // PathTooLongException derives from IOException, so this clause must come
                    // before the IOException one below to be reached. It uses the fixed code 111.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                }
                catch (IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    // Catches any remaining IOException with the fixed code 121.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045",
                                                                                                   CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
                }
                catch (CDtUnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    // The message id is chosen by CDtCabinetHelper from the cabinet, so different
                    // cabinets can show different texts for the same access error.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(i_cabinet),
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtCredentialException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010",
                                                                                                   CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)); 
                }
                catch (CDtDMSNotFoundException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode)); 
                }
                catch (CDtTextRangeOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    // The range and digit overflow clauses here and below all share message
                    // MG_FLV_0252. They take their code text from the hexadecimal error code
                    // rather than the return code.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                catch (CDtNumberRangeOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                catch (CDtNumberDigitOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                catch (CDtDateTimeRangeOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0252",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                catch (UnauthorizedAccessException ex)
                {
                    // This is the .NET UnauthorizedAccessException, distinct from the
                    // CDtUnauthorizedAccessException handled above. It maps to the fixed code 131.
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010",
                                                                                                   CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
                }
                catch (CDtTextMaxLengthOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;

                    CDtMessageData data = null;
                    // A positive VersionCommentMaxLength means the version comment was too long,
                    // reported with MG_FLV_0094 and that limit. Otherwise, for example when the
                    // value is 0, MG_FLV_0049 is built from the folder-name and file-name limits.
                    if (ex.VersionCommentMaxLength > 0)
                    {
                        data = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0094",
                                                                             ex.VersionCommentMaxLength,
                                                                             CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                    }
                    else
                    {
                        data = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength,
                                                                             ex.FileNameMaxLength,
                                                                             CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                    }

                    io_resultData.ErrorMessageData = data;
                }
                catch (CDtAddressMaxLengthOverException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                catch (CDtInvalidItemNameException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = ex.DisplayMessageData;
                }
                catch (CIwException ex)
                {
                    // Handles any CIwException not matched by an earlier clause. The common-error
                    // helper receives the Cabinet property rather than the parameter; UploadPdf
                    // passes the same value.
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;

                    // 共通エラーを含むエラーメッセージの取得処理。
                    CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, io_resultData, Cabinet);
                }
                catch (System.Net.WebException ex)
                {
                    //iWDTサーバ通信中にCWS通信不可エラーが起こった場合の処理
                    CDtDefines.Logger.LogErrorException(ex);
                    // The helper fills the result data for the web failure. No Result value is
                    // assigned directly in this clause.
                    CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, io_resultData);
                }
                finally
                {
                    // Whatever path led here, a recorded Failure makes the method return Break. A
                    // Warning error type still carries Result Failure, so it breaks too.
                    if (DtResultType.Failure.Equals(io_resultData.Result))
                    {
                        result = DtResultLoopType.Break;
                    }

                    //アップロード対象のファイルパスをログに出力する
                    CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("UploadItem"), "ImportFileName = {0}", i_uploadPath);
                }

                return result;
            }
            /// <summary>
            /// 分割したPDFをアップロードします。
            /// </summary>
            /// <param name="i_sourceViewItemInfo">分割元のアイテム</param>
            /// <param name="i_destFileItem">アップロード先のファイルアイテム</param>
            /// <param name="io_resultData">結果情報。</param>
            protected DtResultLoopType UploadPdf(IDtViewItemInfo i_sourceViewItemInfo,CDtFileItem i_destFileItem,CDtResultData io_resultData)
            {
                // This always returns Proceed. The outcome of the page is read from
                // io_resultData, not from the return value.
                try
                {
                    // The property list built here is the one that gets uploaded. Copies are made
                    // of the shared list's entries so each page can carry its own annotation flag,
                    // annotation text and page count.
                    CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("UploadPdf"));

                    // ValidateArgument is reached only for a null argument, and its return value
                    // replaces the argument.
                    if (i_sourceViewItemInfo == null)
                    {
                        i_sourceViewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_sourceViewItemInfo, "i_sourceViewItemInfo");
                    }

                    if (io_resultData == null)
                    {
                        io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                    }

                    //プロパティを作成
                    IList<CDtItemProperty> itemProperties = new List<CDtItemProperty>();

                    // Three entries are cloned without their value and given this page's value:
                    // HasAnnotation, any Note-type text, and TotalPages. Every other entry is
                    // added as the same object instance that all pages share.
                    foreach (CDtItemProperty item in m_itemProperties)
                    {
                        // The HasAnnotation entry gets the flag ControlPdf read for this page.
                        if ("Selnevel.elroVo.HasAnnotation".Equals(item.Item))
                        {
                            //アノテーションの有無を設定
                            CDtItemProperty hasAsnnotationItem = item.CloneExceptValue();
                            hasAsnnotationItem.Value = m_hasAnnotation;
                            itemProperties.Add(hasAsnnotationItem);
                        }
                        else if (DtTextType.Note.Equals(item.TextType))
                        {
                            //Annotation Textを設定
                            CDtItemProperty annotationTextItem = item.CloneExceptValue();
                            // Every Note-type property receives the same page annotation text,
                            // which stays empty when the page has no annotations.
                            annotationTextItem.Value = m_annotationText;
                            itemProperties.Add(annotationTextItem);
                        }
                        else if("Selnevel.elroVo.TotalPages".Equals(item.Item))
                        {
                            //始めから1ページのみのPDFであることがわかっているので、始めから1を設定する
                            CDtItemProperty totalPagesItem = item.CloneExceptValue();
                            // Each exported file holds exactly one page, so the count is fixed. It
                            // is set as a long literal (1L), not an int.
                            totalPagesItem.Value = 1L;
                            itemProperties.Add(totalPagesItem);
                        }
                        else
                        {
                            // Added by reference, not cloned, so the same property object appears
                            // in every page's list.
                            itemProperties.Add(item);
                        }
                    }

                    //サムネイルプロパティを追加
                    if (m_pdfThumbnailSet != null)
                    {
                        // The small and medium thumbnails are added whenever a thumbnail set
                        // exists. CloneCurrentValue gives each property its own copy of the WPF
                        // bitmap instead of the set's instance.
                        CDtThumbnail thumbnailSmall = new CDtThumbnail();
                        thumbnailSmall.Thumbnail = (ImageSource)m_pdfThumbnailSet.SmallBmp.CloneCurrentValue();

                        CDtItemProperty itemProtS = new CDtItemProperty();
                        itemProtS.CanonicalName = "CWSThumbnail_S";
                        itemProtS.Item = "Selnevel.elroVo.ThumbnailS";
                        itemProtS.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
                        itemProtS.Value = thumbnailSmall;
                        itemProtS.IsUserEditable = true;
                        itemProtS.IsSystemEditable = true;
                        itemProperties.Add(itemProtS);

                        CDtThumbnail thumbnailMedium = new CDtThumbnail();
                        thumbnailMedium.Thumbnail = (ImageSource)m_pdfThumbnailSet.MiddleBmp.CloneCurrentValue();

                        CDtItemProperty itemProtM = new CDtItemProperty();
                        itemProtM.CanonicalName = "CWSThumbnail_M";
                        itemProtM.Item = "Selnevel.elroVo.ThumbnailM";
                        itemProtM.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
                        itemProtM.Value = thumbnailMedium;
                        itemProtM.IsUserEditable = true;
                        itemProtM.IsSystemEditable = true;
                        itemProperties.Add(itemProtM);

                        // The large thumbnail property is added only when the cabinet's capability
                        // is known and does not disable large thumbnails. If either the cabinet or
                        // its capability is null, no large entry is sent.
                        if ((Cabinet != null) && (Cabinet.CabinetCapability != null) &&
                            (Cabinet.CabinetCapability.DisableLargeThumbnail == false))
                        {
                            CDtThumbnail thumbnailLarge = new CDtThumbnail();
                            thumbnailLarge.Thumbnail = (ImageSource)m_pdfThumbnailSet.BigBmp.CloneCurrentValue();

                            CDtItemProperty itemProtL = new CDtItemProperty();
                            itemProtL.CanonicalName = "CWSThumbnail_L";
                            itemProtL.Item = "Selnevel.elroVo.ThumbnailL";
                            itemProtL.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
                            itemProtL.Value = thumbnailLarge;
                            itemProtL.IsUserEditable = true;
                            itemProtL.IsSystemEditable = true;
                            itemProperties.Add(itemProtL);
                        }
                    }

                    // The return value is ignored; the outcome is read from io_resultData. The
                    // local file uploaded is the divided page file, and the parent folder comes
                    // from the navigation tree item.
                    UploadItem(Cabinet, m_targetFilePath, NavigationPaneTreeItem.ViewItem, i_destFileItem, itemProperties, false, io_resultData);
                }
                catch (Exception e)
                {
                    // Any exception escaping the property building or UploadItem becomes a Failure
                    // with MG_FLV_0019 and the fixed code 101.
                    CDtDefines.Logger.LogErrorException(e);
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));

                }
                finally
                {
                    CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("UploadPdf"), "Result = {0}", io_resultData.Result);
                }
                return DtResultLoopType.Proceed;
            }
            /// <summary>
            /// ディレクトリ(ファイル)をチェックインします。
            /// </summary>
            /// <param name="i_cabinet">キャビネット</param>
            /// <param name="i_fileItem">チェックイン対象のアイテム</param>
            /// <param name="io_resultData">結果情報。</param>
            protected DtResultLoopType CheckIn(CDtCabinet i_cabinet, CDtFileItem i_fileItem, CDtResultData io_resultData)
            {
                // UploadItem ignores this return value, so only the result data matters to
                // callers. A Break here just skips the check-in.
                DtResultLoopType result = DtResultLoopType.Proceed;

                try
                {
                    //チェックインを行う
                    if ((i_cabinet != null) && (i_cabinet.RequireCheckout))
                    {
                        // アップロードされたアイテムの詳細情報を取得する
                        CDtFileItem uploadItem = i_cabinet.GetItem(null, null, i_fileItem) as CDtFileItem;
                        // The item details are fetched first. A cancel that arrives during that
                        // fetch leaves the upload checked out and returns without checking it in.
                        if (m_command.Worker.CancellationPending)
                        {
                            result = DtResultLoopType.Break;
                            return result;
                        }

                        // The check-in only happens when the re-read item is checked out by the
                        // current user. It makes a major version with an empty comment.
                        if (uploadItem != null && uploadItem.IsMyCheckoutFile)
                        {
                            i_cabinet.CheckIn(uploadItem, DtVersionType.MAJOR_UP, string.Empty);
                        }
                    }
                    else
                    {
                        result = DtResultLoopType.Proceed;
                    }
                }
                catch (CDtDMSPropertyException ex)
                {
                    // A property error is logged and not treated as a failure, so the page still
                    // counts as uploaded. The flag is on the command and shared by all upload
                    // threads, so the warning is shown at most once per command run.
                    CDtDefines.Logger.LogErrorException(ex);

                    if (m_command.DisplayPropertyException == false)
                    {
                        m_command.DisplayPropertyException = true;
                        PropertyExceptionWarningDelegate PropertyExceptionWarningDelegate
                        = CDtMessageDataCommon.PropertyExceptionWarning;
                        if (LogicViewModel != null)
                        {
                            // The warning delegate runs through the agent on the UI thread, with
                            // the progress dialog passed as its owner.
                            LogicViewModel.Agent.Invoke(PropertyExceptionWarningDelegate, ex._ReturnCode, m_command.ProgressDialog, ex);
                            
                        }
                    }
                }
                catch (CDtItemNotFoundException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    // An item that disappears before check-in is a Failure with MG_FLV_0019.
                    // UploadItem's finally then returns Break.
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtAccessDeniedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    // A denied check-in is a Warning, and its message names the file by
                    // FileLeafName.
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0018",
                                                                                                   i_fileItem.FileLeafName,
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
                catch (CDtDMSArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    io_resultData.Result = DtResultType.Failure;
                    // A DMS argument error during check-in is a Failure with MG_FLV_0042.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0042",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }

                return result;
            }
            /// <summary>
            /// 同名ファイルが存在していた場合の処理です。
            /// </summary>
            /// <param name="i_uploadPath">アップロード対象のパス</param>
            /// <param name="i_parentFolder">親フォルダアイテム</param>
            /// <param name="i_uploadFileItem">アップロードアイテム</param>
            /// <param name="i_itemProperties">プロパティリスト</param>
            /// <param name="io_resultData">結果情報。</param>
            private DtResultLoopType uploadDuplicated(CDtCabinet i_cabinet, string i_uploadPath, IDtViewItemInfo i_parentFolder, CDtFileItem i_uploadFileItem, IList<CDtItemProperty> i_itemProperties, CDtResultData io_resultData)
            {
                // Always returns Proceed. Any failure from the check-in in the finally block is
                // carried in io_resultData instead.
                DtResultLoopType result = DtResultLoopType.Proceed;

                // 同名ファイルがあれば2から番号を付けた名前で保存する
                uint index = 2;
                // Numbering starts at 2, so the first retry uses the candidate for index 2, then
                // 3, 4 and so on. The name format itself comes from GetReproductionDestItem.
                CDtItem destItem = CDtCopyMoveCommon.GetReproductionDestItem(i_parentFolder, i_uploadFileItem, index);

                bool isComplete = false;

                try
                {
                    do
                    {
                        try
                        {
                            // Each attempt is a non-forced upload to the current candidate. Only
                            // CDtDuplicatedException causes another try. Any other exception
                            // leaves the loop, passes through the finally with isComplete false,
                            // and reaches UploadItem's catches.
                            i_cabinet.Upload(i_uploadPath, destItem, false, true, i_itemProperties, false, LogicViewModel, false, m_annotationText);

                            //リネームに成功しているのでリネームしファイルパスに移動しておく
                            string importFileName = Path.GetFileName(destItem.Location);
                            // After a success, the local page file is renamed to the stored name
                            // in its own directory, so the local file matches the uploaded item.
                            // File.Move fails when the target exists, so an existing file there is
                            // deleted first.
                            string destFilePath = Path.Combine(Path.GetDirectoryName(i_uploadPath), importFileName);

                            if (File.Exists(destFilePath))
                            {
                                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "DeleteFile:{0} at {1}", destFilePath, GetType().Name + "." + CIwLogger.GetMethodName("uploadDuplicated"));
                                File.Delete(destFilePath);
                            }
                            CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "MoveFile:{0} -> {1} at {2}", i_uploadPath, destFilePath, GetType().Name + "." + CIwLogger.GetMethodName("uploadDuplicated"));
                            try
                            {
                                // A path-too-long error on the local rename is only logged. The
                                // upload itself has succeeded, so isComplete is still set to true.
                                File.Move(i_uploadPath, destFilePath);
                            }
                            catch (PathTooLongException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                            isComplete = true;
                        }
                        catch (CDtDuplicatedException)
                        {
                            
                            // The counter is a uint and rises until an upload succeeds. There is
                            // no upper limit other than the cabinet accepting a name.
                            index++;

                            destItem = CDtCopyMoveCommon.GetReproductionDestItem(i_parentFolder, i_uploadFileItem, index);

                           
                        }
                    } while (isComplete == false);

                    // The finally block runs after this return, so check-in and the re-fetch
                    // happen before the caller sees the result.
                    return result;
                }
                finally
                {
                    // Check-in and re-fetch run only after a successful upload. When an exception
                    // ends the loop, nothing here runs.
                    if (isComplete)
                    {
                        // The uploaded item is rebuilt from the renamed candidate's location.
                        // getItemAndProperties then stores the re-fetched item as UploadFileItem.
                        CDtFileItem uploadFileItem = CDtCommonDataUtility.CreateFileItem(destItem.Location);
                        if (uploadFileItem != null)
                        {
                            //チェックインの必要があれば行う
                            CheckIn(i_cabinet, uploadFileItem, io_resultData);
                            //アップロード後処理としてアイテムを取得し直す
                            getItemAndProperties(i_cabinet, uploadFileItem, i_itemProperties);
                        }
                    }
                }
            }
            /// <summary> 
            /// アップロードしたアイテムをプロパティ付きで取得し直します。
            /// </summary>
            /// <param name="i_cabinet">キャビネット</param>
            /// <param name="i_uploadFileItem">アップロードしたアイテム</param>
            /// <param name="i_itemProperties">プロパティリスト</param>
            private void getItemAndProperties(CDtCabinet i_cabinet, CDtFileItem i_uploadFileItem, IList<CDtItemProperty> i_itemProperties)
            {
                // When the cabinet references files directly and shares locations, the properties
                // are split. Text-like entries are re-attached after the fetch, and the rest are
                // handed to GetItem. Otherwise the item is simply re-read with the cabinet's
                // extension properties.
                if ((i_cabinet != null) && (i_cabinet.FileDirectReference) && (i_cabinet.AcceptLocationSharing))
                {
                    //場所連携の時はプロパティ/サムネイルは再取得する
                    // EvaluatedItemには、アップロード前までに取得で済ませた、ENTERTIME、LASTMODTIME、SIZE、VERSIONを格納する。
                    // 再取得する項目は、EvaluatedItemには格納させないようにする。
                    IList<CDtItemProperty> evaluatedItems = new List<CDtItemProperty>();
                    // AdditionalItemには、サムネイルそのバイナリデータをはじめ、
                    // 追加もしくは再取得するプロパティを格納する。
                    IList<CDtItemProperty> additionalItems = new List<CDtItemProperty>();
                    //CDtItemPropertyはclone可能
                    foreach (CDtItemProperty item in i_itemProperties)
                    {
                        // Note text, the annotation flag and the page count are treated as text to
                        // re-attach. Everything else, including the thumbnail entries built in
                        // UploadPdf, goes to the evaluated list passed to GetItem.
                        if ((DtTextType.Note.Equals(item.TextType)) || ("Selnevel.elroVo.HasAnnotation".Equals(item.Item)) || ("Selnevel.elroVo.TotalPages".Equals(item.Item)))
                        {
                            //テキスト
                            CDtItemProperty textItem = item.CloneExceptValue();
                            // The clone has no value, so the value is copied back. The entries
                            // here are new property objects, but their Value references the same
                            // object as the source list.
                            textItem.Value = item.Value;
                            additionalItems.Add(textItem);
                        }
                        else
                        {
                            //テキスト以外なら
                            CDtItemProperty otherItem = item.CloneExceptValue();
                            otherItem.Value = item.Value;
                            evaluatedItems.Add(otherItem);
                        }

                    }

                    //リストに要素が無ければnullをセットする
                    if (evaluatedItems.Count == 0)
                    {
                        // An empty evaluated list is passed as null rather than as an empty
                        // collection.
                        evaluatedItems = null;
                    }

                    //get直し
                    m_uploadFileItem = i_cabinet.GetItem(evaluatedItems, null, i_uploadFileItem) as CDtFileItem;

                    //追加分はテキスト情報
                    foreach (CDtItemProperty item in additionalItems)
                    {
                        // The text entries are appended to the freshly fetched item's
                        // ExtendProperties.
                        m_uploadFileItem.ExtendProperties.Add(item);
                    }
                }
                else
                {
                    //拡張プロパティを指定して取得し直す
                    m_uploadFileItem = i_cabinet.GetItem(i_cabinet.ExtensionProperties, null, i_uploadFileItem) as CDtFileItem;
                }
            }
        }

        /// <summary>
        /// プレビューキャンセル用デリゲート
        /// </summary>
        /// <param name="i_viewItemInfo">対象アイテム</param>
        private delegate void CancelPreviewDelegate(IDtViewItemInfo i_viewItemInfo);

        #region private定数

        /// <summary>
        /// PageCnt
        /// </summary>
        private int m_pageCnt = 0;

        /// <summary>
        /// PDF全ページ数
        /// </summary>
        private int m_totalPages = 0;

        /// <summary>
        /// 分割ファイルパスの格納
        /// </summary>
        private string m_dividePath = string.Empty;

        // コピー対象のPDF
        private IDtDesktopDocumentModelWrapper m_sourceDocumentModelWrapper = null;

        /// <summary>
        /// キャッシュファイルパス
        /// </summary>
        private string m_cacheFile;

        /// <summary>
        /// 署名付きページが検出されたことを伝えるメッセージを表示したかどうか。
        /// </summary>
        private bool m_isDisplaySignatureMessage = false;

		//Annotation情報
        private string m_annotationText = string.Empty;

        /// <summary>
        /// PdfThumbnailSetキャッシュ
        /// </summary>
        private CDtPDFThumbnailSet m_pdfThumbnailSet = null;

        /// <summary>
        /// Per-page fields: ControlPdf sets them, and the worker loop reads them into the upload
        /// thread, then resets them. m_pageCnt is the 0-based index of the next page to export,
        /// m_totalPages comes from openPdf, and m_dividePath is the last exported page file. The
        /// calls must run in the order ControlPdf, construct the thread, then reset.
        /// </summary>
        private bool m_hasAnnotation = false;

        #endregion private定数

        #region ResultData.
        /// <summary>
        /// アップロード中にコピーダイアログを表示するかどうか
        /// </summary>
        protected override bool IsShowCopyDialogBetweenUpload
        {
            get { return false; }
        }

        /// <summary>
        /// ResultData.
        /// </summary>
        private CDtResultData m_uplaodResultData = new CDtResultData();

        /// <summary>
        /// チェックアウトキャンセルを行うかどうか
        /// </summary>
        protected override bool IsDoCheckoutCancel
        {
            get { return false; }
        }

        /// <summary>
        /// チェックアウトをエラーとするかどうか
        /// </summary>
        protected override bool IsCheckoutError
        {
            // Checkout counts as an error exactly when the IsReservedOnePageUnitDivideFile system
            // setting is off. That makes it the inverse of the reservation setting used below.
            get { return !CDtUserSettings.SystemSettingXmlDocument.IsReservedOnePageUnitDivideFile; }
        }
        /// <summary>
        /// 元ファイルの予約種別
        /// </summary>
        protected override DtReservedType ReservedFileType
        {
            // With the setting on, the source is reserved for deletion only. With it off,
            // NotReserved is returned, and the worker then always copies the delete result into
            // its final result.
            get
            {
                DtReservedType reservedFileType = DtReservedType.DeleteOnly;

                if (!CDtUserSettings.SystemSettingXmlDocument.IsReservedOnePageUnitDivideFile)
                {
                    reservedFileType = DtReservedType.NotReserved;
                }

                return reservedFileType;
            }
        }

        /// <summary>
        /// UploadResultData を取得します。
        /// </summary>
        internal CDtResultData UploadResultData
        {
            get
            {
                // Shared by all upload threads. Each thread checks it before uploading and copies
                // its own Failure into it. The worker reads it only after every done event has
                // been set.
                return m_uplaodResultData;
            }
        }
        #endregion ResultData.

        /// <summary>
        /// 分割コマンドコンストラクタ
        /// </summary>
        public CDtPdfOnePageDivideCommand(CDtLogicViewModel i_logicViewModel,
                                CDtCommandParameter i_commandParameter,
                                CDtTreeItemViewModel i_navigationTreeItem, 
                                CDtFileItemWrapper i_fileItemWrapper)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_fileItemWrapper)
        {
        }

        /// <summary>
        /// コマンドの実行
        /// </summary>
        public override void Execute()
        {
            // Execute only sets up the dialog and starts the worker, then returns. The splitting
            // and uploading happen in doPdfOnePageDividedWorkEventHandler on the background
            // thread.
            try
            {
                CDtDefines.Logger.LogPerformanceStart("PdfOnePageDivideCommand");
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
                //取込中ダイアログを表示する
                object[] pDialogParam =
                {
                    null, null,
                    new RoutedEventHandler(CopyDialogCancelButtonClickEventHandler), // キャンセルボタンコールバック
                    Worker,
                    CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0012") // プログレスバーの下に表示する文字列
                };

                // The dialog is owned by the agent's owner window. The parameter array carries the
                // cancel handler, the worker and the text shown under the progress bar.
                CDtDialogData dialogData = new CDtDialogData(
                    LogicViewModel.Agent.OwnerWindow,
                    CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0013"), null, pDialogParam);

                // The dialog is created here, but the worker shows it later through
                // ShowCopyDialog, after the cache file is resolved.
                ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(
                    typeof(CDtCopyDialog), dialogData);

                // All three handlers are attached before RunWorkerAsync, so progress and
                // completion events from the run are delivered.
                Worker.ProgressChanged += ProgressChangedEventHandler;
                Worker.RunWorkerCompleted += CompletedEventHandler;
                Worker.DoWork += doPdfOnePageDividedWorkEventHandler;
                Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Execute"));
            }
        }

        /// <summary>
        /// PDF操作用メソッド
        /// </summary>
        /// <param name="i_viewItemInfo">選択中アイテム</param>
        /// <param name="io_resultData">結果情報</param>
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            // The worker passes the same result object for every page, so a failure on one page
            // stays visible for the rest of the run.
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (i_viewItemInfo == null)
            {
                i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
            }

            //ループ制御
            DtResultLoopType loopResult = DtResultLoopType.Proceed;

            // The function name is built once and reused by the log lines below.
            string functionName = GetType().Name + "." + CIwLogger.GetMethodName("ControlPdf");

            try
            {
                // プレビューのキャンセル
                requestCancelPreview(i_viewItemInfo);
                // PDFコマンド処理中の設定を行う
                LogicViewModel.Agent.PreviewHelper.SetPdfCommandExecuting(i_viewItemInfo, true);

                //分割ファイルの出力先パスを取得する
                string exportFileName = string.Empty ;
                // The file name is built from the cache file and the 1-based page number, with the
                // digit count of the total as the last argument. For 12 pages and m_pageCnt 0,
                // page number 1 is passed with width 2.
                exportFileName = GetDividedFilePath(m_cacheFile, m_pageCnt + 1, null, m_totalPages.ToString(CultureInfo.InvariantCulture).Length);

                ((BackgroundWorker)Worker).ReportProgress(0, Path.GetFileName(exportFileName));

                //指定ページをファイルに出力する
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "IDtDesktopDocumentModelWrapper:ExportFile {0} at {1}", m_pageCnt, functionName);
                // Exports a single page, using the 0-based m_pageCnt, into its own file.
                m_sourceDocumentModelWrapper.ExportFile(exportFileName, new List<int>() { m_pageCnt });

                //ページのサムネイル取得
                //小/中/大サムネイルをここで生成する
                if (Cabinet != null && Cabinet.CabinetCapability != null && (Cabinet.CabinetCapability.ThumbnailManagement & DtAccessibility.Settable) == DtAccessibility.Settable)
                {
                    // Thumbnails are made only when the cabinet reports thumbnail management as
                    // Settable. They are generated on the UI thread through Agent.Invoke. An
                    // exception is captured in the closure and rethrown on the worker thread, so
                    // the catches below handle it.
                    Exception ex = null;

                    Action action = delegate {
                        try
                        {
                            // The result is stored in the command field, and the worker loop hands
                            // it to this page's upload thread.
                            m_pdfThumbnailSet = CDtPdfCommandBase.GetThumbnailSet(m_sourceDocumentModelWrapper, m_pageCnt, Cabinet);
                        }
                        catch (Exception e)
                        {
                            ex = e;
                        }
                    };
                    LogicViewModel.Agent.Invoke(action);
                    if (ex != null)
                    {
                        throw ex;
                    }
                }

                //Annnotation情報を取得
                m_hasAnnotation = m_sourceDocumentModelWrapper.HasAnnotations(m_pageCnt);
                // The annotation text is read only when the page has annotations. Otherwise it
                // keeps the empty value the worker loop resets it to after each page.
                if (m_hasAnnotation)
                {
                    StringCollection annotationTextList = m_sourceDocumentModelWrapper.GetAnnotationTextList(m_pageCnt);
                    // The page's annotation strings are converted into the single text that
                    // becomes the Note property.
                    m_annotationText = CDtCabinetPropertyCommon.ConvertAnnotationStrings(annotationTextList);
                }

                //署名付きページ有りの確認
                if (!m_isDisplaySignatureMessage && m_sourceDocumentModelWrapper.HasSignatures(m_pageCnt))
                {
                    //初回、メッセージを表示する。
                    LogicViewModel.Agent.Invoke(DispatcherPriority.Normal,
                                            new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox),
                                            ProgressDialog,
                                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0176"));

                    //一回メッセージを表示したので、表示しないようにフラグを立てる。
                    m_isDisplaySignatureMessage = true;
                }

                //リストに保存
                m_dividePath = exportFileName;
                //アップロードファイルパスとして登録
                TargetFilePathList.Add(exportFileName);
                
                //ページ+1
                m_pageCnt++;

                //最終ページまで出力したら閉じる
                if (m_pageCnt == m_totalPages)
                {
                    // After the last page the document is closed, disposed and set to null. The
                    // later documentDispose and Dispose calls then see null, and m_pageCnt equals
                    // m_totalPages. The signature notice above is shown once per command because
                    // of m_isDisplaySignatureMessage.
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "IDtDesktopDocumentModelWrapper:Close at {0}", functionName);
                    m_sourceDocumentModelWrapper.Close();
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "IDtDesktopDocumentModelWrapper:Dispose at {0}", functionName);
                    m_sourceDocumentModelWrapper.Dispose();
                    m_sourceDocumentModelWrapper = null;
                    // 当該ファイルを編集アプリで編集中でない場合のみ、キャッシュを削除
                    if (!LogicViewModel.EditorProcessManager.GetIsEditorOpened(i_viewItemInfo.IdLocation, m_cacheFile))
                    {
                        // The cache copy is deleted only when no editor has the file open.
                        File.Delete(m_cacheFile);
                    }
                }
            }
            catch (CDtNeedPasswordException ex)
            {
                //N0147:パスワード付きファイルを取込もうとした場合
                CDtDefines.Logger.LogErrorException(ex);

                // A password-protected source stops the split with MG_FLV_0207.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0207",
                                                                                               CDtBrowserErrorCodeManager.
                                                                                                   Instance.
                                                                                                   GetProperty(ex._ReturnCode));
            }
            catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // When the inner API error is permission denied, it is reported with MG_FLV_0207
                // and the inner return code. Any other API error gets MG_FLV_0121.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                //N0146:暗号化されたPDFを取り込もうとした場合
                var innerException = ex.InnerException as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                if ((innerException != null) && (IwErrorCode.DalviniaErrorPermissionDenied.Equals(innerException.ErrorCode)))
                {
                    
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0207",
                                                                                               CDtBrowserErrorCodeManager.
                                                                                                   Instance.
                                                                                                   GetProperty(innerException._ReturnCode));
                }
                else
                {
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0121",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                // Path-too-long during export uses MG_FLV_0093 with the fixed code 041.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093",
                                                                                              CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Any other failure while exporting a page uses MG_FLV_0121 with code 011.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0121",
                                                                                              CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                // Any result other than Success ends the page loop, including a Cancel result. The
                // checkout is then cancelled if one was taken, and a failed cancel is only logged.
                if (!DtResultType.Success.Equals(io_resultData.Result))
                {
                    loopResult = DtResultLoopType.Break;
                    if (CheckOutFlg)
                    {
                        CDtResultData cancelResultData = DoCheckoutCancel();
                        if (DtResultType.Failure.Equals(cancelResultData.Result))
                        {
                            CDtDefines.Logger.LogError("FileCheckOutCancel Error");
                        }
                    }

                }

                // Pdfコンバート処理中の設定解除を行う
                LogicViewModel.Agent.PreviewHelper.SetPdfCommandExecuting(i_viewItemInfo, false);
            }

            // Returns Proceed only when the shared result is still Success after this page.
            return loopResult;
        }

        /// <summary>
        /// Itemsの更新
        /// </summary>
        /// <param name="i_updateItems">ファイルリスト</param>
        /// <param name="i_doUpdateEmphasisState">強調更新フラグ</param>
        /// <param name="io_resultData">結果情報</param>
        protected override void UpdateViewItemInfoList(IList<CDtItem> i_updateItems
            , bool i_doUpdateEmphasisState, CDtResultData io_resultData)
        {
            // Only items whose folder equals the navigation item's address (compared
            // case-insensitively) are added to the list. Items that are not file items are
            // skipped.
            if (io_resultData == null)
            {
                io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
            }

            if (i_updateItems == null)
            {
                CDtDefines.Logger.LogWarning("i_updateItems is null.");
                return;
            }

            IList<IDtViewItemInfo> itemList = new Collection<IDtViewItemInfo>();

            foreach (CDtItem updateItem in i_updateItems)
            {
                // The separator flag from the navigation address is passed along, so the folder
                // path is built in the same form before the comparison.
                if (CDtBrowserPathUtility.GetFolderPath(updateItem.Location, CDtBrowserPathUtility.EndsWithSeparator(NavigationTreeItem.ViewItem.Address)).Equals(NavigationTreeItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                {
                    //Fileの場合のみ
                    CDtFileItem fileItem = updateItem as CDtFileItem;
                    if (fileItem != null)
                    {
                        // Each matching file item is wrapped with the command's thumbnail request
                        // and cabinet before it is added to the list.
                        CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, ThumbnailsRequest, Cabinet, false);

                        // 追加するItemをリストに格納
                        itemList.Add(fileItemWrapper);
                    }
                }
            }

            // 一覧にアイテムを追加する
            if (io_resultData.Result == DtResultType.Success)
            {
                // When the incoming result has already failed, a fresh result object is used for
                // the insert. That way the insert cannot overwrite the recorded failure.
                InsertItems(itemList, io_resultData);
            }
            else
            {
                InsertItems(itemList, new CDtResultData());
            }

            // Setting this flag marks the file list view as changed by this command.
            IsUpdateFileListView = true;

            //一覧上のIDtViewItemInfoのEmphasisStateを更新
            if (i_doUpdateEmphasisState == true)
            {
                foreach (IDtViewItemInfo fileItemWrapper in itemList)
                {
                    CDtFileItemWrapper fileItemInfo = fileItemWrapper as CDtFileItemWrapper;
                    if (fileItemInfo != null)
                    {
                        //Update
                        CDtMonitorTargetUpdate.UpdateEmphasisState(LogicViewModel, NavigationTreeItem, fileItemInfo, true);

                        if (io_resultData.Result == DtResultType.Success)
                        {
                            // Emphasis and file info are updated only for the wrapped items just
                            // inserted. A failed incoming result again gets a fresh result object.
                            ViewItemInfoList.UpdateFileInfo(fileItemInfo, io_resultData);
                        }
                        else
                        {
                            ViewItemInfoList.UpdateFileInfo(fileItemInfo, new CDtResultData());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="disposing">マネージリソースを解放する場合はtrue</param>
        protected override void Dispose(bool disposing)
        {
            // After the base cleanup, the document wrapper is disposed if it is still held. It is
            // already null when ControlPdf reached the last page.
            base.Dispose(disposing);
            if (disposing)
            {
                if (m_sourceDocumentModelWrapper != null)
                {
                    m_sourceDocumentModelWrapper.Dispose();
                }
            }
        }

        /// <summary>
        /// コマンド
        /// </summary>
        private void doPdfOnePageDividedWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            // DoWorkのサブスレッドで作成したビューモデル・Modelのリソース開放は
            // デストラクタやコンテキストに依存したらNG
            // 本メソッド内で作成したビューモデル・Modelはここで開放すること

            CDtResultData result = new CDtResultData();
            // The steps run in this order: check the cache, prepare, open the PDF, then loop over
            // pages exporting and queueing uploads. After that come the checkout cancel, the wait
            // for all threads, the thumbnail assignment, deletion of the source and the monitor
            // update. Every early return still goes through the finally block.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("doPdfOnePageDividedWorkEventHandler"));

                // PreviewPaneの表示存在有無確認
                if (Visibility.Visible.Equals(LogicViewModel.Agent.Browser.PreviewPaneVisibility))
                {
                    // 事前にキャッシュの生成日時を確認する
                    result = CheckCacheDateTime();
                    // The cache date is checked only while the preview pane is visible. Any result
                    // other than Success ends the handler here.
                    if (!DtResultType.Success.Equals(result.Result))
                    {
                        // 上記以下は処理を行わない
                        return;
                    }
                }

                // Preparation must succeed before the source is loaded.
                result = PrepareControlPdf();
                if (!DtResultType.Success.Equals(result.Result))
                {
                    return;
                }

                // Set when an earlier page's thread has reported Failure. It stops further
                // queueing.
                bool uploadError = false;

                //ループ制御
                DtResultLoopType loopResult = DtResultLoopType.Proceed;

                //選択中アイテム
                CDtFileItemWrapper filePropertyObj = TargetViewItemInfoList[0] as CDtFileItemWrapper;

                // Only the first selected item is split. Its cache file path is what openPdf opens
                // and ControlPdf exports from.
                m_cacheFile = Cabinet.GetNewCacheFile(filePropertyObj, false);

                //ファイルロードなどの事前処理終了後にキャンセルボタンを表示する
                LogicViewModel.Agent.BeginInvoke(new ShowBrowserDialogDelegate(ShowCopyDialog));

                // アップロードアイテムの取得
                IList<CDtItemProperty> itemProperties = GetUpdateFileItemProperties(filePropertyObj);

                //IDtDesktopDocumentModelWrapperの初期化
                loopResult = openPdf(result);
                // The loop result from openPdf is not used; only the result data decides. A
                // general exception that openPdf rethrows reaches this handler's last catch, which
                // replaces the message with MG_FLV_0019 and code 001.
                if (!DtResultType.Success.Equals(result.Result))
                {
                    return;
                }

                //取込用Category造成クラス
                CDtCategoryImporter importer = null;
                // The thread objects are kept so their results and uploaded items can be read
                // after all done events are set.
                IList<CDtUploadThread> threads = new List<CDtUploadThread>();

                // 各スレッドを終了を示すシグナルを作成する
                IList<ManualResetEvent> doneEvents = new List<ManualResetEvent>();

                // 各ページ毎にスレッドを起動する
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "launching {0} thread...", m_totalPages);
                // pageCount and m_pageCnt both start at 0 and advance together while ControlPdf
                // succeeds. ControlPdf reads the field, not this loop variable.
                for (int pageCount = 0; pageCount < m_totalPages; pageCount++)
                {
                    if (Worker.CancellationPending)
                    {
                        // A cancel before a page is exported marks the result Cancel and stops
                        // queueing. Pages already queued still run and are waited for.
                        result.Result = DtResultType.Cancel;
                        loopResult = DtResultLoopType.Break;
                        break;
                    }

                    //前回までのアップロード処理でエラーがあった場合は中断
                    for (int i = 0; i < pageCount; i++)
                    {
                        // Only threads that already exist are scanned. A thread that is still
                        // running may not have written its result yet, so a failure might only be
                        // noticed on a later iteration, or by the UploadResultData check inside
                        // each thread.
                        if (threads.Count <= i)
                        {
                            break;
                        }

                        if (DtResultType.Failure.Equals(threads[i].ResultData.Result))
                        {
                            // The result object is replaced by the failing thread's own result, so
                            // that page's error becomes the handler's outcome.
                            result = threads[i].ResultData;
                            uploadError = true;
                            break;
                        }
                    }

                    if (uploadError)
                    {
                        CDtDefines.Logger.LogWarning("Failure Break pageCount:{0}", pageCount);
                        break;
                    }

                    // ページを分割出力する
                    loopResult = ControlPdf(filePropertyObj, result);

                    // A ControlPdf failure stops queueing. The shared result already holds that
                    // failure.
                    if (DtResultLoopType.Break.Equals(loopResult))
                    {
                        CDtDefines.Logger.LogWarning("ControlPdf Failure Break pageCount:{0}", pageCount);
                        break;
                    }

                    //アップロード先のアイテム
                    CDtFileItem uploadFileItem = null;
                    // Library cabinets upload into an item built from the navigation folder, and
                    // one importer is created lazily and shared by all threads. Other cabinets
                    // keep the source address up to its last slash and add the page file name. For
                    // example, cab/folder/doc.pdf with page file p.pdf gives cab/folder/p.pdf.
                    if ((Cabinet != null) && (Cabinet.IsThereforeLibrary))
                    {
                        uploadFileItem = CDtCommonDataUtility.CreateCategoryImportFileItem(NavigationTreeItem.ViewItem);

                        if (importer == null)
                        {
                            importer = new CDtCategoryImporter(Cabinet as CDtCategory,
                                                                           LogicViewModel.Agent.OwnerWindow.Dispatcher, 
                                                                           new CDtBrowserDialogOwnerWindowInfo(ProgressDialog));
                        }
                    }
                    else
                    {
                        //元ファイルのアドレスからファイル名部分を抜いて、末尾に分割されたファイル名を追加する
                        uploadFileItem = CDtCommonDataUtility.CreateFileItem(filePropertyObj.Address.Remove(filePropertyObj.Address.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1) + Path.GetFileName(m_dividePath));
                    }
                    
                    //ManualResetEvent
                    ManualResetEvent doneEvent = new ManualResetEvent(false);
                    // Each event starts unset, and only the page's upload thread sets it.
                    doneEvents.Add(doneEvent);

                    // The thread takes a snapshot of this page's path, annotation flag, annotation
                    // text and thumbnails, together with a fresh result object. The fields are
                    // cleared just below, so the snapshot must be taken first.
                    CDtUploadThread uploadThread = new CDtUploadThread(this, doneEvent, m_dividePath, new CDtResultData(), filePropertyObj, uploadFileItem, itemProperties, m_hasAnnotation, m_annotationText, m_pdfThumbnailSet);
                    // These setters must run before QueueUserWorkItem, because UploadPdf reads
                    // them as soon as the thread starts.
                    uploadThread.Cabinet = Cabinet;
                    uploadThread.LogicViewModel = LogicViewModel;
                    uploadThread.NavigationPaneTreeItem = NavigationTreeItem;
                    uploadThread.CategoryImporter = importer;
                    threads.Add(uploadThread);

                    // アップロードスレッドを実行する
                    ThreadPool.QueueUserWorkItem(uploadThread.ThreadPoolCallback, pageCount);

                    // ControlPdf appends each page's path. Clearing the list here keeps at most
                    // one path in it between iterations.
                    TargetFilePathList.Clear();

                    //アノテーションPageをクリア
                    m_hasAnnotation = false;
                    // The per-page fields are reset so the next page starts empty. ControlPdf sets
                    // the annotation text only when the page has annotations.
                    m_annotationText = string.Empty;
                    m_dividePath = string.Empty;

                    // Clearing the thumbnail set means a page for which no set is generated sends
                    // no thumbnails.
                    m_pdfThumbnailSet = null;
                }

                ((BackgroundWorker)Worker).ReportProgress(0, true);

                // アップロード後の終了処理
                if (CheckOutFlg)
                {
                    // The checkout is cancelled once all pages are queued, before waiting. A
                    // failed cancel becomes the handler's result.
                    CDtResultData cancelResultData = DoCheckoutCancel();
                    if (DtResultType.Failure.Equals(cancelResultData.Result))
                    {
                        result = cancelResultData;
                    }
                }

                // 全スレッドの終了待ち
                foreach (ManualResetEvent doneEvent in doneEvents)
                {
                    // Waits on each event in turn with no timeout. Every upload thread sets its
                    // event in a finally block.
                    doneEvent.WaitOne();
                }

                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "All thread are complete.");

                // Only successful threads with an uploaded item are collected. Thumbnails are
                // assigned on the UI thread, and the large one comes from BigBmp or is derived
                // from the medium one when large thumbnails are disabled.
                foreach (CDtUploadThread uploadThread in threads)
                {
                    if (DtResultType.Success.Equals(uploadThread.ResultData.Result) && uploadThread.UploadFileItem != null)
                    {
                        Action action = delegate
                        {
                            //アップロードしたアイテムにサムネイルを設定する
                            if (uploadThread.PdfThumbnailSet != null)
                            {
                                CDtThumbnail thumbnailSmall = new CDtThumbnail();
                                thumbnailSmall.Thumbnail = (ImageSource)uploadThread.PdfThumbnailSet.SmallBmp.CloneCurrentValue();

                                // サムネイル小
                                uploadThread.UploadFileItem.ThumbnailS = thumbnailSmall;

                                CDtThumbnail thumbnailMedium = new CDtThumbnail();
                                thumbnailMedium.Thumbnail = (ImageSource)uploadThread.PdfThumbnailSet.MiddleBmp.CloneCurrentValue();

                                // サムネイル中
                                uploadThread.UploadFileItem.ThumbnailM = thumbnailMedium;

                                CDtThumbnail thumbnailLarge = new CDtThumbnail();

                                // When the cabinet or its capability is null, the large thumbnail
                                // is converted from the medium one instead of being read from
                                // BigBmp.
                                if ((Cabinet != null) && (Cabinet.CabinetCapability != null) &&
                                    (Cabinet.CabinetCapability.DisableLargeThumbnail == false))
                                {
                                    //サムネイル大
                                   thumbnailLarge.Thumbnail = (ImageSource)uploadThread.PdfThumbnailSet.BigBmp.CloneCurrentValue();
                                }   else {
                                    //M->Lを作成する
                                    ConvertThumbnailMidiumToLarge(thumbnailMedium,
                                                                  thumbnailLarge);
                                }

                                // サムネイル大
                                uploadThread.UploadFileItem.ThumbnailL = thumbnailLarge;
                            }
                        };
                        //表示スレッドで実行
                        LogicViewModel.Agent.Invoke(action);

                        // Successful uploads are added to both lists even when another page
                        // failed. The check below then returns before the source is deleted.
                        UploadedItemList.Add(uploadThread.UploadFileItem);
                        UploadFilePathList.Add(uploadThread.UploadFileItem.Location);
                    }
                }
                // Any failure recorded by an upload thread ends the handler here. The source is
                // not deleted and the monitor is not updated.
                if(!DtResultType.Success.Equals(UploadResultData.Result))
                {
                    result.SetResultData(UploadResultData);
                    return;
                }

                // A cancel requested during the uploads marks the result Cancel and prevents the
                // source from being deleted.
                if (Worker.CancellationPending)
                {
                    result.Result = DtResultType.Cancel;
                    loopResult = DtResultLoopType.Break;
                }

                //元ファイルを削除する
                if (DtResultLoopType.Proceed.Equals(loopResult))
                {
                    // The source is deleted only when every page went through (Proceed). Its
                    // result replaces the handler's result when the delete failed, or whenever
                    // ReservedFileType is NotReserved.
                    CDtResultData deleteResult = DeleteFile();
                    if (!DtResultType.Success.Equals(deleteResult.Result)||ReservedFileType.Equals(DtReservedType.NotReserved))
                    {
                        result.SetResultData(deleteResult);
                    }
                }
                
                // アップロードしたファイルパスのリストを渡して新着を更新する
                if (UploadFilePathList.Count > 0)
                {
                    // New-arrival monitoring is told about every uploaded location as an addition.
                    CDtMonitorTargetUpdate.UpdateDocumentMonitorWindow(LogicViewModel,
                                                                       CommandParameter.BrowserType,
                                                                       UploadFilePathList,
                                                                       DtNewArrivalUpdateDataTypes.Add);
                }
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                // Path-too-long errors here map to MG_FLV_0093 with code 051, which keeps them
                // apart from the same error inside ControlPdf or openPdf.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093",
                                                                                   CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                // Other IO errors map to MG_FLV_0045 with code 061, and the .NET access error
                // below maps to code 071.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045",
                                                                                   CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010",
                                                                                   CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
            }            
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Warning;

                CDtMessageData data = null;
                // The message is chosen the same way as in UploadItem: a positive version-comment
                // limit selects MG_FLV_0094, otherwise the folder and file name limits build
                // MG_FLV_0049.
                if (ex.VersionCommentMaxLength > 0)
                {
                    data = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0094",
                                                                         ex.VersionCommentMaxLength,
                                                                         CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                else
                {
                    data = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength,
                                                                         ex.FileNameMaxLength,
                                                                         CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                result.ErrorMessageData = data;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093",
                                                                                   CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Warning;
                result.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidVersionCommentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Warning;
                result.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Warning;
                result.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185",
                                                                                        CDtBrowserErrorCodeManager.
                                                                                        Instance.
                                                                                        GetProperty(
                                                                                            ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // The common-error helper fills in the message for any remaining CIwException.
                result.Result = DtResultType.Failure;
                // アップロード時、ダウンロード時、いずれかの共通エラーを含むエラーメッセージの取得処理。
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, result, Cabinet);
            }
            catch (System.Net.WebException ex)
            {
                //iWDTサーバ通信中にCWS通信不可エラーが起こった場合の処理
                CDtDefines.Logger.LogErrorException(ex);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                                                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally
            {
                // The document is disposed even on early returns; the wrapper is null if
                // ControlPdf closed it at the last page. MainFinally then runs, and the result is
                // set as e.Result for the completion handler.
                CDtPdfCommandBase.documentDispose(m_sourceDocumentModelWrapper, result);
                MainFinally(result);

                e.Result = result;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("doPdfOnePageDividedWorkEventHandler"), "Result = {0}", result.Result);
            }
        }

        /// <summary>
        /// 指定したアイテムをオープンします。
        /// </summary>
        /// <param name="io_resultData">結果情報。</param>
        private DtResultLoopType openPdf(CDtResultData io_resultData)
        {
            // Creates and opens the document wrapper on the cache file, rejects files that are not
            // viewable or have a single page, and stores the page count in m_totalPages.
            string functionName = GetType().Name + "." + CIwLogger.GetMethodName("openPdf");

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(functionName);
                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }


                m_sourceDocumentModelWrapper = CDtDesktopDocumentModelWrapperCreator.CreateInstance();
                m_sourceDocumentModelWrapper.DocumentFilePath = m_cacheFile;
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "IDtDesktopDocumentModelWrapper:Open {0} at {1}", m_cacheFile, functionName);
                // Open can raise the password and API exceptions handled below.
                m_sourceDocumentModelWrapper.Open();

                // The check runs only when an open state exists. A document without View authority
                // is refused as a Warning with MG_FLV_0368.
                if ((m_sourceDocumentModelWrapper.OpenState != null) &&
                    (!(m_sourceDocumentModelWrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.View))))
                {
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Warning;
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0368",
                                                                                  CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
                    return DtResultLoopType.Break;
                }

                // The reader extension and PDF/A information are removed from the opened document
                // before any page is exported.
                if (m_sourceDocumentModelWrapper.HasPdfReaderExtension)
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "IDtDesktopDocumentModelWrapper:RemoveReaderExtension {0}", functionName);
                    m_sourceDocumentModelWrapper.RemoveReaderExtension();
                }

                if (m_sourceDocumentModelWrapper.IsCompliantWithPdfA)
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "IDtDesktopDocumentModelWrapper:RemovePDFAInfo {0}", functionName);
                    m_sourceDocumentModelWrapper.RemovePDFAInfo();
                }
                
                // This count bounds the worker's page loop and decides when ControlPdf closes the
                // document.
                m_totalPages = m_sourceDocumentModelWrapper.GetTotalPage();
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "IDtDesktopDocumentModelWrapper:GetTotalPage at {0}", m_totalPages, functionName);

                //1ページの場合は実行不可
                if (m_totalPages == 1)
                {
                    // Only a count of exactly 1 is refused. A count of 0 would pass, and the page
                    // loop would then run no iterations.
                    io_resultData.Result = DtResultType.Failure;
                    io_resultData.ErrorType = DtResultErrorType.Error;
                    //N0688:すでに1ページしかないアイテムをページ毎に分割しようとした場合。
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0197",
                                                                                     CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                    return DtResultLoopType.Break;
                }
            }
            catch (CDtNeedPasswordException ex)
            {
                //N0147:パスワード付きファイルを取込もうとした場合
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0207",
                                                                                               CDtBrowserErrorCodeManager.
                                                                                                   Instance.
                                                                                                   GetProperty(ex._ReturnCode));
            }
            catch (CDtWrongPasswordException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // A wrong password is reported with the same message as a missing one.
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0207",
                                                                                               CDtBrowserErrorCodeManager.
                                                                                                   Instance.
                                                                                                   GetProperty(ex._ReturnCode));
            }
            catch (Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                //N0146:暗号化されたPDFを取り込もうとした場合
                var innerException = ex.InnerException as Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
                // As in ControlPdf, a permission-denied inner API error selects MG_FLV_0207, and
                // any other API error selects MG_FLV_0121.
                if ((innerException != null) && (IwErrorCode.DalviniaErrorPermissionDenied.Equals(innerException.ErrorCode)))
                {
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0207",
                                                                                               CDtBrowserErrorCodeManager.
                                                                                                   Instance.
                                                                                                   GetProperty(innerException._ReturnCode));
                }
                else
                {
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0121",
                                                                                                  CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                }
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                // Path-too-long errors while opening use code 081.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0093",
                                                                                              CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0121",
                                                                                              CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                // The result is filled in and the exception rethrown. The finally block still
                // cancels the checkout, and the worker's general catch then replaces the message.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(functionName);
                // Any outcome other than Success cancels the checkout if one was taken, including
                // the early Break returns above. A failed cancel is only logged.
                if (!DtResultType.Success.Equals(io_resultData.Result))
                {
                    if (CheckOutFlg)
                    {
                        CDtResultData resultData = DoCheckoutCancel();
                        if (DtResultType.Failure.Equals(resultData.Result))
                        {
                            CDtDefines.Logger.LogError("FileCheckOutCancel Error");
                        }
                    }
                }
            }

            // Proceed is returned only when no check above ended the method.
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// PDFプレビュー中の場合にキャンセルを表示するデリゲートメソッドを呼び出します。
        /// </summary>
        /// <param name="i_viewItemInfo">I_view項目情報</param>
        private void requestCancelPreview(IDtViewItemInfo i_viewItemInfo)
        {
            // The cancel runs through Agent.Invoke at Normal priority, so the worker continues
            // only after the preview has been cancelled.
            CancelPreviewDelegate cancelPreviewDelegate = cancelPreview;
            LogicViewModel.Agent.Invoke(
                DispatcherPriority.Normal, cancelPreviewDelegate, i_viewItemInfo);
        }

        /// <summary>
        /// PDFプレビュー中の場合にキャンセルを表示します。
        /// </summary>
        /// <param name="i_viewItemInfo">I_view項目情報</param>
        private void cancelPreview(IDtViewItemInfo i_viewItemInfo)
        {
            // Starts at None. For a non-null item, the window type showing the item is looked up,
            // and all preview work in that window is cancelled.
            DtPreviewWindow targetWindow = DtPreviewWindow.None;
            if (i_viewItemInfo != null)
            {
                targetWindow = LogicViewModel.Agent.PreviewHelper.GetPreviewWindowType(i_viewItemInfo);
                CDtPreviewCommon.CancelPreview(LogicViewModel, 
                                                   LogicViewModel.Agent, 
                                                   DtPreviewCancelType.AllCancel, 
                                                   targetWindow);
            }
        }
    }
}
