/*
 * Produces preview image data for a binder document, either synchronously on request or step by
 * step while a background creator builds the binding process list. Background responses reach
 * prepressCreatorResponseCallback, which mirrors them into a local process list and document copy.
 * It runs one asynchronous image job at a time and queues each finished image for
 * PopAsynchronousModeResult, raising PushedQueue. A snapshot of print mode, document and print
 * settings is refreshed whenever the binder file's update history changes. Callers start with
 * BeginBackgroundProcess, request UpdateStart, Update and UpdateEnd, pair every suspend with a
 * resume, and query synchronously only while stopped or suspended.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.ViewData {
    /// <summary>
    /// ビューデータ生成クラスです。
    /// </summary>
    /// <remarks version="15.0.0" date="2015/07/09">
    /// 新規作成
    /// </remarks>
    internal class CDtViewDataCreator : IDisposable {
        #region 型
        /// <summary>
        /// バックグラウンド状態です。
        /// </summary>
        private enum DtBackgroundState {

            /// <summary>
            /// 処理中ではありません。
            /// </summary>
            None,

            /// <summary>
            /// 製本データ作成中です。
            /// </summary>
            Creating,

            /// <summary>
            /// 製本データ再作成中です。
            /// </summary>
            ReCreating
        }
        #endregion 型

        #region フィールド
        /// <summary>
        /// ログのクラス名です。
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtViewDataCreator";

        /// <summary>
        /// バインダファイルクラスのインスタンスです。
        /// </summary>
        private CDtBinderFile m_binderFile;

        /// <summary>
        /// バックグラウンド版の製本データ作成クラスのインスタンスです。
        /// </summary>
        private CDtBackgroundPrepressCreator m_backgroundPrepressCreator;

        /// <summary>
        /// 結果処理キューです。
        /// </summary>
        private Queue<CDtViewDataCreatorResult> m_resultQueue;

        /// <summary>
        /// 最後に受付けた処理要求です。
        /// </summary>
        private DtViewDataCreatorRequest m_lastRequest;

        /// <summary>
        /// 製本データ作成状態です。
        /// </summary>
        private DtBackgroundState m_state;

        // 各種製本設定値(Start)

        /// <summary>
        /// 印刷モードです。
        /// </summary>
        private DtPrintMode m_printMode;

        /// <summary>
        /// 編集文書のコピーです。
        /// </summary>
        private CDtDocumentStructureEditor m_editDocument;

        /// <summary>
        /// 文書印刷設定のコピーです。
        /// </summary>
        private CDtPrintSettings m_documentPrintSettings;
        // 各種製本設定値(End)

        /// <summary>
        /// 編集文書ID管理判定用の履歴情報のコピーです。
        /// </summary>
        private CDtHistory m_binderFileHistory;

        /// <summary>
        /// 現在の工程リストです。
        /// </summary>
        private List<CDtPrepress> m_prepressList;

        /// <summary>
        /// 現在のJob情報です。
        /// </summary>
        private CDtJobInformation m_currentJobInformation;

        /// <summary>
        /// 中断回数です。
        /// </summary>
        private int m_suspendCounter;

        /// <summary>
        /// 画像生成要求です。
        /// </summary>
        private CDtImageCreateCaller m_imageCreateCaller;

        /// <summary>
        /// 製本済文書に関する処理中であるか否かです。(作成処理向け)
        /// </summary>
        private Boolean m_isTermOfCreating;

        /// <summary>
        /// 製本済文書に関する処理中であるか否かです。(再構築処理向け)
        /// </summary>
        private Boolean m_isTermOfReCreating;

        /// <summary>
        /// 先読み済みの用紙数です。
        /// </summary>
        private int m_paperCount;

        /// <summary>
        /// 先読み済みの用紙化寸IDリストです。
        /// </summary>
        private Collection<int> m_paperIDList;

        /// <summary>
        /// イメージ情報生成のための履歴情報のコピーです。
        /// </summary>
        private CDtHistory m_imageHistory;
        #endregion フィールド

        #region プロパティ
        /// <summary>
        /// 中断状態であるか否かを返します。
        /// </summary>
        /// <returns>中断状態であるか否か</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public Boolean IsSuspended {
            get {
                // Suspension nests. The counter holds how many SuspendBackgroundProcess calls are
                // still unmatched by ResumeBackgroundProcess, so the state stays suspended until
                // the last matching resume brings it back to zero.
                return (0 < m_suspendCounter);
            }
        }
        #endregion プロパティ

        #region イベント
        /// <summary>
        /// キューにデータが入りました。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public event EventHandler PushedQueue;

        /// <summary>
        /// 例外が発生しました。
        /// </summary>
        public event EventHandler<CDtOccurredExceptionEventArgs> OccurredException;
        #endregion イベント

        #region コンストラクタ
        /// <summary>
        /// <see cref="CDtViewDataCreator"/> が持つ既定のコンストラクタです。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private CDtViewDataCreator() {
        }

        /// <summary>
        /// 指定されたバインダファイルクラス、ライブラリ固有設定値をもとに
        /// クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_binderFile">バインダファイルクラスのインスタンス</param>
        /// <param name="i_binderLibrarySettings">ライブラリ固有設定値</param>
        /// <param name="i_defaultPaper">デフォルトの用紙サイズ</param>
        /// <param name="i_deviceReadyEvent">デバイス制御実行可能状態通知イベント</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        internal CDtViewDataCreator(CDtBinderFile i_binderFile, CDtBinderLibrarySettings i_binderLibrarySettings, System.Drawing.Printing.PaperKind i_defaultPaper, WaitHandle i_deviceReadyEvent) {
            // Every step inside is wrapped so that a failure is logged and rethrown, and the
            // function-end log entry is written whether construction succeeds or not.
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".CDtViewDataCreator",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_binderFile,
                    i_binderLibrarySettings,
                    i_defaultPaper,
                    i_deviceReadyEvent);

                // The binder file is kept by reference. updateBinderFileData later compares its
                // UpdateHistory with a stored clone to decide when the local snapshot is stale.
                m_binderFile = i_binderFile;
                // The image history must exist before the background creator is initialized,
                // because a clone of it is handed over as the callback user data. That clone comes
                // back with every response and is required to be a CDtHistory.
                m_imageHistory = new CDtHistory();
                m_backgroundPrepressCreator = new CDtBackgroundPrepressCreator();
                // Registers prepressCreatorResponseCallback as the route by which background
                // progress reaches this class: tree changes, processes, layouted pages, update
                // notices, completion and errors.
                m_backgroundPrepressCreator.Initialize(i_binderFile, i_binderLibrarySettings, i_defaultPaper, new AsynchronousResponseCallback(prepressCreatorResponseCallback), m_imageHistory.Clone(), i_deviceReadyEvent);
                m_resultQueue = new Queue<CDtViewDataCreatorResult>();
                // None counts as a fixed document in isFixedDocument, so until the first request
                // the document is treated as complete.
                m_lastRequest = DtViewDataCreatorRequest.None;
                m_state = DtBackgroundState.None;
                m_printMode = DtPrintMode.None;
                // The edited-document copy, print settings and stored history stay null until
                // updateBinderFileData first runs. Code that reads m_editDocument depends on that
                // call having happened, as the synchronous queries and the UpdateStart request
                // arrange before using it.
                m_editDocument = null;
                m_documentPrintSettings = null;
                m_binderFileHistory = null;
                m_prepressList = new List<CDtPrepress>();
                m_currentJobInformation = new CDtJobInformation();
                // Starts unsuspended; IsSuspended is derived only from this counter.
                m_suspendCounter = 0;
                m_imageCreateCaller = new CDtImageCreateCaller();
                m_isTermOfCreating = false;
                m_isTermOfReCreating = false;
                m_paperCount = 0;
                // The paper ID list is created once and reused: updatePaperIDList clears and
                // refills the same instance, so read-only views handed out earlier by
                // GetPaperIDList show later refills.
                m_paperIDList = new Collection<Int32>();
            } catch (Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtViewDataCreator");
            }
        }
        #endregion コンストラクタ

        #region メソッド
        /// <summary>
        /// 指定された末端情報を元に用紙数を返します。
        /// </summary>
        /// <param name="i_lastTreePosition">現在位置です。</param>
        /// <returns>用紙数です。</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public int GetPaperCount(CDtCompositionPlace i_lastTreePosition) {
            int returnValue = 0;
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                        LOG_CLASS_NAME + ".GetPaperCount",
                        "Argument1 = {0}",
                        i_lastTreePosition);
                // checkException rejects a disposed instance, or one without a background creator,
                // before any other work.
                checkException();
                // Throws while the background creator is running and not suspended, because its
                // callbacks rewrite m_prepressList and the paper count. This query is therefore
                // only allowed when the background is stopped or suspended.
                checkExceptionIfNotSuspended();

                // Rebuilds the process list, count and ID list only when the binder file changed
                // since the last snapshot or the list is empty. Otherwise the count cached by the
                // last rebuild or background completion is returned.
                updatePaperInformation(i_lastTreePosition);
                returnValue = m_paperCount;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPaperCount",
                    "Return = {0}",
                    returnValue);
            }

            return m_paperCount;
        }

        /// <summary>
        /// 指定された末端情報を元に用紙サイズIDリストを返します。
        /// </summary>
        /// <param name="i_lastTreePosition">現在位置です。</param>
        /// <returns>用紙サイズIDリストです。</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public ReadOnlyCollection<int> GetPaperIDList(CDtCompositionPlace i_lastTreePosition) {
            ReadOnlyCollection<int> returnValue = null;
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".GetPaperIDList",
                    "Argument1 = {0}",
                    i_lastTreePosition);
                checkException();
                checkExceptionIfNotSuspended();

                updatePaperInformation(i_lastTreePosition);
                // ReadOnlyCollection wraps the list rather than copying it, so the returned view
                // reflects any later refill of m_paperIDList by this instance.
                returnValue = new ReadOnlyCollection<int>(m_paperIDList);
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPaperIDList",
                    "Return = {0}",
                    returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// 画像情報を生成します。
        /// </summary>
        /// <param name="i_zoom">ズーム</param>
        /// <param name="i_isRemakeLayout">割付を再生成するか否か</param>
        /// <param name="i_lastTreePosition">現在位置</param>
        /// <param name="i_isOutputAnnotation">注釈を出力するか否か</param>
        /// <returns>画像情報</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public CDtImageInformationData CreateImageInformation(
            Double i_zoom, Boolean i_isRemakeLayout, CDtCompositionPlace i_lastTreePosition, Boolean i_isOutputAnnotation) {
            CDtImageInformationData returnValue = null;
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".CreateImageInformation",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_zoom,
                    i_isRemakeLayout,
                    i_lastTreePosition,
                    i_isOutputAnnotation);
                checkException();

                // The position is checked before the suspension guard, so a null argument is
                // reported as ArgumentNullException even while the background is running.
                if(i_lastTreePosition == null) {
                    ArgumentNullException exception = new ArgumentNullException("i_lastTreePosition");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // As with the paper queries, image information can only be created synchronously
                // when the background is stopped or suspended.
                checkExceptionIfNotSuspended();

                // 最新の製本データ作成要求情報を取得する。
                Boolean binderFileHistory = updateBinderFileData();

                // The document counts as completed only if the last request was None or UpdateEnd
                // and the given position equals the snapshot's last position. For example, after
                // UpdateEnd, asking for the document's last position sets it, while an earlier
                // position or a pending Update leaves it false.
                Boolean isCompletedDocument = false;
                if(isFixedDocument()) {
                    CDtCompositionPlace compositionPlace = m_editDocument.GetLastPosition();
                    if(i_lastTreePosition.Equals(compositionPlace)) {
                        isCompletedDocument = true;
                    }
                }

                // 再レイアウト指示か製本データ作成要求情報に変更があった場合か、工程リストがカラの場合、工程リストを生成する。
                if(i_isRemakeLayout || binderFileHistory || m_prepressList.Count == 0) {
                    // The process list is rebuilt synchronously on a relayout request, on a
                    // changed snapshot, or when it is empty. The paper count and ID list are then
                    // refreshed from the new list, so the paper queries stay consistent with it.
                    updatePrepressList(i_isRemakeLayout, i_lastTreePosition, isCompletedDocument);
                    updatePaperCount();
                    updatePaperIDList();
                }

                // 画像情報を生成し返却用構造体を生成する。
                IList<CDtImageInformation> informationList = null;
                // With no processes there is nothing to render, so an empty list is returned
                // without calling the preview creator.
                if(0 < m_prepressList.Count) {
                    // The synchronous path passes no change position (stored as -1/-1), no
                    // callback and no user data, and uses the requested zoom, so
                    // CreateInformationList returns all image information at once.
                    informationList = new List<CDtImageInformation>(
                        CDtPreviewCreator.CreateInformationList(
                            createInformationCreationParameter(
                                i_zoom,
                                null,
                                isCompletedDocument,
                                new Boolean?(i_isOutputAnnotation),
                                null,
                                null)));
                } else {
                    informationList = new List<CDtImageInformation>();
                }
                // The result carries a clone of the image history, which updateBinderFileData
                // increments on every snapshot refresh. Callers can compare it with later update
                // results to tell which document state the images belong to.
                returnValue = new CDtImageInformationData((CDtHistory)m_imageHistory.Clone(), informationList);

                // 再生成の場合、再生成の指示を一つ分を実行したので、再生成状態を"2:再生成中"から"0:処理していない"に戻す。
                if(m_state == DtBackgroundState.ReCreating) {
                    // A synchronous request consumes a pending re-creation state; a Creating state
                    // is left untouched.
                    m_state = DtBackgroundState.None;
                }
                // Clearing this flag means a later resume will not restart re-creation, because
                // resume restarts it only while the flag is set.
                m_isTermOfReCreating = false;
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateImageInformation",
                    "Return = {0}",
                    returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// バックグラウンド処理を開始します。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public void BeginBackgroundProcess() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".BeginBackgroundProcess");
                checkException();

                // A suspended instance must be resumed before starting, since starting resets the
                // suspension counter.
                if(IsSuspended) {
                    InvalidOperationException exception = new InvalidOperationException("IsSuspended==true");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // バックグラウンド処理を開始していない場合は、開始する。
                if(isRunning() == false) {
                    // Runs only when the background is not already running. A repeated call while
                    // running therefore does nothing and keeps the current state and queued
                    // results.
                    m_lastRequest = DtViewDataCreatorRequest.None;
                    m_state = DtBackgroundState.None;
                    // The process list and the queue are emptied so that results from a previous
                    // run cannot mix into the new one.
                    m_prepressList.Clear();
                    clearResultQueue();
                    m_currentJobInformation.Clear();
                    m_suspendCounter = 0;
                    // Starts the background creator's processing, after which isRunning reports
                    // true and RequestBackgroundProcess is accepted.
                    m_backgroundPrepressCreator.BeginBackgroundProcess();
                    m_isTermOfCreating = false;
                    m_isTermOfReCreating = false;
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".BeginBackgroundProcess");
            }
        }

        /// <summary>
        /// バックグラウンド処理をリセットします。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public void ResetBackgroundProcess() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResetBackgroundProcess");
                checkException();

                // Resetting requires a running background; a stopped one is reported as an invalid
                // operation.
                if(isRunning() == false) {
                    InvalidOperationException exception = new InvalidOperationException("isRunning()== alse");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 製本データ作成処理を中止し、画像生成処理を強制終了してキューをクリアする。
                m_backgroundPrepressCreator.Abort();
                // Waiting after Abort lets any image job already started by this class finish
                // before the queue is cleared. Results it pushed are then removed with the rest
                // instead of surviving the reset.
                m_imageCreateCaller.WaitEnd();
                clearResultQueue();
                m_currentJobInformation.Clear();

                // Resetting the last request to None makes isFixedDocument true again. The process
                // list itself is kept here, unlike in BeginBackgroundProcess.
                m_lastRequest = DtViewDataCreatorRequest.None;
                m_state = DtBackgroundState.None;
                m_isTermOfCreating = false;
                m_isTermOfReCreating = false;
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResetBackgroundProcess");
            }
        }

        /// <summary>
        /// 製本データ作成処理を依頼します。
        /// </summary>
        /// <param name="i_request">リクエスト</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public void RequestBackgroundProcess(DtViewDataCreatorRequest i_request) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".RequestBackgroundProcess",
                    "Argument1 = {0}",
                    i_request);
                checkException();

                // Requests need a running, unsuspended background: start it with
                // BeginBackgroundProcess and resume any suspension first.
                if(isRunning() == false) {
                    InvalidOperationException exception = new InvalidOperationException("isRunning()==false");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                if(IsSuspended) {
                    InvalidOperationException exception = new InvalidOperationException("IsSuspended==true");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // UpdateStart aborts and clears, takes a fresh snapshot, hands the background new
                // settings and a new image-history clone, and starts creation at the document's
                // last position. Update and UpdateEnd only forward to the background. Any other
                // value, such as None, matches no case but is still recorded as the last request,
                // which makes isFixedDocument true.
                switch(i_request) {
                    //新規文書作成
                    case DtViewDataCreatorRequest.UpdateStart:
                        // 製本データ作成処理を中止して、キューをクリアを行う。
                        ResetBackgroundProcess();
                        // 最新の製本データ作成要求情報を取得する。
                        updateBinderFileData();

                        // バックグラウンド版の文書印刷設定と履歴情報を問い合わせる。
                        m_backgroundPrepressCreator.UpdateDocumentSettings();
                        // A new clone is passed so that responses from this run carry the image
                        // history that matches the snapshot just taken.
                        m_backgroundPrepressCreator.UpdateCallbackUserData(m_imageHistory.Clone());

                        // The start position is read from the live binder file's document, not
                        // from the snapshot copy.
                        CDtCompositionPlace lastPosition = m_binderFile.EditDocument.GetLastPosition();

                        // バックグラウンド版での製本データ作成処理を開始する。
                        m_backgroundPrepressCreator.StartCreate(lastPosition, m_prepressList);
                        // The state and the term flag mark a creation as in progress until its
                        // FinishOfAllPages result is popped. Resume uses this flag to decide
                        // whether to restart creation.
                        m_state = DtBackgroundState.Creating;
                        m_isTermOfCreating = true;
                        break;

                    //追加作成
                    case DtViewDataCreatorRequest.Update:
                        // バックグラウンド版の製本データ作成処理への通知を行う。
                        m_backgroundPrepressCreator.AddTreeStructure();
                        // Update only notifies the background that more tree structure exists; the
                        // snapshot is not refreshed here.
                        break;

                    //作成完了
                    case DtViewDataCreatorRequest.UpdateEnd:
                        // バックグラウンド版の製本データ作成処理への通知を行う。
                        m_backgroundPrepressCreator.FinishCreate();
                        // UpdateEnd only notifies the background. Once it is recorded as the last
                        // request, isFixedDocument reports the document as fixed.
                        break;
                }

                // 最後に受付けた処理要求を記憶する。
                m_lastRequest = i_request;
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RequestBackgroundProcess");
            }
        }

        /// <summary>
        /// バックグラウンド処理を一時中断させます。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public void SuspendBackgroundProcess() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SuspendBackgroundProcess");
                checkException();

                suspend();
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SuspendBackgroundProcess");
            }
        }

        /// <summary>
        /// バックグラウンド処理を再開させます。
        /// </summary>
        /// <param name="i_lastTreePosition">現在位置</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public void ResumeBackgroundProcess(CDtCompositionPlace i_lastTreePosition) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResumeBackgroundProcess",
                    "Argument1 = {0}", i_lastTreePosition);
                checkException();

                // A null position is rejected here because resume dereferences it when restarting
                // creation.
                if(i_lastTreePosition == null) {
                    ArgumentException exception = new ArgumentNullException("i_lastTreePosition");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // resume decrements the counter and restarts background work only when the counter
                // reaches zero.
                resume(i_lastTreePosition);
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResumeBackgroundProcess");
            }
        }

        /// <summary>
        /// バックグラウンド処理を終了させます。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public void EndBackgroundProcess() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EndBackgroundProcess");

                // Ending while suspended is refused; every suspension must be resumed first.
                if(IsSuspended) {
                    InvalidOperationException exception = new InvalidOperationException("IsSuspended==true");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // When the background is not running nothing is done, so calling this again after
                // an end has no effect. isRunning still throws ObjectDisposedException after
                // Dispose.
                if(isRunning()) {
                    // 実行中なら、製本データ作成処理を中止し、画像生成処理を強制終了してから、バックグラウンド処理を終了する。
                    m_backgroundPrepressCreator.Abort();
                    m_imageCreateCaller.WaitEnd();
                    m_backgroundPrepressCreator.EndBackgroundProcess();
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EndBackgroundProcess");
            }
        }

        /// <summary>
        /// 非同期モードの結果データをポップアップします。
        /// </summary>
        /// <returns>結果データ</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public CDtViewDataCreatorResult PopAsynchronousModeResult() {
            CDtViewDataCreatorResult returnValue = null;
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".PopAsynchronousModeResult");
                checkException();

                // Returns null when the queue is empty, so a consumer can drain it by popping
                // until null after each PushedQueue.
                returnValue = popResultQueue();
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".PopAsynchronousModeResult",
                    "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// 文字列を返します。
        /// </summary>
        /// <returns>文字列</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        public override String ToString() {
            // Only the base object's text is reported; no state of this instance is included.
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// 製本データ作成クラスの通知コールバック関数です。
        /// </summary>
        /// <param name="i_data">呼び出しデータ</param>
        /// <param name="i_userData">利用者データ</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void prepressCreatorResponseCallback(CDtAsynchronousResponseData i_data, object i_userData) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".prepressCreatorResponseCallback",
                    "Argument1 = {0} : Argument2 = {1}", i_data, i_userData);
                // These checks run on every response. A failure here, like any exception below, is
                // caught at the end and raised through OccurredException instead of reaching the
                // background creator.
                checkException();

                // A response that arrives after the background stopped is treated as an error.
                if(isRunning() == false) {
                    InvalidOperationException exception = new InvalidOperationException("isRunning()==false");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // The user data is the image-history clone given at Initialize or
                // UpdateCallbackUserData; anything else is rejected.
                CDtHistory imageHistory = i_userData as CDtHistory;
                if(imageHistory == null) {
                    ArgumentException exception = new ArgumentException("i_userData is invalid");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 画像を生成中なら、画像生成処理が終了するまで待つ。
                Exception exception2 = m_imageCreateCaller.WaitEnd();
                // Each response first waits for the previous image job. CDtImageCreateCaller.Call
                // refuses a second job, and the job's parameter wraps m_prepressList directly, so
                // the list must not change while the job runs. An exception returned by that job
                // is rethrown and reported.
                if(exception2 != null) {
                    CDtDefines.LOGGER.LogError(exception2.Message);
                    throw exception2;
                }

                //現在のジョブ情報をリセットしておく。
                m_currentJobInformation.Clear();

                // The job information was just cleared, so IsReCreateImage is true only for the
                // NotifyUpdate that sets it. Payloads are cast with as, so a payload of the wrong
                // type arrives as null and is rejected by the handlers that read it. Kinds without
                // a case are ignored.
                switch(i_data.Kind) {
                    case DtAsynchronousResponseKind.SetTreeStructure:
                        handleResponseDataOfSetTreeStructure(i_data as CDtAsynchronousResponseDataOfSetTreeStructure);
                        break;

                    case DtAsynchronousResponseKind.SetPrepress:
                        handleResponseDataOfSetPrepress(i_data as CDtAsynchronousResponseDataOfSetPrepress);
                        break;

                    case DtAsynchronousResponseKind.SetLayoutedPage:
                        handleResponseDataOfSetLayoutedPage(i_data as CDtAsynchronousResponseDataOfSetLayoutedPage);
                        break;

                    case DtAsynchronousResponseKind.NotifyUpdate:
                        handleResponseDataOfNotifyUpdate(i_data as CDtAsynchronousResponseDataOfNotifyUpdate, imageHistory);
                        break;

                    case DtAsynchronousResponseKind.EndSerialCreate:
                        handleResponseDataOfEndSerialCreate(i_data as CDtAsynchronousResponseDataOfEndSerialCreate, imageHistory);
                        break;

                    case DtAsynchronousResponseKind.EndReCreate:
                        handleResponseDataOfEndReCreate(i_data as CDtAsynchronousResponseDataOfEndReCreate, imageHistory);
                        break;

                    case DtAsynchronousResponseKind.Error:
                        handleResponseDataOfError(i_data as CDtAsynchronousResponseDataOfError);
                        break;
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                // Exceptions stop here: they are logged and raised as OccurredException, and the
                // background creator's callback returns normally.
                notifyOccurredException(exception);
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".prepressCreatorResponseCallback");
            }
        }

        /// <summary>
        /// <see cref="DtAsynchronousResponseKind.SetTreeStructure"/>時のレスポンスデータを処理します。
        /// </summary>
        /// <param name="i_data">レスポンスデータ</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void handleResponseDataOfSetTreeStructure(CDtAsynchronousResponseDataOfSetTreeStructure i_data) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".handleResponseDataOfSetTreeStructure",
                    "Argument1 = {0}", i_data);

                if(i_data == null) {
                    ArgumentNullException exception = new ArgumentNullException("i_data");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // A PageIndex of INVALID_INDEX marks a chapter-level change. With 3 chapters,
                // index 3 appends a chapter, index 2 replaces the last chapter, index 4 throws,
                // and indexes 0 or 1 are ignored without error.
                if(i_data.TreePosition.PageIndex == CDtCompositionPlace.INVALID_INDEX) {
                    Int32 chapterCount = m_editDocument.GetChapterCount();
                    if(i_data.TreePosition.ChapterIndex == chapterCount) {
                        // 0ページ目が挿入操作された場合
                        CDtChapter chapter = (i_data.TreeObject as CDtChapter);
                        // For chapter-level positions the tree object must be a chapter; a null or
                        // non-chapter object is rejected.
                        if(chapter != null) {
                            m_editDocument.InsertChapter(i_data.TreePosition.ChapterIndex, chapter);
                        } else {
                            //章のデータにnullが設定されている場合
                            ArgumentNullException exception = new ArgumentNullException("i_data", "chapter==null");
                            CDtDefines.LOGGER.LogError("{0}", exception.Message);
                            throw exception;
                        }
                    } else if(i_data.TreePosition.ChapterIndex == (chapterCount - 1)) {
                        // 最終章のページファイル名が変更された場合（※最終章の最終ページのページファイル名が変更された場合を含む）
                        CDtChapter chapter = (i_data.TreeObject as CDtChapter);
                        if(chapter != null) {
                            m_editDocument.ReplaceChapter(i_data.TreePosition.ChapterIndex, chapter);
                        } else {
                            //章のデータにnullが設定されている場合
                            ArgumentNullException exception = new ArgumentNullException("i_data", "chapter==null");
                            CDtDefines.LOGGER.LogError("{0}", exception.Message);
                            throw exception;
                        }
                    } else if(chapterCount < i_data.TreePosition.ChapterIndex) {
                        ArgumentOutOfRangeException exception =
                            new ArgumentOutOfRangeException("chapterCount<ChapterIndex ; TreePosition=" + i_data.TreePosition);
                        CDtDefines.LOGGER.LogError("{0}", exception.Message);
                        throw exception;
                    }
                } else {
                    // A page-level change looks up the chapter in the local copy. With 5 pages,
                    // index 5 appends a page, index 6 throws, and indexes below 5 are ignored.
                    Int32 pageCount = m_editDocument.GetChapter(i_data.TreePosition.ChapterIndex).GetPageCount();
                    if(i_data.TreePosition.PageIndex == pageCount) {

                        // 0ページでないページが挿入されていた場合
                        CDtPage page = (i_data.TreeObject as CDtPage);
                        if(page != null) {
                            // The position's page index equals the page count at this point, so
                            // the page is appended to the end of that chapter.
                            m_editDocument.InsertPage(i_data.TreePosition, page);
                        } else {
                            //ページのデータにnullが設定されている場合
                            ArgumentNullException exception = new ArgumentNullException("i_data", "page==null");
                            CDtDefines.LOGGER.LogError("{0}", exception.Message);
                            throw exception;
                        }
                    } else if(pageCount < i_data.TreePosition.PageIndex) {
                        ArgumentOutOfRangeException exception =
                            new ArgumentOutOfRangeException("pageCount<PageIndex ; TreePosition=" + i_data.TreePosition);
                        CDtDefines.LOGGER.LogError("{0}", exception.Message);
                        throw exception;
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".handleResponseDataOfSetTreeStructure");
            }
        }

        /// <summary>
        /// <see cref="DtAsynchronousResponseKind.SetPrepress"/>時のレスポンスデータを処理します。
        /// </summary>
        /// <param name="i_data">レスポンスデータ</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void handleResponseDataOfSetPrepress(CDtAsynchronousResponseDataOfSetPrepress i_data) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".handleResponseDataOfSetPrepress",
                    "Argument1 = {0}", i_data);

                if(i_data == null) {
                    ArgumentNullException exception = new ArgumentNullException("i_data");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // A process must accompany the index; null is rejected before the list is touched.
                if(i_data.Prepress == null) {
                    ArgumentNullException exception = new ArgumentNullException("i_data", "i_data.Prepress==null");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // クリアすべきインデックス以降を削除（無ければ何もしない）し、
                // 要求インデックスが工程リストの数と等しい場合のみ、新規設定可能な為工程リストに指定されたインデックスの製本データ設定する。
                if(i_data.PrepressIndex < m_prepressList.Count) {
                    // An index inside the list discards that entry and everything after it before
                    // appending, so the new process takes its place. With 5 processes and index 2,
                    // entries 2 to 4 are removed and the new one becomes entry 2, leaving 3. A
                    // negative index makes RemoveRange throw ArgumentOutOfRangeException.
                    m_prepressList.RemoveRange(
                        i_data.PrepressIndex,
                        m_prepressList.Count - i_data.PrepressIndex);
                    m_prepressList.Add(i_data.Prepress);
                } else if(i_data.PrepressIndex == m_prepressList.Count) {
                    // An index equal to the count appends; a larger index would leave a gap and is
                    // rejected.
                    m_prepressList.Add(i_data.Prepress);
                } else {
                    ArgumentOutOfRangeException exception =
                        new ArgumentOutOfRangeException("prepressCount<PrepressIndex ; PrepressIndex=" + i_data.PrepressIndex);
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".handleResponseDataOfSetPrepress");
            }
        }

        /// <summary>
        /// <see cref="DtAsynchronousResponseKind.SetLayoutedPage"/>時のレスポンスデータを処理します。
        /// </summary>
        /// <param name="i_data">レスポンスデータ</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void handleResponseDataOfSetLayoutedPage(CDtAsynchronousResponseDataOfSetLayoutedPage i_data) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".handleResponseDataOfSetLayoutedPage",
                    "Argument1 = {0}", i_data);

                if(i_data == null) {
                    ArgumentNullException exception = new ArgumentNullException("i_data");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                // The position must be present and valid before its indexes are used.
                if(i_data.LayoutedPagePosition == null || i_data.LayoutedPagePosition.IsInvalid) {
                    ArgumentException exception = new ArgumentException("LayoutedPagePosition==null || IsInvalid");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 伝えられた割付ページ位置が工程リストの最後尾より後方にある場合は例外扱い。
                if(m_prepressList.Count < i_data.LayoutedPagePosition.PrepressIndex) {
                    ArgumentOutOfRangeException exception =
                        new ArgumentOutOfRangeException("prepressCount<PrepressIndex ; LayoutedPagePosition=" + i_data.LayoutedPagePosition);
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 割付ページの設定を行う。
                if(i_data.LayoutedPage == null) {
                    // The page is checked before any truncation, so a rejected response leaves the
                    // process list untouched.
                    ArgumentNullException exception = new ArgumentNullException("i_data", "LayoutedPage==null");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                // Processes after the target one are dropped, as after a relayout. With 4
                // processes and PrepressIndex 1, entries 2 and 3 are removed, leaving 2. The
                // checked block turns an overflowing sum into OverflowException instead of a
                // wrapped index.
                if((i_data.LayoutedPagePosition.PrepressIndex + 1) < m_prepressList.Count) {
                    checked {
                        //再レイアウト時に削除された工程を削除する
                        m_prepressList.RemoveRange(
                        i_data.LayoutedPagePosition.PrepressIndex + 1,
                        m_prepressList.Count - (i_data.LayoutedPagePosition.PrepressIndex + 1));
                    }
                }

                // Within the target process, an index inside its layouted page list calls
                // CutoffLayoutedPageList with that index before adding the page. An index equal to
                // the count just adds it, and a larger index throws. With 6 pages, index 3 cuts
                // then adds, index 6 adds a seventh page, and index 7 throws.
                CDtPrepress prepress = m_prepressList[i_data.LayoutedPagePosition.PrepressIndex];
                // 伝えられた割付ページ位置の割付ページが工程リストに存在して場合は、それ以降の割付ページを削除して割付ページを上書きする。
                if(i_data.LayoutedPagePosition.LayoutedPageIndex < prepress.LayoutedPageList.Count) {
                    prepress.CutoffLayoutedPageList(i_data.LayoutedPagePosition.LayoutedPageIndex);
                    prepress.AddPage(i_data.LayoutedPage);
                }
                // 伝えられた割付ページ位置の割付ページが工程リストの後ろに存在して場合は、割付ページを追加登録する。
                else if(i_data.LayoutedPagePosition.LayoutedPageIndex == prepress.LayoutedPageList.Count) {
                    prepress.AddPage(i_data.LayoutedPage);
                }
                // 伝えられた割付ページ位置の割付ページが工程リストの後ろに存在しない場合は、例外扱い。
                else {
                    ArgumentOutOfRangeException exception =
                        new ArgumentOutOfRangeException("layoutPageCount<LayoutedPageIndex ; LayoutedPagePosition=" + i_data.LayoutedPagePosition);
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".handleResponseDataOfSetLayoutedPage");
            }
        }

        /// <summary>
        /// <see cref="DtAsynchronousResponseKind.NotifyUpdate"/>時のレスポンスデータを処理します。
        /// </summary>
        /// <param name="i_data">レスポンスデータ</param>
        /// <param name="i_imageHistory">イメージ履歴情報</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void handleResponseDataOfNotifyUpdate(CDtAsynchronousResponseDataOfNotifyUpdate i_data, CDtHistory i_imageHistory) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".handleResponseDataOfNotifyUpdate",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_data,
                    i_imageHistory);

                // The update notice only starts work. It records whether the images are being
                // re-created and launches an asynchronous image job from the first changed
                // layouted page at the default zoom, with imageCreatedInformationCallback
                // receiving each result. The next response waits for that job to end.
                if(i_data == null) {
                    ArgumentNullException exception = new ArgumentNullException("i_data");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                // Both ends of the changed range must be present and valid. An invalid notice is
                // reported through OccurredException by the response callback.
                if(i_data.FirstLayoutedPagePosition == null || i_data.FirstLayoutedPagePosition.IsInvalid) {
                    ArgumentException exception = new ArgumentException("FirstLayoutedPagePosition==null || IsInvalid");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                if(i_data.LastLayoutedPagePosition == null || i_data.LastLayoutedPagePosition.IsInvalid) {
                    ArgumentException exception = new ArgumentException("LastLayoutedPagePosition==null || IsInvalid");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // ジョブ情報を更新する。
                m_currentJobInformation.IsReCreateImage = i_data.IsReCreate;

                // 画像情報の作成パラメータを生成する。
                CDtInformationCreationParameter parameter = createInformationCreationParameter(
                    DEFAULT_ZOOM,
                    i_data.FirstLayoutedPagePosition,
                    false,
                    null,
                    new CreatedInformationCallback(imageCreatedInformationCallback),
                    i_imageHistory);

                // 画像情報を作成して画像更新情報を生成する。
                m_imageCreateCaller.Call(parameter);
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".handleResponseDataOfNotifyUpdate");
            }
        }

        /// <summary>
        /// <see cref="DtAsynchronousResponseKind.EndSerialCreate"/>時のレスポンスデータを処理します。
        /// </summary>
        /// <param name="i_data">レスポンスデータ</param>
        /// <param name="i_imageHistory">イメージ履歴情報</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void handleResponseDataOfEndSerialCreate(CDtAsynchronousResponseDataOfEndSerialCreate i_data, CDtHistory i_imageHistory) {
            try {
                // Serial creation has finished. The last layouted page is first rendered
                // synchronously with the completed flag so the final image is produced, and only
                // then is FinishOfAllPages queued.
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".handleResponseDataOfEndSerialCreate",
                    "Argument1 = {0} : Argument2 = {1}", i_data, i_imageHistory);

                // 最後の工程が画像作成されていない可能性を考慮して強制的に画像作成しておく。
                callUpdateCompletedImage(i_imageHistory);

                // 全画像を生成したという結果データを生成する。
                CDtViewDataCreatorResult result = new CDtViewDataCreatorResult();
                // The finish result is queued after callUpdateCompletedImage has waited for the
                // last image job, so it follows every image result of this run in the queue.
                // Popping it clears the creating term flag.
                result.ResultKind = DtViewDataCreatorResultKind.FinishOfAllPages;
                result.ResultData = null;
                pushResultQueue(result);
                // Paper count and IDs are refreshed from the now complete process list, so later
                // paper queries need no rebuild unless the snapshot changed.
                updatePaperCount();
                updatePaperIDList();

                DtReasonReCreate reasonReCreate = getReasonReCreate();
                // A nonzero reason starts a re-creation pass, for example a header or footer that
                // shows page number and total pages, or booklet printing with a color mode on a
                // chapter or page. Otherwise the run is complete and the state returns to None.
                if(reasonReCreate != 0) {
                    // 製本データ再作成を行う要素が含まれていた場合、製本データ再作成を開始する。
                    m_backgroundPrepressCreator.StartReCreate(reasonReCreate);
                    m_state = DtBackgroundState.ReCreating;
                    // The re-creating flag is set after the creation's finish result was queued.
                    // Popping that result clears the creating flag first, and the re-creation's
                    // own finish result later clears this one.
                    m_isTermOfReCreating = true;
                } else {
                    m_state = DtBackgroundState.None;
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".handleResponseDataOfEndSerialCreate");
            }
        }

        /// <summary>
        /// <see cref="DtAsynchronousResponseKind.EndReCreate"/>時のレスポンスデータを処理します。
        /// </summary>
        /// <param name="i_data">レスポンスデータ</param>
        /// <param name="i_imageHistory">イメージ履歴情報</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void handleResponseDataOfEndReCreate(CDtAsynchronousResponseDataOfEndReCreate i_data, CDtHistory i_imageHistory) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".handleResponseDataOfEndReCreate",
                    "Argument1 = {0} : Argument2 = {1}", i_data, i_imageHistory);

                // 最後の工程が画像作成されていない可能性を考慮して強制的に画像作成しておく。
                callUpdateCompletedImage(i_imageHistory);

                // 全画像を生成したという結果データを生成する。
                CDtViewDataCreatorResult result = new CDtViewDataCreatorResult();
                // Re-creation also ends with FinishOfAllPages. No further re-creation is started
                // and the paper information is not recomputed here.
                result.ResultKind = DtViewDataCreatorResultKind.FinishOfAllPages;
                result.ResultData = null;
                pushResultQueue(result);
                m_state = DtBackgroundState.None;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".handleResponseDataOfEndReCreate");
            }
        }

        /// <summary>
        /// <see cref="DtAsynchronousResponseKind.Error"/>時のレスポンスデータを処理します。
        /// </summary>
        /// <param name="i_data">レスポンスデータ</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private static void handleResponseDataOfError(CDtAsynchronousResponseDataOfError i_data) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".handleResponseDataOfError",
                    "Argument1 = {0}", i_data);

                // A missing payload is reported as ArgumentNullException instead of the carried
                // error.
                if(i_data == null) {
                    ArgumentNullException exception = new ArgumentNullException("i_data");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // The carried error is thrown so the response callback's catch reports it through
                // OccurredException. A null ErrorInfo makes the throw statement raise
                // NullReferenceException.
                throw i_data.ErrorInfo;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".handleResponseDataOfError");
            }
        }
        /// <summary>
        /// 画像情報生成クラスの作成完了コールバック関数です。
        /// </summary>
        /// <param name="i_information">画像情報</param>
        /// <param name="i_userData">ユーザデータ</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void imageCreatedInformationCallback(CDtImageInformation i_information, object i_userData) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".imageCreatedInformationCallback",
                    "Argument1 = {0} : Argument2 = {1}", i_information, i_userData);

                // Runs once per image produced by the asynchronous job. Exceptions are raised
                // through OccurredException rather than returned to the image creator.
                if (i_information == null) {
                    ArgumentNullException exception = new ArgumentNullException("i_information");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                CDtHistory imageHistory = null;
                imageHistory = i_userData as CDtHistory;
                if (imageHistory == null) {
                    ArgumentException exception = new ArgumentException("i_userData is invalid");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 画像の更新情報構造体を生成する。
                CDtImageUpdateInformation imageUpdateInformation = new CDtImageUpdateInformation();
                // The update is tagged with a clone of the history that came with the request, so
                // later increments of m_imageHistory do not change it.
                imageUpdateInformation.ImageHistory = (CDtHistory)imageHistory.Clone();
                imageUpdateInformation.InformationList.Add(i_information);
                // Images from a re-creation fade in and all others use the normal effect; the flag
                // was set by the NotifyUpdate that launched this job.
                imageUpdateInformation.Effect = DtImageUpdateEffect.Normal;
                if(m_currentJobInformation.IsReCreateImage) {
                    imageUpdateInformation.Effect = DtImageUpdateEffect.FadeIn;
                }
                imageUpdateInformation.FirstPlace = i_information.FirstPosition;
                imageUpdateInformation.LastPlace = i_information.LastPosition;
                // CutoffImageNo is 0 for a re-creation and otherwise one past this image, so for
                // ImageNo 4 it becomes 5.
                if(m_currentJobInformation.IsReCreateImage) {
                    // 再生成時は先頭の画像から置き換える
                    imageUpdateInformation.CutoffImageNo = 0;
                } else {
                    // イメージだけ先に書き換えた状態を維持したいので、画像の開始位置は現在要求してきている画像から
                    imageUpdateInformation.CutoffImageNo = i_information.ImageNo + 1;
                }

                // 結果の中から、ビュー側がそのまま参照できる形式にして、ビュー結果データを生成する。
                CDtViewUpdateInformation viewUpdateInformation = new CDtViewUpdateInformation(imageUpdateInformation, m_editDocument, m_printMode);

                // 生成した画像情報を元にして結果データを生成する。
                CDtViewDataCreatorResult result = new CDtViewDataCreatorResult();
                // The view update pairs the image update with the current document copy and print
                // mode, and is queued as an ImageUpdate result, raising PushedQueue.
                result.ResultKind = DtViewDataCreatorResultKind.ImageUpdate;
                result.ResultData = viewUpdateInformation;
                pushResultQueue(result);
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                notifyOccurredException(exception);
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".imageCreatedInformationCallback");
            }
        }

        /// <summary>
        /// 用紙数を更新します。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void updatePaperCount() {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".updatePaperCount");

                // The count is computed by CDtPrepressAnalyzer from the whole process list and
                // cached until the next refresh.
                m_paperCount = CDtPrepressAnalyzer.GetPaperCount(m_prepressList);
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updatePaperCount");
            }
        }

        /// <summary>
        /// 用紙サイズIDリストを更新します。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void updatePaperIDList() {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".updatePaperIDList");

                // Collects each distinct paper size once, in order of first appearance: sizes A,
                // B, A, C give the list A, B, C. An empty process list leaves it empty.
                m_paperIDList.Clear();
                foreach(CDtPrepress prepress in m_prepressList) {
                    if(m_paperIDList.Contains(prepress.PaperSize) == false) {
                        m_paperIDList.Add(prepress.PaperSize);
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updatePaperIDList");
            }
        }

        /// <summary>
        /// バックグラウンド処理が実行中であるか否かを返します。
        /// </summary>
        /// <returns>バックグラウンド処理が実行中であるか否か</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private Boolean isRunning() {
            // This check also serves as the disposed guard, so every caller of isRunning throws
            // ObjectDisposedException after Dispose.
            checkExceptionDisposed();

            return m_backgroundPrepressCreator.IsRunningBackgroundProcess();
        }

        /// <summary>
        /// 文書が確定しているか否かを返します。
        /// </summary>
        /// <returns>文書が確定しているか否か</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 共通化を実施
        /// </remarks>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private Boolean isFixedDocument() {
            // The document is considered fixed when no creation request is pending or the last one
            // was UpdateEnd; UpdateStart and Update leave it open.
            return (m_lastRequest == DtViewDataCreatorRequest.None || m_lastRequest == DtViewDataCreatorRequest.UpdateEnd);
        }

        /// <summary>
        /// 例外状態を調査します。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void checkException() {
            // Disposal is checked before the background creator is required.
            checkExceptionDisposed();

            if(m_backgroundPrepressCreator == null) {
                InvalidOperationException exception = new InvalidOperationException("CDtViewDataCreator.checkException m_backgroundPrepressCreator==null");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
        }

        /// <summary>
        /// 中断されていなければ例外状態を調査します。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void checkExceptionIfNotSuspended() {
            // Running and not suspended is the only rejected state. A stopped background, or any
            // positive suspension count, passes.
            if(isRunning() == true && IsSuspended == false) {
                InvalidOperationException exception = new InvalidOperationException("CDtViewDataCreator.checkExceptionIfNotSuspended isRunning()==true && IsSuspended==false");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
        }

        /// <summary>
        /// 新しい製本データが作成されていた場合、製本データ関連の情報を更新する。
        /// </summary>
        /// <returns>製本データが作成されていたか否か</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private Boolean updateBinderFileData() {
            Boolean returnValue = false;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateBinderFileData");

                // The snapshot is refreshed only when the binder file's update history differs
                // from the stored clone. Each refresh copies the edited document, reads its print
                // settings and the print mode, and increments the image history so images made
                // afterwards carry a newer history.
                if(m_binderFile.UpdateHistory.Equals(m_binderFileHistory) == false) {
                    m_printMode = m_binderFile.GetPrintMode();
                    m_editDocument = m_binderFile.EditDocument.Copy() as CDtDocumentStructureEditor;
                    m_documentPrintSettings = m_editDocument.GetDocumentPrintSettings();
                    m_imageHistory.Increment();
                    m_binderFileHistory = (CDtHistory)m_binderFile.UpdateHistory.Clone();
                    returnValue = true;
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                // On failure the stored history is dropped, so a half-refreshed snapshot is not
                // taken as current by later comparisons.
                m_binderFileHistory = null;
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateBinderFileData",
                    "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// 指定された再レイアウトか否か、間での位置を元に工程リストを更新します。
        /// </summary>
        /// <param name="i_isRemakeLayout">再レイアウトか否か</param>
        /// <param name="i_lastTreePosition">末端情報</param>
        /// <param name="i_isCompletedDocument">完成文書か否か</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void updatePrepressList(Boolean i_isRemakeLayout, CDtCompositionPlace i_lastTreePosition, Boolean i_isCompletedDocument) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".updatePrepressList",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_isRemakeLayout,
                    i_lastTreePosition,
                    i_isCompletedDocument);

                // バックグラウンドでの製本データ作成処理を一度全て終了し、同期的に工程リストを生成する。
                ReadOnlyCollection<CDtPrepress> newPrepressList = m_backgroundPrepressCreator.SynchronousCreate(
                    i_isRemakeLayout, i_lastTreePosition, i_isCompletedDocument);

                // 工程のコピーを取得して保存しておく。
                m_prepressList.Clear();
                // Each returned process is stored as its Clone() rather than as the returned
                // object, and the previous contents of the list are discarded first.
                for(int i = 0; i < newPrepressList.Count; ++i) {
                    m_prepressList.Add(newPrepressList[i].Clone());
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updatePrepressList");
            }
        }

        /// <summary>
        /// 用紙情報を更新します。
        /// </summary>
        /// <param name="i_lastTreePosition">末端情報</param>
        /// <remarks version="15.0.0" date="2015/08/11">
        /// 新規作成
        /// </remarks>
        private void updatePaperInformation(CDtCompositionPlace i_lastTreePosition) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".updatePaperInformation");

                // 最新の製本データ作成要求情報を取得し、要求情報が変更された場合、工程を更新する。
                if(updateBinderFileData() || m_prepressList.Count == 0) {

                    // Uses the same completion test as CreateImageInformation. Here, though, the
                    // list is never rebuilt as a relayout, and it is rebuilt only when the
                    // snapshot changed or the list is empty.
                    Boolean isCompletedDocument = false;
                    if(isFixedDocument()) {
                        CDtCompositionPlace compositionPlace = m_editDocument.GetLastPosition();
                        if(i_lastTreePosition.Equals(compositionPlace)) {
                            isCompletedDocument = true;
                        }
                    }

                    updatePrepressList(false, i_lastTreePosition, isCompletedDocument);
                    updatePaperCount();
                    updatePaperIDList();
                }
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updatePaperInformation");
            }
        }

        /// <summary>
        /// 画像生成情報製造のための製本済文書情報を管理しない指定を生成して返します。
        /// </summary>
        /// <param name="i_zoom">ズーム倍率</param>
        /// <param name="i_changePosition">状態変更があった区間の始点位置(区間指定に用いる)</param>
        /// <param name="i_isCompleted">製本済文書の全ての画像を生成するか否か</param>
        /// <param name="i_isOutputAnnotation">注釈を出力するか否か</param>
        /// <param name="i_callback">変更があった工程の個数分コールされる通知関数</param>
        /// <param name="i_callbackUserData">通知関数へ設定するユーザ定義</param>
        /// <returns>画像生成情報製造のため製本済文書情報を管理しない指定情報クラスの値</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private CDtInformationCreationParameter createInformationCreationParameter(Double i_zoom, CDtPrepressPosition i_changePosition, Boolean i_isCompleted, Boolean? i_isOutputAnnotation, CreatedInformationCallback i_callback, Object i_callbackUserData) {
            CDtInformationCreationParameter returnValue = null;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".createInformationCreationParameter",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_zoom, i_changePosition, i_isCompleted, i_isOutputAnnotation, i_callback, i_callbackUserData);

                // Collection<T> wraps the given list without copying, so the parameter sees
                // m_prepressList itself. This is why responses wait for the running image job
                // before changing the list.
                returnValue = new CDtInformationCreationParameter(new Collection<CDtPrepress>(m_prepressList));

                // A change position of -1/-1 means no changed range is given, as in the
                // synchronous CreateImageInformation call.
                if(i_changePosition != null) {
                    returnValue.ChangePosition.PrepressIndex = i_changePosition.PrepressIndex;
                    returnValue.ChangePosition.LayoutedPageIndex = i_changePosition.LayoutedPageIndex;
                } else {
                    returnValue.ChangePosition.PrepressIndex = -1;
                    returnValue.ChangePosition.LayoutedPageIndex = -1;
                }

                returnValue.IsCompleted = i_isCompleted;

                // A null annotation flag leaves the parameter's own default in place; both
                // background paths pass null.
                if(i_isOutputAnnotation != null) {
                    returnValue.IsOutputAnnotation = i_isOutputAnnotation.Value;
                }

                // The image job renders with the snapshot, settings and print mode held in these
                // fields at the time of the call.
                returnValue.EditDocument = m_editDocument;
                returnValue.DocumentPrintSettings = m_documentPrintSettings;
                returnValue.PrintMode = m_printMode;
                returnValue.Scale = i_zoom;
                returnValue.Callback = i_callback;
                returnValue.CallbackUserData = i_callbackUserData;
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogInformation(LOG_CLASS_NAME + ".createInformationCreationParameter : Return = {0}",returnValue);

                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createInformationCreationParameter", "Return = {0}", "CDtInformationCreationParameter");
            }

            return returnValue;
        }

        /// <summary>
        /// 中断状態にします。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void suspend() {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".suspend");
                checkException();

                // The first suspension, with the counter at zero or below, stops background work.
                // It aborts creation, waits for the image job and clears queued results and job
                // information, but keeps the process list so resume can continue from it. Nested
                // suspensions only count up, and checked arithmetic throws OverflowException
                // instead of wrapping.
                if(m_suspendCounter <= 0) {
                    // 中断処理を初回実行の場合、製本データ作成処理を中止して、キューをクリアしておく。
                    if(isRunning()) {
                        m_backgroundPrepressCreator.Abort();
                        m_imageCreateCaller.WaitEnd();
                        clearResultQueue();
                        m_currentJobInformation.Clear();
                    }

                    // 中断カウンタを1に設定する。
                    m_suspendCounter = 1;
                } else {
                    // 中断カウンタをインクリメントする。
                    m_suspendCounter = checked(m_suspendCounter + 1);
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".suspend");
            }
        }

        /// <summary>
        /// 中断状態でない状態にします。
        /// </summary>
        /// <param name="i_lastTreePosition">末端情報</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void resume(CDtCompositionPlace i_lastTreePosition) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".resume",
                    "Argument1 = {0}", i_lastTreePosition);
                checkException();

                Boolean isResume = false;

                // 中断カウンタをデクリメントする。
                if(m_suspendCounter == 1) {
                    // Only the resume that takes the counter from 1 to 0 restarts work. With three
                    // suspensions, the third resume restarts and the first two only count down. A
                    // resume at zero changes nothing.
                    m_suspendCounter = 0;
                    isResume = true;
                } else if(1 < m_suspendCounter) {
                    m_suspendCounter = checked(m_suspendCounter - 1);
                }

                // 初回実行の場合、製本データ作成処理を再開始する。
                if(isResume && isRunning()) {
                    // Creation is restarted only if its FinishOfAllPages result had not been
                    // popped before suspending. If the binder file changed meanwhile, the process
                    // list is discarded; otherwise it is cut back so that creation continues at
                    // the given position.
                    if(m_isTermOfCreating) {
                        // 前回製本データ作成要求の終了後に割り込んで、製本データ作成要求が発生していないか確認する。
                        if(m_binderFile.UpdateHistory.Equals(m_binderFileHistory) == false) {
                            // 前回製本データ作成要求の終了後に割り込んで、製本データ作成要求が発生した場合、作業用工程リストをクリアする。
                            m_prepressList.Clear();
                        } else if(i_lastTreePosition.IsInvalid == false) {
                            // 工程リストを指定された末端情報までにカットオフする。
                            ReadOnlyCollection<CDtPrepress> cuttedPrepressList = CDtPrepressCreator.CutoffPrepressList(m_prepressList.AsReadOnly(), new CDtTreePosition(i_lastTreePosition.ChapterIndex, i_lastTreePosition.PageIndex + 1));
                            // The cutoff point is one page past the given position: chapter 2,
                            // page 4 becomes tree position chapter 2, page 5. An invalid position
                            // leaves the list as it is.
                            m_prepressList = new List<CDtPrepress>(cuttedPrepressList);
                        }

                        // 中断中に行われた編集に向けた製本判定を行う
                        updateBinderFileData();

                        // バックグラウンド版の文書印刷設定と履歴情報を問い合わせる。
                        m_backgroundPrepressCreator.UpdateDocumentSettings();
                        // The background receives fresh settings and a new image-history clone
                        // taken after updateBinderFileData, so images from the restarted run carry
                        // the current history.
                        m_backgroundPrepressCreator.UpdateCallbackUserData(m_imageHistory.Clone());

                        // Creation restarts from the caller's position with the kept or cleared
                        // list. A pending re-creation flag is dropped, since finishing serial
                        // creation computes and starts re-creation again when needed.
                        m_backgroundPrepressCreator.StartCreate(i_lastTreePosition, m_prepressList);
                        m_state = DtBackgroundState.Creating;
                        m_isTermOfReCreating = false;
                        // 文書が確定しているなら、追加作成完了通知を行う。
                        if(isFixedDocument()) {
                            // If the last request was UpdateEnd or None, no further Update will
                            // come, so completion is announced at once.
                            m_backgroundPrepressCreator.FinishCreate();
                        }
                    }
                    // Re-creation restarts only if it was interrupted and no creation was
                    // restarted above, because that branch clears the flag.
                    if(m_isTermOfReCreating) {
                        DtReasonReCreate reasonReCreate = getReasonReCreate();
                        // The reason is recomputed from the current snapshot rather than
                        // remembered from when re-creation first began.
                        m_backgroundPrepressCreator.StartReCreate(reasonReCreate);
                        m_state = DtBackgroundState.ReCreating;
                    }
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".resume");
            }
        }
        /// <summary>
        /// 結果キューをクリアします。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void clearResultQueue() {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".clearResultQueue");

                // All queue access locks on the queue object itself, since results are pushed from
                // response and image callbacks while the consumer pops.
                lock(m_resultQueue) {
                    m_resultQueue.Clear();
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clearResultQueue");
            }
        }

        /// <summary>
        /// 結果データを結果キューにプッシュします。
        /// </summary>
        /// <param name="i_result">結果データ</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void pushResultQueue(CDtViewDataCreatorResult i_result) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".pushResultQueue",
                    "Argument1 = {0}", i_result);

                lock(m_resultQueue) {
                    m_resultQueue.Enqueue(i_result);
                    // PushedQueue is raised while the lock is held. A handler that pops on another
                    // thread must wait until the handler returns, while popping on the same thread
                    // re-enters the lock, which Monitor allows.
                    if(PushedQueue != null) {
                        PushedQueue(this, EventArgs.Empty);
                    }
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".pushResultQueue");
            }
        }
        /// <summary>
        /// 結果データを結果キューからポップします。
        /// </summary>
        /// <returns>結果データ</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private CDtViewDataCreatorResult popResultQueue() {
            CDtViewDataCreatorResult returnValue = null;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".popResultQueue");

                lock(m_resultQueue) {
                    if(0 < m_resultQueue.Count) {
                        returnValue = m_resultQueue.Dequeue();
                        // Popping FinishOfAllPages ends the current term: the creating flag is
                        // cleared if set, otherwise the re-creating one. With a creation followed
                        // by a re-creation, the first finish result clears creating and the second
                        // clears re-creating; resume relies on these flags.
                        if(returnValue != null && returnValue.ResultKind == DtViewDataCreatorResultKind.FinishOfAllPages) {
                            if(m_isTermOfCreating) {
                                m_isTermOfCreating = false;
                            } else if(m_isTermOfReCreating) {
                                m_isTermOfReCreating = false;
                            }
                        }
                    }
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".popResultQueue", "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// 例外発生をイベントで通知します。
        /// </summary>
        /// <param name="i_exception">例外の情報</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void notifyOccurredException(Exception i_exception) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".notifyOccurredException",
                    "Argument1 = {0}", i_exception);

                // The event is raised only when both an exception and a subscriber exist. An
                // exception from a handler is logged and swallowed, so reporting never throws back
                // into a callback.
                if(i_exception != null && OccurredException != null) {
                    CDtOccurredExceptionEventArgs args = new CDtOccurredExceptionEventArgs(i_exception);
                    OccurredException(this, args);
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".notifyOccurredException");
            }
        }
        
        /// <summary>
        /// 製本済文書の最終ページが画像作成されていない可能性を考慮して、画像作成を行います。
        /// </summary>
        /// <param name="i_imageHistory">イメージ生成要求情報</param>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private void callUpdateCompletedImage(CDtHistory i_imageHistory) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".callUpdateCompletedImage",
                    "Argument1 = {0}", i_imageHistory);

                // ページ数が一枚以上のときしか実行しない。
                if(0 < m_prepressList.Count && 0 < m_prepressList[m_prepressList.Count - 1].LayoutedPageList.Count) {
                    // 画像情報の作成パラメータを生成する。
                    CDtPrepressPosition changePosition = new CDtPrepressPosition();
                    // The change position is the last layouted page of the last process: with 3
                    // processes whose last holds 8 pages, it is process 2, page 7. Nothing happens
                    // when there are no processes or the last one has no pages.
                    changePosition.PrepressIndex = checked(m_prepressList.Count - 1);
                    changePosition.LayoutedPageIndex = checked(m_prepressList[m_prepressList.Count - 1].LayoutedPageList.Count - 1);
                    // The completed flag is true, and the callback and user data match those used
                    // for update notices, so the result is queued as an ordinary image update.
                    CDtInformationCreationParameter parameter = createInformationCreationParameter(
                        DEFAULT_ZOOM,
                        changePosition,
                        true,
                        null,
                        new CreatedInformationCallback(imageCreatedInformationCallback),
                        i_imageHistory);

                    // 画像情報を作成して画像更新情報を生成する。
                    m_imageCreateCaller.Call(parameter);

                    // 画像を生成中なら、画像生成処理が終了するまで待つ。
                    Exception exception2 = m_imageCreateCaller.WaitEnd();
                    // This job is waited for synchronously, so the caller queues its finish result
                    // only after this image has been reported. An error from the job is rethrown.
                    if(exception2 != null) {
                        CDtDefines.LOGGER.LogError(exception2.Message);
                        throw exception2;
                    }
                }
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".callUpdateCompletedImage");
            }
        }

        /// <summary>
        /// 再構築理由を返します。
        /// </summary>
        /// <returns>再構築理由</returns>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// 新規作成
        /// </remarks>
        private DtReasonReCreate getReasonReCreate() {
            // Reasons are combined as flags starting from none, so zero means no re-creation is
            // needed.
            DtReasonReCreate returnValue = 0;

            try {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getReasonReCreate");

                List<DtHeaderFooterMacroFormat> macroFormatList = new List<DtHeaderFooterMacroFormat>();
                macroFormatList.Add(DtHeaderFooterMacroFormat.PageNoAndTotalPages);

                #region 柱に総ページ数のみを含んでいるか

                // The header is examined first. If it is enabled and its macro is page number with
                // total pages, the footer is skipped, since a match there would set the same flag.
                Boolean actionIsSet = false;
                {
                    Boolean isSet = false;
                    Object isHeaderObj = m_editDocument.GetDocumentValue(DtAttribute.IsHeaderLayoutedPage);
                    if(isHeaderObj != null && (Boolean)isHeaderObj) {
                        isSet = true;
                    }

                    if(isSet) {
                        CDtHeaderFooter header = m_editDocument.GetDocumentValue(DtAttribute.Header) as CDtHeaderFooter;
                        if(header != null) {
                            actionIsSet = CDtHeaderFooterUtility.IsHeaderFooterMacro(header, macroFormatList);
                        }
                    }
                }

                if(actionIsSet == false) {
                    Boolean isSet = false;
                    Object isFooterObj = m_editDocument.GetDocumentValue(DtAttribute.IsFooterLayoutedPage);
                    if(isFooterObj != null && (Boolean)isFooterObj) {
                        isSet = true;
                    }
                    if(isSet) {
                        CDtHeaderFooter headerFooter = m_editDocument.GetDocumentValue(DtAttribute.Footer) as CDtHeaderFooter;
                        if(headerFooter != null) {
                            actionIsSet = CDtHeaderFooterUtility.IsHeaderFooterMacro(headerFooter, macroFormatList);
                        }
                    }
                }

                if(actionIsSet) {
                    returnValue |= DtReasonReCreate.HeaderFooterSetting;
                }

                #endregion 柱に総ページ数のみを含んでいるか

                #region 面付で「見開きを集中配置する」が指定されているか

                actionIsSet = false;

                // Under booklet printing, a ColorMode value on any chapter or any page adds
                // ExceptionBookletColorSetting, and the search stops at the first match. Other
                // print styles never add it.
                DtPrintStyle printStyle = (DtPrintStyle)m_editDocument.GetDocumentValue(DtAttribute.PrintStyle);
                if(DtPrintStyle.Booklet == printStyle) {
                    Int32 chapterCount = m_editDocument.GetChapterCount();

                    for(Int32 i = 0; i < chapterCount; ++i) {

                        #region 挿入指定のある章の場合

                        // A chapter-level value is enough, and the pages of that chapter are then
                        // not scanned.
                        if(m_editDocument.GetChapterValue(i, DtAttribute.ColorMode) != null) {
                            actionIsSet = true;
                        }
                        #endregion 挿入指定のある章の場合

                        #region 挿入指定のあるページがないか

                        if(actionIsSet == false) {
                            CDtChapter chapter = (CDtChapter)m_editDocument.GetChapter(i);
                            Int32 pageCount = chapter.GetPageCount();
                            for(Int32 j = 0; j < pageCount; ++j) {
                                CDtCompositionPlace compositionPlace = new CDtCompositionPlace(i, j);
                                if(m_editDocument.GetPageValue(compositionPlace, DtAttribute.ColorMode) != null) {
                                    actionIsSet = true;
                                    break;
                                }
                            }
                        }
                        #endregion 挿入指定のあるページがないか

                        if(actionIsSet) {
                            break;
                        }
                    }
                }

                if(actionIsSet) {
                    returnValue |= DtReasonReCreate.ExceptionBookletColorSetting;
                }

                #endregion 面付で「見開きを集中配置する」が指定されているか
            } catch(Exception exception) {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getReasonReCreate",
                    "Return = {0}", returnValue);
            }

            return returnValue;
        }
        #endregion

        #region 定数
        /// <summary>
        /// デフォルト時の表示倍率(100%)
        /// </summary>
        private Double DEFAULT_ZOOM = 1.0;
        #endregion 定数

        #region I_Disposableインタフェース
        /// <summary>
        /// リソースの状態です。
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// リソースが破棄されているかどうかをチェックします。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// CDtModuleManager/CDtViewDataCreatorの統合を実施。
        /// </remarks>
        protected void checkExceptionDisposed() {
            // Methods that reach this through checkException or isRunning throw
            // ObjectDisposedException after Dispose.
            if(m_disposed) {
                ObjectDisposedException exception = new ObjectDisposedException("CDtViewDataCreator.checkExceptionDisposed");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/06/15">
        /// 共通部インタフェース変更対応
        /// </remarks>
        /// <remarks version="15.0.0" date="2015/07/07">
        /// ClearメソッドをDisposeに変更
        /// </remarks>
        public void Dispose() {
            CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Dispose");

            // Dispose(true) releases the managed state, and SuppressFinalize follows the standard
            // dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);

            CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        /// <param name="i_disposing">マネージドリソースの解放要求</param>
        /// <remarks version="15.0.0" date="2015/06/15">
        /// 共通部インタフェース変更対応
        /// </remarks>
        /// <remarks version="15.0.0" date="2015/07/07">
        /// ClearメソッドをDisposeに変更
        /// </remarks>
        protected virtual void Dispose(bool i_disposing) {
            CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Dispose",
                "Argument1 = {0}", i_disposing);

            try {
                // Calls after the first Dispose do nothing.
                if(!m_disposed) {
                    if(i_disposing) {

                        // Subscribers are dropped first, so no PushedQueue or OccurredException is
                        // raised while the rest is released.
                        if (this.PushedQueue != null) {
                            this.PushedQueue = null;
                        }

                        if(this.OccurredException != null) {
                            this.OccurredException = null;
                        }

                        if(m_backgroundPrepressCreator != null) {
                            // The background creator is disposed before the queue is cleared, and
                            // references to shared objects are then dropped. Only the edited
                            // document, which was made with Copy(), is disposed among them.
                            m_backgroundPrepressCreator.Dispose();
                            m_backgroundPrepressCreator = null;
                        }

                        if(m_resultQueue != null) {
                            clearResultQueue();
                            m_resultQueue = null;
                        }

                        if(m_binderFile != null) {
                            m_binderFile = null;
                        }

                        if(m_editDocument != null) {
                            m_editDocument.Dispose();
                            m_editDocument = null;
                        }

                        if(m_binderFileHistory != null) {
                            m_binderFileHistory = null;
                        }

                        if(m_prepressList != null) {
                            m_prepressList.Clear();
                            m_prepressList = null;
                        }

                        if(m_paperIDList != null) {
                            m_paperIDList.Clear();
                            m_paperIDList = null;
                        }
                    }
                }
            } finally {
                // The flag is set in finally, so the instance counts as disposed even if a release
                // step throws.
                m_disposed = true;
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }
        #endregion

        #region ネストクラス
        /// <summary>
        /// Job情報のクラスです。
        /// </summary>
        private class CDtJobInformation {

            #region プロパティ
            /// <summary>
            /// 画像生成の時に再生成時の動きをするか否か
            /// </summary>
            public Boolean IsReCreateImage { get; set; }
            #endregion プロパティ

            #region コンストラクタ
            /// <summary>
            /// クラスの新しいインスタンスを初期化します。
            /// </summary>
            public CDtJobInformation() {
                // Starts cleared, so a new job information reports no re-creation.
                Clear();
            }
            #endregion コンストラクタ

            #region メソッド
            /// <summary>
            /// Job情報をクリアします。
            /// </summary>
            public void Clear() {
                IsReCreateImage = false;
            }
            #endregion メソッド
        }

        /// <summary>
        /// 画像情報生成の非同期呼び出し実行クラスです。
        /// </summary>
        /// <remarks version="15.0.0" date="2015/07/09">
        /// ネストクラス名を CImageCreateCaller から CDtImageCreateCaller に変更
        /// </remarks>
        /// <remarks version="15.0.0" date="2015/04/21">
        /// 共通部 src_test と iw/Library のコードの違いに対応
        /// </remarks>
        /// <remarks version="15.0.0" date="2015/05/12">
        /// 新規作成
        /// </remarks>
        private class CDtImageCreateCaller {
            #region フィールド
            /// <summary>
            /// メソッドデリゲートです。
            /// </summary>
            private Func<CDtInformationCreationParameter, Exception> m_method;

            /// <summary>
            /// 非同期結果データです。
            /// </summary>
            private IAsyncResult m_result;
            #endregion フィールド

            #region コンストラクタ
            /// <summary>
            /// クラスの新しいインスタンスを初期化します。
            /// </summary>
            /// <remarks version="15.0.0" date="2015/07/09">
            /// 引数 i_method を削除、通常版の処理を静的メソッドに変更。
            /// </remarks>
            /// <remarks version="15.0.0" date="2015/05/12">
            /// 新規作成
            /// </remarks>
            public CDtImageCreateCaller() {
                // A null delegate marks the caller as idle.
                m_method = null;
            }
            #endregion コンストラクタ

            #region メソッド
            /// <summary>
            /// 呼び出し中であるか否かを返します。
            /// </summary>
            /// <returns>呼び出し中であるか否か</returns>
            /// <remarks version="15.0.0" date="2015/05/12">
            /// 新規作成
            /// </remarks>
            public Boolean IsCalling() {
                // The caller counts as calling from Call until WaitEnd, even after the job has
                // finished, so every Call must be followed by WaitEnd before the next Call.
                return (m_method != null);
            }

            /// <summary>
            /// 指定された画像製造情報の情報を元に製造処理を行います。
            /// </summary>
            /// <param name="i_parameter">画像製造情報の情報</param>
            /// <remarks version="15.0.0" date="2015/05/12">
            /// 新規作成
            /// </remarks>
            public void Call(CDtInformationCreationParameter i_parameter) {

                if (IsCalling() == false) {

                    // 画像情報生成メソッドを保存し、メソッドを非同期で呼び出す。
                    m_method = CDtPreviewCreator.CreateInformation;
                    // Runs CDtPreviewCreator.CreateInformation through the delegate's BeginInvoke,
                    // so Call returns at once while the job runs asynchronously. Results are
                    // reported through the callback in the parameter.
                    m_result = m_method.BeginInvoke(i_parameter, null, null);
                } else {
                    // A second Call before WaitEnd is rejected.
                    InvalidOperationException exception = new InvalidOperationException("CDtViewDataCreator.Call IsCalling()==false");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
            }

            /// <summary>
            /// 呼び出し中であった場合、呼び出し終了するまで待ちます。
            /// </summary>
            /// <returns>例外情報</returns>
            /// <remarks version="15.0.0" date="2015/05/12">
            /// 新規作成
            /// </remarks>
            public Exception WaitEnd() {
                Exception returnValue = null;

                // 呼び出し中なら、同期型で呼び出しが終了するまで待ち、呼び出しに使っていたメンバをクリアする。
                if(IsCalling()) {
                    // EndInvoke blocks until the job ends and yields the Exception returned by
                    // CreateInformation; an exception thrown by that method is rethrown from
                    // EndInvoke instead. Clearing the delegate afterwards allows the next Call.
                    returnValue = m_method.EndInvoke(m_result);
                    m_method = null;
                }

                // Null means that no job was pending or that the job returned no error.
                return returnValue;
            }
            #endregion メソッド
        }
        #endregion ネストクラス
    }
}
