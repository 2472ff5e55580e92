/*
 * Keeps the annotation and signature-data collections of a PDF document in step with the document
 * model, one page and one request type at a time. A refresh goes through updateSourceAsync. It
 * records a cache state for the page and runs a fetch from the model facade as a task on the
 * thread order control. The state then posts each fetched item to the dispatcher captured at
 * construction, where updateResultAnnotation or updateResultSignature applies it to the observable
 * collections. A state moves from Preparations to Acquisition to Notification and ends in
 * Completion or ErrorEnd; at the end cacheStateCompleted raises UpdateCompleted and drops it from
 * the tracked list. A Guid token stamped on each request lets ClearSource discard late results,
 * and handles from RefuseAsync turn the asynchronous entry points away. Page deletions, insertions
 * and moves are folded into per-annotation page offsets and written back in one pass, and one
 * static lock guards the shared lists of all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ThreadControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// フォームビュー用の注釈とサインデータの管理を行うマネージャクラス
    /// </summary>
    internal sealed class CDtSourceManager : IDisposable
    {
        #region クラス変数・定数

        /// <summary>
        /// タスクの空き状態に対する優先度(大きいほど優先度が高い意味)
        /// </summary>
        private const int TASK_PRIORITY = 10;

        /// <summary>
        /// 注釈情報に対する文字列比較用コンパレータ(座標順)
        /// </summary>
        private static readonly CDtAnnotationInfoComparer s_annotationComparerLocation = new CDtAnnotationInfoComparer(CDtAnnotationInfoComparer.DtOrderTypes.Location);

        /// <summary>
        /// 注釈情報に対する文字列比較用コンパレータ(タブオーダー順)
        /// </summary>
        private static readonly CDtAnnotationInfoComparer s_annotationComparerTab = new CDtAnnotationInfoComparer(CDtAnnotationInfoComparer.DtOrderTypes.Tab);

        /// <summary>
        /// 注釈情報に対する文字列比較用コンパレータ(Z-Index順)
        /// </summary>
        private static readonly CDtAnnotationInfoComparer s_annotationComparerZ = new CDtAnnotationInfoComparer(CDtAnnotationInfoComparer.DtOrderTypes.Z);

        /// <summary>
        /// サインデータに対する文字列比較用コンパレータ
        /// </summary>
        private static readonly CDtSignatureDataComparer s_signatureComparer = new CDtSignatureDataComparer();

        /// <summary>
        /// 排他制御用オブジェクト
        /// </summary>
        private static object s_lockObject = new object();
        #endregion

        #region クラスメソッド

        /// <summary>
        /// 注釈情報コレクション直下のアイテムの等価比較に用いる注釈情報コンパレータインスタンスを取得するプロパティ
        /// </summary>
        internal static IEqualityComparer<CDtAbstractAnnotationInfo> AnnotationEqualityComparer
        {
            // Returns the Location comparer, but its Equals does not use the location order: two
            // infos are equal when creation date, page number, annotation ID and application type
            // all match. Any of the three instances would therefore judge equality the same way.
            get
            {
                return s_annotationComparerLocation;
            }
        }

        /// <summary>
        /// 注釈情報の大小比較に用いる注釈情報コンパレータインスタンスを取得するプロパティ
        /// </summary>
        internal static IComparer<CDtAbstractAnnotationInfo> AnnotationComparerByLocation
        {
            // Sorts by page number, then the top, then the left of the outer rectangle. Ties are
            // broken by creation date, page, annotation ID and type, so Compare gives 0 only for
            // infos that Equals also treats as the same.
            get
            {
                return s_annotationComparerLocation;
            }
        }

        /// <summary>
        /// 注釈情報の大小比較に用いる注釈情報コンパレータインスタンスを取得するプロパティ
        /// </summary>
        internal static IComparer<CDtAbstractAnnotationInfo> AnnotationComparerByTab
        {
            // Sorts by creation date, then by ZIndex, with the same creation/page/ID/type
            // tie-break as the other orders.
            get
            {
                return s_annotationComparerTab;
            }
        }

        /// <summary>
        /// 注釈情報の大小比較に用いる注釈情報コンパレータインスタンスを取得するプロパティ
        /// </summary>
        internal static IComparer<CDtAbstractAnnotationInfo> AnnotationComparerByZOrder
        {
            // Sorts by ZIndex only; infos with equal ZIndex fall back to the creation/page/ID/type
            // tie-break.
            get
            {
                return s_annotationComparerZ;
            }
        }

        /// <summary>
        /// サインデータコレクション直下のアイテムの等価比較に用いるサインデータコンパレータインスタンスを取得するプロパティ
        /// </summary>
        internal static IEqualityComparer<CDtSignatureData> SignatureEqualityComparer
        {
            // Shares its instance with SignatureComparer. Two signature data are equal when
            // signature date (or DateTime.MaxValue when the date is disabled), page number,
            // signature ID and certificate type all match.
            get
            {
                return s_signatureComparer;
            }
        }

        /// <summary>
        /// サインデータの大小比較に用いるサインデータコンパレータインスタンスを取得するプロパティ
        /// </summary>
        internal static IComparer<CDtSignatureData> SignatureComparer
        {
            get
            {
                return s_signatureComparer;
            }
        }
        #endregion

        #region インスタンス変数・定数

        /// <summary>
        /// このクラスが保持している注釈情報コレクション
        /// </summary>
        internal ObservableCollection<CDtAbstractAnnotationInfo> AnnotationSource { get; private set; }

        /// <summary>
        /// このクラスが保持しているサインデータコレクション
        /// </summary>
        internal ObservableCollection<CDtSignatureData> SignatureSource { get; private set; }

        /// <summary>
        /// 検証済みのサインデータIDをまとめているリスト
        /// </summary>
        internal IList<int> VerifiedSignatureList { get; private set; }

        /// <summary>
        /// 現在キャッシュ待ちの要求件数(未遂行も含め)を取得するプロパティ
        /// </summary>
        internal int RequestCount
        {
            // Counts every tracked state that is neither None nor Completion, so Preparations,
            // Acquisition, Notification and ErrorEnd states all count. Gives 0 once Dispose has
            // set the list to null.
            get
            {
                int result = 0;

                lock (s_lockObject)
                {
                    if (m_cacheStatus != null)
                    {
                        result = m_cacheStatus.Count(a => !a.Status.Equals(DtCacheStates.None) && !a.Status.Equals(DtCacheStates.Completion));
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// 現在、非同期での情報取得を拒絶しているか否かを取得するプロパティ
        /// </summary>
        internal bool IsRefusingAsync
        {
            // Stays true while at least one handle returned by RefuseAsync has not been disposed;
            // two nested RefuseAsync calls need two disposals before this turns false again.
            get
            {
                return 0 < m_refuseAsyncCount;
            }
        }
        #endregion

        #region インスタンスイベント

        /// <summary>
        /// キャッシュが更新を行うために必要とするデータの情報を欲している際に発行されるイベント
        /// </summary>
        internal event EventHandler UpdateRequired;

        /// <summary>
        /// キャッシュのステータスが変化した時に発行されるイベント
        /// </summary>
        internal event EventHandler<CDtSourceUpdateCompletedEventArgs> UpdateCompleted;

        /// <summary>
        /// 検証した署名情報を返すイベント
        /// </summary>
        internal event EventHandler<CDtSignatureVerifyEventArgs> SignatureVerified;

        /// <summary>
        /// 更新完了を返すイベント
        /// </summary>
        public event EventHandler<CDtSourceUpdateCompletedEventArgs> CompleteAnnoUpdateProc;

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private CDtSourceManager()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_pdfModelFacade">
        /// 連携先のドキュメントモデル
        /// </param>
        /// <param name="i_annotationSource">
        /// 初期化に用いる注釈情報コレクション
        /// </param>
        /// <param name="i_signatureSource">
        /// 初期化に用いるサインデータコレクション
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// i_pdfModelFacadeにnullが挿入された場合
        /// </exception>
        internal CDtSourceManager(CDtPDFModelFacade i_pdfModelFacade, IEnumerable<CDtAbstractAnnotationInfo> i_annotationSource, IEnumerable<CDtSignatureData> i_signatureSource)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceManager.CDtSourceManager", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pdfModelFacade, i_annotationSource, i_signatureSource);

                // The null check comes before any field is assigned, so a failed construction
                // leaves no partly set state behind.
                if (i_pdfModelFacade == null)
                {
                    CDtDefines.LOGGER.LogError("i_pdfModelFacadeにnullは渡せません");
                    throw new ArgumentNullException("i_pdfModelFacade");
                }

                // An argument that already is an ObservableCollection is kept as the same instance
                // and changed in place, so the caller sees every later update. Any other
                // enumerable, or null, is replaced by an empty collection and its items are not
                // copied.
                this.AnnotationSource = i_annotationSource as ObservableCollection<CDtAbstractAnnotationInfo> ?? new ObservableCollection<CDtAbstractAnnotationInfo>();
                this.SignatureSource = i_signatureSource as ObservableCollection<CDtSignatureData> ?? new ObservableCollection<CDtSignatureData>();
                this.VerifiedSignatureList = new List<int>();
                this.m_disposed = false;
                this.m_refuseAsyncCount = 0;
                // Fetched results are later posted to this dispatcher, so the manager must be
                // built on the thread that owns the bound UI collections.
                this.m_uiDispatcher = Dispatcher.CurrentDispatcher;
                // An empty token means no update generation is live yet; the first update call
                // creates a fresh Guid and stamps it on its requests.
                this.m_token = Guid.Empty;
                this.m_pdfModelFacade = i_pdfModelFacade;
                this.m_cacheStatus = new List<CDtSourceCacheState>();
                this.m_threadOrderControl = new CDtThreadOrderControl();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceManager.CDtSourceManager");
            }
        }

        #endregion

        #region インスタンスメソッド

        #region コントロールメソッド

        /// <summary>
        /// オブジェクトを破棄する。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトを破棄する。
        /// </summary>
        /// <param name="i_disposeManaged">
        /// マネージド・オブジェクトのみを破棄する(false:アンマネージド・オブジェクト等も破棄する)
        /// </param>
        private void Dispose(bool i_disposeManaged)
        {
            // The lock is static, so disposal also excludes work on the tracked lists of every
            // other instance.
            lock (s_lockObject)
            {
                if (this.m_disposed)
                {
                    return;
                }

                if (i_disposeManaged)
                {
                    if (this.m_cacheStatus != null)
                    {
                        foreach (var cacheState in this.m_cacheStatus)
                        {
                            try
                            {
                                // Only a task the thread order control still knows is aborted.
                                // KeyNotFoundException is swallowed because the task can leave the
                                // control between the check and the abort.
                                if (!string.IsNullOrEmpty(cacheState.ThreadKey) && this.m_threadOrderControl.IsContainKey(cacheState.ThreadKey))
                                {
                                    this.m_threadOrderControl.Abort(cacheState.ThreadKey);
                                }
                            }
                            catch (KeyNotFoundException)
                            {
                            }

                            // Disposing a state aborts its pending dispatcher operations and
                            // raises its Disposed event; cacheStateCompleted is not called from
                            // here.
                            cacheState.Dispose();
                        }

                        this.m_cacheStatus.Clear();
                        // With the list set to null, RequestCount returns 0 and
                        // cacheStateCompleted skips the removal for any state that still finishes
                        // later.
                        this.m_cacheStatus = null;
                    }

                    if (this.m_threadOrderControl != null)
                    {
                        this.m_threadOrderControl.Dispose();
                        this.m_threadOrderControl = null;
                    }

                    if (this.m_pdfModelFacade != null)
                    {
                        this.m_pdfModelFacade = null;
                    }
                }

                // The flag is set even when only unmanaged cleanup was asked for, so a second
                // Dispose call returns at once.
                this.m_disposed = true;
            }
        }
        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// オブジェクトの文字列表現を返す。
        /// </summary>
        /// <returns>オブジェクトを表す文字列</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.Append("AnnotationSource : ").Append(this.AnnotationSource);
            builder.Append(", SignatureSource : ").Append(this.SignatureSource);
            // RequestCount takes the static lock, so building this string blocks briefly while
            // another thread holds it.
            builder.Append(", RequestCount : ").Append(this.RequestCount);

            return builder.ToString();
        }
        #endregion

        #region 状態取得メソッド
        #endregion

        #region 同期処理メソッド

        /// <summary>
        /// 指定情報でソースの注釈情報を非同期更新する。
        /// </summary>
        /// <param name="i_annotationInfo">
        /// 注釈情報
        /// </param>
        internal void UpdateAnnotation(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Wraps the single info in a one-item list, so it takes the same per-page push path as
            // a batch.
            this.UpdateAnnotation(new List<CDtAbstractAnnotationInfo> { i_annotationInfo });
        }

        /// <summary>
        /// 指定情報でソースの注釈情報を非同期更新する。
        /// </summary>
        /// <param name="i_annotationInfoList">
        /// 注釈情報のリスト
        /// </param>
        internal void UpdateAnnotation(IList<CDtAbstractAnnotationInfo> i_annotationInfoList)
        {
            // Applies caller-supplied infos straight to the collection without asking the model.
            // Each page gets its own Acquisition state whose items are pushed to the dispatcher
            // and then flushed by the wait. A fetch that was still pending for that page is
            // cancelled first and re-issued afterwards, so the model data lands after the pushed
            // items.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceManager.UpdateAnnotation", "Argument1 = {0}", i_annotationInfoList);

                if (this.m_token == Guid.Empty)
                {
                    this.m_token = Guid.NewGuid();
                }

                // Groups are built from page-ordered items, so pages are handled in ascending
                // order; infos on pages 3, 1 and 3 give a group for page 1 and then one for page 3
                // holding two infos.
                foreach (var refreshGroup in i_annotationInfoList.OrderBy(annotation => annotation.PageNumber).GroupBy(annotation => annotation.PageNumber))
                {
                    var mergedRequest = (CDtSourceUpdateRequest)null;
                    var cacheState = this.getCacheState(refreshGroup.Key, DtRequestTypes.Annoatations);

                    if (cacheState != null)
                    {
                        try
                        {
                            // Only a state still in Preparations is cancelled and its request kept
                            // for re-issue; a state already in Acquisition or Notification is
                            // simply waited for.
                            if (!string.IsNullOrEmpty(cacheState.ThreadKey) && this.m_threadOrderControl.IsContainKey(cacheState.ThreadKey) && cacheState.Status == DtCacheStates.Preparations)
                            {
                                this.m_threadOrderControl.Abort(cacheState.ThreadKey);
                                mergedRequest = cacheState.Request;
                            }
                        }
                        catch (KeyNotFoundException)
                        {
                            // If the task vanished between the check and the abort, its request is
                            // still re-issued after the push.
                            mergedRequest = cacheState.Request;
                        }

                        this.waitCacheCompletion(cacheState);
                    }

                    // Creating the state adds it to the tracked list and raises UpdateRequired;
                    // Request and Status are filled in right after, so until then its PageIndex
                    // reads -1.
                    cacheState = this.createCacheState(refreshGroup.Key, DtRequestTypes.Annoatations);
                    cacheState.Request = new CDtSourceUpdateRequest
                    {
                        Token = this.m_token,
                        RequestType = DtRequestTypes.Annoatations,
                        PageIndex = refreshGroup.Key
                    };
                    // The state is moved to Acquisition before the push so RequestCount counts it
                    // and no merge targets it.
                    cacheState.Status = DtCacheStates.Acquisition;

                    var input = refreshGroup.ToList();
                    // PushResult queues every info as a dispatcher operation at Input priority and
                    // moves the state to Notification, or straight to Completion when the group is
                    // empty.
                    cacheState.PushResult(input);

                    // In Notification the wait calls Abort. On the dispatcher thread this applies
                    // all still queued infos inline before returning; on any other thread they are
                    // dropped with a warning.
                    this.waitCacheCompletion(cacheState);

                    if (mergedRequest != null)
                    {
                        // The cancelled fetch is rescheduled with merging allowed, so it can
                        // absorb a request that arrived meanwhile for the same page.
                        this.updateSourceAsync(mergedRequest, true);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceManager.UpdateAnnotation");
            }
        }

        /// <summary>
        /// 指定ページでソースの関連情報を同期更新する。
        /// </summary>
        /// <param name="i_pageIndex">
        /// ページ位置
        /// </param>
        internal void UpdateAnnotation(int i_pageIndex)
        {
            // Schedules a full-page annotation fetch and blocks until every tracked state of that
            // page is finished. Unlike UpdateAnnotaionAsync, this path does not check the
            // RefuseAsync counter.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceManager.UpdateAnnotation", "Argument1 = {0}", i_pageIndex);

                var request = new CDtSourceUpdateRequest
                {
                    RequestType = DtRequestTypes.Annoatations,
                    PageIndex = i_pageIndex
                };
                this.updateSourceAsync(request, true);

                // Waits for all states of the page, not just annotation ones, so a signature fetch
                // set off by a signature annotation on this page may also be waited for if it is
                // already tracked.
                this.waitCacheCompletion(i_pageIndex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceManager.UpdateAnnotation", "Return = {0}", (object)null);
            }
        }

        /// <summary>
        /// 指定ページでソースの注釈情報を非同期更新する。
        /// </summary>
        /// <param name="i_pageIndex">
        /// ページ位置
        /// </param>
        /// <returns>
        /// 注釈情報の更新に成功したならtrue、そうでなければfalse
        /// </returns>
        internal bool UpdateAnnotaionAsync(int i_pageIndex)
        {
            // Returns false without scheduling while any RefuseAsync handle is alive. An
            // InvalidOperationException, such as the one Abort throws while a dispatcher operation
            // is executing, is logged and also gives false.
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceManager.UpdateAnnotaionAsync", "Argument1 = {0}", i_pageIndex);

                if (0 < this.m_refuseAsyncCount)
                {
                    return result;
                }

                var request = new CDtSourceUpdateRequest
                {
                    RequestType = DtRequestTypes.Annoatations,
                    PageIndex = i_pageIndex
                };
                // With merging allowed, a pending Preparations fetch for the same page is
                // cancelled and folded into this request instead of running twice.
                this.updateSourceAsync(request, true);
                result = true;
            }
            catch (InvalidOperationException ivoe)
            {
                CDtDefines.LOGGER.LogErrorException(ivoe);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceManager.UpdateAnnotaionAsync", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定サインデータでソースの注釈情報を非同期で検証を行う。大量のサインを一括して更新するときは、内部的に
        /// 1サインが下回るまで分割し、ページ毎に並列処理を行う
        /// </summary>
        /// <param name="i_signatureList">
        /// サインデータのリスト
        /// </param>
        /// <returns>
        /// 検定の更新に成功したならtrue、そうでなければfalse
        /// </returns>
        internal bool VerifySignatureAsync(IList<CDtSignatureData> i_signatureList)
        {
            // Schedules one signature fetch per page with logo paths and verification turned on.
            // It then raises SignatureVerified right away with the input signatures, before any
            // fetch has finished. Returns false when refused or on InvalidOperationException.
            var result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceManager.VerifySignatureAsync", "Argument1 = {0}", i_signatureList);

                if (0 < this.m_refuseAsyncCount)
                {
                    return result;
                }

                // A null list means verify every signature currently held in SignatureSource.
                if (i_signatureList == null)
                {
                    i_signatureList = this.SignatureSource;
                }

                // GroupBy keeps groups in the order of their first member after sorting. A
                // signature dated earlier on page 2 puts page 2's request before page 0's when
                // page 0's signatures are dated later. The query is deferred and is enumerated
                // again for the event below.
                var pageInfo = i_signatureList.OrderBy(a => a, SignatureComparer).GroupBy(a => a.PageNumber);

                foreach (var refreshGroup in pageInfo)
                {
                    // Each request names its page's signature IDs, which also lowers its task
                    // priority in updateSourceAsync from 10 to -10.
                    var request = new CDtSourceUpdateRequest
                        {
                            RequestType = DtRequestTypes.Signatures,
                            PageIndex = refreshGroup.Key,
                            SignatureIDList = refreshGroup.Select(a => a.SignatureID).ToList(),
                            OptionFlag = DtRequestOptionFlags.WithLogoPath | DtRequestOptionFlags.WithVerifySignature
                        };
                    // Merging is off, so an existing state for that page and type is waited for
                    // and this request then runs on its own.
                    this.updateSourceAsync(request, false);
                }

                if (this.SignatureVerified != null)
                {
                    // The event arguments carry the signature objects that were passed in, not the
                    // results of verification, since the fetches are still running.
                    var verifyArgs = new CDtSignatureVerifyEventArgs(pageInfo.SelectMany(a => a).ToList());
                    this.SignatureVerified(this, verifyArgs);
                }

                result = true;
            }
            catch (InvalidOperationException ivoe)
            {
                CDtDefines.LOGGER.LogErrorException(ivoe);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceManager.VerifySignatureAsync", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定情報からソースの注釈情報を削除する。
        /// </summary>
        /// <param name="i_pageIndex">
        /// 対象ページ
        /// </param>
        /// <param name="i_annotationID">
        /// 注釈ID
        /// </param>
        internal void RemoveAnnotation(int i_pageIndex, uint i_annotationID)
        {
            // Wraps the single ID in a one-item list for the list overload.
            this.RemoveAnnotation(i_pageIndex, new List<uint> { i_annotationID });
        }

        /// <summary>
        /// 指定情報からソースの注釈情報を削除する。
        /// </summary>
        /// <param name="i_pageIndex">
        /// 対象ページ
        /// </param>
        /// <param name="i_annotationIdList">
        /// 注釈IDリスト
        /// </param>
        internal void RemoveAnnotation(int i_pageIndex, IList<uint> i_annotationIdList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceManager.RemoveAnnotation", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_annotationIdList);

                // Waiting first lets any result still in flight for this page land before the
                // removal, so it cannot reappear afterwards.
                this.waitCacheCompletion(i_pageIndex);

                lock (s_lockObject)
                {
                    // Pairs each info with its index, keeps those on the page whose ID is listed
                    // (or all on the page when the list is null), and removes from the highest
                    // index down. Removing indices 5 and then 2 leaves the earlier index valid;
                    // removing 2 first would shift 5 to 4. ToList fixes the set before the
                    // collection changes.
                    foreach (var removeItem in this.AnnotationSource.Select((item, index) => new Tuple<CDtAbstractAnnotationInfo, int>(item, index)).Where(a =>
                        i_pageIndex.Equals(a.Item1.PageNumber) &&
                        (i_annotationIdList == null || i_annotationIdList.Contains(a.Item1.AnnotationID))).OrderByDescending(a => a.Item2).ToList())
                    {
                        // A signature annotation also takes out the first signature data with the
                        // same page and signature ID, so the two collections stay paired.
                        if (removeItem.Item1.AppAnnotationType == AnnotationTypes.Signature)
                        {
                            var signatureInfo = removeItem.Item1 as CDtSignatureAnnotationInfo;
                            var removeSignature = this.SignatureSource.FirstOrDefault(a =>
                                a.PageNumber.Equals(signatureInfo.PageNumber) &&
                                a.SignatureID.Equals(signatureInfo.SignatureID));

                            if (removeSignature != null)
                            {
                                this.SignatureSource.Remove(removeSignature);
                            }
                        }

                        this.AnnotationSource.RemoveAt(removeItem.Item2);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceManager.RemoveAnnotation");
            }
        }

        /// <summary>
        /// ソースの注釈情報の非同期更新を拒否するためのDisposeできるインスタンスを返す。
        /// </summary>
        /// <returns>
        /// Disposeできるインスタンス
        /// </returns>
        internal IDisposable RefuseAsync()
        {
            // Returns a bare cache state used only as a disposable handle: it has no delegate, is
            // never tracked, and its Disposed event lowers the counter again. The count is raised
            // and lowered without the lock.
            CDtSourceCacheState cacheState = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceManager.RefuseAsync");

                cacheState = new CDtSourceCacheState(null, null);
                cacheState.Disposed += this.refuseAsyncDeferDisposed;

                ++this.m_refuseAsyncCount;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceManager.RefuseAsync", "Return = {0}", cacheState);
            }

            return cacheState;
        }

        /// <summary>
        /// ページの移動又はコピー、回転に際しての注釈の更新
        /// </summary>
        /// <param name="i_pageSettingsList">
        /// 用紙情報のコレクション
        /// </param>
        internal void MovePageAffect(IList<CDtPageChangeSettings> i_pageSettingsList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceManager.MovePageAffect", "Argument1 = {0}", i_pageSettingsList);

                if (i_pageSettingsList != null)
                {
                    IList<int> dirtyPageList = null;

                    lock (s_lockObject)
                    {
                        // The pages touched are those holding annotations plus those with a
                        // tracked state. Their maximum bounds every shifting loop below, so pages
                        // beyond it are never visited.
                        dirtyPageList = this.AnnotationSource.Select(a => a.PageNumber).Union(this.m_cacheStatus.Select(a => a.PageIndex)).Distinct().ToList();
                    }

                    if (0 < dirtyPageList.Count())
                    {
                        // Collects the net page offset for each affected annotation. All
                        // adjustments look annotations up by their original page number, since
                        // PageNumber is rewritten only in the final step.
                        var affectedInfoDictionary = new CDtLooseDictionary<CDtAbstractAnnotationInfo, int>(AnnotationEqualityComparer);

                        #region 削除ページの消去
                        // Deleted pages are handled highest first, and each takes -1 for every
                        // later page up to the maximum. Deleting pages 2 and 5 with a maximum of
                        // 7: page 5 is cleared and pages 6 and 7 get -1, then page 2 is cleared
                        // and pages 3 to 7 get -1, so page 7 ends at 5.
                        foreach (var page in i_pageSettingsList.Where(a => a.Kind.Equals(CDtPageChangeSettings.DtKind.Delete))
                                                               .Select(a => a.OldPageIndex)
                                                               .OrderByDescending(a => a))
                        {
                            this.RemoveAnnotation(page, null);
                            for (var i = page + 1; i <= dirtyPageList.Max(); i++)
                            {
                                this.adjustAffectedPageIndex(i, -1, affectedInfoDictionary);
                            }
                        }
                        #endregion

                        #region 挿入ページの確保
                        // Inserted indices come in ascending order, and insertOffset turns each
                        // new index back into an original page number. Inserting at 1 and 3 shifts
                        // original pages 1 and up by +1, then original pages 2 and up by +1 again,
                        // so original page 1 lands on 2 and original page 2 on 4.
                        var insertIndexList = i_pageSettingsList.Where(a => a.Kind.Equals(CDtPageChangeSettings.DtKind.Add))
                                                                .Select(a => a.NewPageIndex)
                                                                .OrderBy(a => a);
                        var insertOffset = 0;
                        foreach (var insertIndex in insertIndexList)
                        {
                            for (var i = insertIndex - insertOffset; i <= dirtyPageList.Max(); i++)
                            {
                                this.adjustAffectedPageIndex(i, 1, affectedInfoDictionary);
                            }

                            ++insertOffset;
                        }
                        #endregion

                        #region 移動ページの調整
                        // Moves that leave a page in place are dropped. moveOriginalQue is a
                        // deferred projection of the source pages, used to skip sources and to
                        // count those before a page.
                        var movePairQue = i_pageSettingsList.Where(a => a.Kind.Equals(CDtPageChangeSettings.DtKind.Move) && !a.OldPageIndex.Equals(a.NewPageIndex))
                                                            .Select(a => Tuple.Create(a.OldPageIndex, a.NewPageIndex))
                                                            .OrderByDescending(a => a.Item2);
                        var moveOriginalQue = movePairQue.Select(pair => pair.Item1);
                        foreach (var movePair in movePairQue)
                        {
                            // The moved page gets target minus source. Moving page 1 to 3 gives it
                            // +2, and moving page 4 to 1 gives it -3.
                            this.adjustAffectedPageIndex(movePair.Item1, movePair.Item2 - movePair.Item1, affectedInfoDictionary);
                        }

                        // Every other page closes up over the sources before it, then steps past
                        // each target at or before its new place. Moving page 1 to 3 gives pages 2
                        // and 3 -1 each; moving pages 0 and 1 to 3 and 4 gives pages 2, 3 and 4 -2
                        // each. Pages that are themselves the source of a move are not shifted here.
                        var moveTargetList = movePairQue.Select(pair => pair.Item2).OrderBy(a => a).ToList();
                        // The loop is skipped when there are no moves. Moving page 4 to 1: page 1
                        // gives 1-0=1, target 1 is not above it, so 2 (+1); pages 2 and 3 likewise
                        // step up by one; page 4 is a source and is skipped; page 5 gives 5-1=4,
                        // then 5, so it is unchanged.
                        for (var i = 0; 0 < moveTargetList.Count && i <= dirtyPageList.Max(); i++)
                        {
                            if (!moveOriginalQue.Contains(i))
                            {
                                var newIndex = i - moveOriginalQue.Count(a => a < i);
                                foreach (var target in moveTargetList)
                                {
                                    if (target <= newIndex)
                                    {
                                        newIndex++;
                                    }
                                }

                                if (newIndex != i)
                                {
                                    this.adjustAffectedPageIndex(i, newIndex - i, affectedInfoDictionary);
                                }
                            }
                        }
                        #endregion

                        #region 注釈の調整
                        // Each entry pairs an annotation's current index with its net offset.
                        // Entries are gathered and applied under one lock so the indices stay
                        // valid until they are used.
                        if (0 < affectedInfoDictionary.Keys.Count())
                        {
                            var refreshAnnotationIndexInfo = (IList<Tuple<int, int>>)null;

                            lock (s_lockObject)
                            {
                                refreshAnnotationIndexInfo = this.AnnotationSource
                                                                 .Select((item, index) => Tuple.Create(item, index))
                                                                 .Where(a => affectedInfoDictionary.ContainsKey(a.Item1))
                                                                 .Select(a => Tuple.Create(a.Item2, affectedInfoDictionary[a.Item1]))
                                                                 .ToList();

                                this.updatePageAffect(refreshAnnotationIndexInfo);
                            }
                        }
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceManager.MovePageAffect");
            }
        }

        /// <summary>
        /// アイテムソースの消去
        /// </summary>
        internal void ClearSource()
        {
            // Resetting the token makes every result still in flight carry an outdated token, so
            // both result handlers drop it; the next update starts a new generation. Tracked
            // states and VerifiedSignatureList are left as they are.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceManager.ClearSource");

                this.m_token = Guid.Empty;
                this.SignatureSource.Clear();
                this.AnnotationSource.Clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceManager.ClearSource");
            }
        }

        /// <summary>
        /// 非同期更新を拒否する処理を破棄
        /// </summary>
        /// <param name="i_sender">
        /// イベント送信先の処理
        /// </param>
        /// <param name="i_args">
        /// イベントの具体情報
        /// </param>
        private void refuseAsyncDeferDisposed(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.refuseAsyncDeferDisposed", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Runs once per handle, because a cache state raises Disposed only on its first
                // disposal.
                --this.m_refuseAsyncCount;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.refuseAsyncDeferDisposed");
            }
        }
        /// <summary>
        /// 指定キャッシュステータスによる更新の完了
        /// </summary>
        /// <param name="i_sender">
        /// キャッシュステータス
        /// </param>
        /// <param name="i_args">
        /// イベントの具体情報
        /// </param>
        private void cacheStateCompleted(object i_sender, EventArgs i_args)
        {
            // Runs when a state raises Completed, from Abort or after its last dispatcher
            // operation. ErrorEnd states raise no UpdateCompleted. The arguments flag an
            // annotation refresh, and a partial one when an ID list was named; a signature request
            // with IDs gives (page, false, true). A state without a request sends null arguments.
            var cacheState = i_sender as CDtSourceCacheState;

            try
            {
                if (cacheState != null && !cacheState.Status.Equals(DtCacheStates.ErrorEnd))
                {
                    if (this.UpdateCompleted != null)
                    {
                        var eventArgs = (CDtSourceUpdateCompletedEventArgs)null;

                        if (cacheState.Request != null)
                        {
                            var updatedAnnoatation = false;
                            var updatedPartial = false;

                            if (cacheState.Request.RequestType == DtRequestTypes.Annoatations)
                            {
                                updatedAnnoatation = true;

                                if (cacheState.Request.AnnotationIDList != null)
                                {
                                    updatedPartial = true;
                                }
                            }
                            else if (cacheState.Request.RequestType == DtRequestTypes.Signatures)
                            {
                                if (cacheState.Request.SignatureIDList != null)
                                {
                                    updatedPartial = true;
                                }
                            }

                            eventArgs = new CDtSourceUpdateCompletedEventArgs(cacheState.Request.PageIndex, updatedAnnoatation, updatedPartial);
                        }

                        this.UpdateCompleted(this, eventArgs);
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
            }
            finally
            {
                // In every case the state leaves the tracked list and is disposed, so a failing
                // handler cannot leave it counted in RequestCount.
                lock (s_lockObject)
                {
                    if (this.m_cacheStatus != null)
                    {
                        this.m_cacheStatus.Remove(cacheState);
                    }

                    cacheState.Dispose();
                }
            }
        }

        /// <summary>
        /// ページ番号と更新要求種別に応ずる更新要求の取得
        /// </summary>
        /// <param name="i_pageNumber">
        /// ページ番号
        /// </param>
        /// <param name="i_type">
        /// 更新要求種別
        /// </param>
        /// <returns>
        /// ページ番号と更新要求種別に対応したキャッシュ状態インスタンスを返す
        /// ページ番号と更新要求種別に対するキャッシュ状態インスタンスが確認できない場合はnullを返す
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// i_typeにNone(更新要求なし)が指定された場合
        /// </exception>
        private CDtSourceCacheState getCacheState(int i_pageNumber, DtRequestTypes i_type)
        {
            // Returns the first tracked state matching page and type, or null. None is rejected
            // because no state is ever created for it.
            var result = (CDtSourceCacheState)null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.getCacheState", "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_type);

                if (i_type.Equals(DtRequestTypes.None))
                {
                    throw new ArgumentException("i_typeにNoneは指定できません。");
                }

                lock (s_lockObject)
                {
                    if (this.m_cacheStatus != null && 0 < this.m_cacheStatus.Count)
                    {
                        result = this.m_cacheStatus.FirstOrDefault(
                            a => a.PageIndex.Equals(i_pageNumber) &&
                                 a.Request.RequestType.Equals(i_type));
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.getCacheState", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ページ番号と更新要求種別に応ずる更新要求の生成
        /// </summary>
        /// <param name="i_pageNumber">
        /// ページ番号
        /// </param>
        /// <param name="i_type">
        /// 更新要求種別
        /// </param>
        /// <returns>
        /// ページ番号と更新要求種別に対応した新規要求インスタンス
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// i_typeにNone(更新要求なし)が指定された場合
        /// </exception>
        private CDtSourceCacheState createCacheState(int i_pageNumber, DtRequestTypes i_type)
        {
            // Picks the result handler by type (annotations, otherwise signatures), hooks
            // completion and tracks the new state, then raises UpdateRequired. The caller must set
            // Request and Status afterwards.
            var result = (CDtSourceCacheState)null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.createCacheState", "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_type);

                if (i_type.Equals(DtRequestTypes.None))
                {
                    throw new ArgumentException("i_typeにNoneは指定できません。");
                }

                if (i_type == DtRequestTypes.Annoatations)
                {
                    result = new CDtSourceCacheState(this.updateResultAnnotation, this.m_uiDispatcher);
                }
                else
                {
                    result = new CDtSourceCacheState(this.updateResultSignature, this.m_uiDispatcher);
                }

                result.Completed += this.cacheStateCompleted;


                lock (s_lockObject)
                {
                    this.m_cacheStatus.Add(result);
                }

                if (this.UpdateRequired != null)
                {
                    this.UpdateRequired(this, EventArgs.Empty);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.createCacheState", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ソースの指定ページに対する更新が完了するまで、処理の実行を待つ。
        /// </summary>
        /// <param name="i_pageIndex">
        /// ページ位置
        /// </param>
        private void waitCacheCompletion(int i_pageIndex)
        {
            // The states are copied under the lock and waited on outside it, because waiting
            // blocks on tasks and dispatcher work that may need the same lock.
            var cacheStateList = new List<CDtSourceCacheState>();

            lock (s_lockObject)
            {
                foreach (var cacheState in this.m_cacheStatus)
                {
                    if (cacheState.PageIndex == i_pageIndex)
                    {
                        cacheStateList.Add(cacheState);
                    }
                }
            }

            foreach (var a in cacheStateList)
            {
                this.waitCacheCompletion(a);
            }
        }

        /// <summary>
        /// ソースの指定キャッシュが更新完了でステータスに設定(処理中の場合はタスク完了まで待つ)
        /// されるまで、処理の実行を待つ。
        /// </summary>
        /// <param name="i_cacheState">
        /// キャッシュ状態インスタンス
        /// </param>
        private void waitCacheCompletion(CDtSourceCacheState i_cacheState)
        {
            // Brings a state to its end. A Preparations state gets one Thread.Yield so its task
            // can start. A state still preparing or acquiring is waited for through its task, and
            // one left in Notification is aborted. Nothing is done after Dispose or for a null
            // state.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.waitCacheCompletion", "Argument1 = {0}", i_cacheState);

                if (!this.m_disposed && i_cacheState != null)
                {
                    if (i_cacheState.Status.Equals(DtCacheStates.Preparations))
                    {
                        Thread.Yield();
                    }

                    if (i_cacheState.Status.Equals(DtCacheStates.Preparations) || i_cacheState.Status.Equals(DtCacheStates.Acquisition))
                    {
                        // The task is found by the state's thread key; if the control returns no
                        // Task the wait is skipped.
                        var task = this.m_threadOrderControl.GetSource(i_cacheState.ThreadKey) as Task;

                        if (task != null)
                        {
                            task.Wait();
                        }
                    }

                    if (i_cacheState.Status.Equals(DtCacheStates.Notification))
                    {
                        // On the dispatcher thread Abort applies the queued results inline, so
                        // they are in the collections when the wait returns; elsewhere they are
                        // discarded.
                        i_cacheState.Abort();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.waitCacheCompletion");
            }
        }

        /// <summary>
        /// 更新結果の合成
        /// </summary>
        /// <param name="i_request1">
        /// 更新要求
        /// </param>
        /// <param name="i_request2">
        /// 更新要求
        /// </param>
        /// <returns>
        /// 更新要求
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// i_request1と2が別ページの更新要求なら例外を発生させる
        /// i_request1と2が別種別が指定された場合
        /// </exception>
        private static CDtSourceUpdateRequest mergeRequests(CDtSourceUpdateRequest i_request1, CDtSourceUpdateRequest i_request2)
        {
            // The first request, when present, is changed in place and returned. Flags are OR-ed
            // together. ID lists are joined only when both are set: {3,5} with {5,7} gives
            // {3,5,7}, while {3} with null gives null, meaning the whole page. Different pages or
            // types throw ArgumentException.
            var result = i_request1 ?? i_request2;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.mergeRequests", "Argument1 = {0} : Argument2 = {1}", i_request1, i_request2);

                if (i_request1 != null && i_request2 != null)
                {
                    if (i_request1.PageIndex != i_request2.PageIndex)
                    {
                        throw new ArgumentException("異なるページに対する要求をマージできません.");
                    }

                    if (i_request1.RequestType != i_request2.RequestType)
                    {
                        throw new ArgumentException("異なる種別に対する要求をマージできません.");
                    }

                    result.OptionFlag = i_request1.OptionFlag | i_request2.OptionFlag;

                    if (i_request1.AnnotationIDList != null && i_request2.AnnotationIDList != null)
                    {
                        result.AnnotationIDList = i_request1.AnnotationIDList.Union(i_request2.AnnotationIDList).ToList();
                    }
                    else
                    {
                        result.AnnotationIDList = null;
                    }

                    if (i_request1.SignatureIDList != null && i_request2.SignatureIDList != null)
                    {
                        result.SignatureIDList = i_request1.SignatureIDList.Union(i_request2.SignatureIDList).ToList();
                    }
                    else
                    {
                        result.SignatureIDList = null;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.mergeRequests", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ソースを更新する。
        /// </summary>
        /// <param name="i_request">
        /// 更新要求
        /// </param>
        /// <param name="i_isAllowMerge">
        /// マージを許可するならtrue、そうでなければfalse
        /// </param>
        private void updateSourceAsync(CDtSourceUpdateRequest i_request, bool i_isAllowMerge)
        {
            // Schedules a fetch for one page and type. A pending state for the same key is either
            // merged (merge allowed and still in Preparations, or its task key is missing) or
            // waited for. The method then creates a new tracked state and starts its task with a
            // priority taken from the request.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.updateSourceSync", "Argument1 = {0}", i_request);

                if (this.m_token == Guid.Empty)
                {
                    this.m_token = Guid.NewGuid();
                }

                var request = i_request;
                var cacheState = this.getCacheState(i_request.PageIndex, i_request.RequestType);

                if (cacheState != null)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(cacheState.ThreadKey) && this.m_threadOrderControl.IsContainKey(cacheState.ThreadKey))
                        {
                            // A state already in Acquisition is never merged, even when merging is
                            // allowed; its fetch completes and this request runs after it.
                            if (i_isAllowMerge && cacheState.Status.Equals(DtCacheStates.Preparations))
                            {
                                this.m_threadOrderControl.Abort(cacheState.ThreadKey);
                                request = mergeRequests(cacheState.Request, i_request);
                            }
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        // A missing task key merges the old request into the new one even when
                        // merging was not allowed.
                        request = mergeRequests(cacheState.Request, i_request);
                    }

                    this.waitCacheCompletion(cacheState);
                }

                // Waiting may overlap a Dispose, so nothing is scheduled on a disposed manager.
                if (this.m_disposed)
                {
                    return;
                }

                // Stamping the current token lets the result handlers reject this request's
                // results if ClearSource runs before they arrive.
                request.Token = this.m_token;

                var action = (Action<object>)null;

                // The type is read from the original request; mergeRequests only returns a request
                // of the same type, so both agree.
                if (i_request.RequestType == DtRequestTypes.Annoatations)
                {
                    action += this.taskGetUpdateAnnotation;
                }
                else if (i_request.RequestType == DtRequestTypes.Signatures)
                {
                    action += this.taskGetUpdateSignature;
                }

                if (action == null)
                {
                    return;
                }

                cacheState = this.createCacheState(request.PageIndex, i_request.RequestType);
                cacheState.Request = request;
                cacheState.Status = DtCacheStates.Preparations;

                // Starts at 10 and drops by 10 for any option flag and by 10 for an ID list. A
                // plain page fetch gets 10, a detectSignature request without flags gets 0, and a
                // VerifySignatureAsync request with both gets -10.
                var priority = TASK_PRIORITY;
                if (!request.OptionFlag.Equals(DtRequestOptionFlags.None))
                {
                    priority -= TASK_PRIORITY;
                }
                if (request.AnnotationIDList != null || request.SignatureIDList != null)
                {
                    priority -= TASK_PRIORITY;
                }

                var cancellationTokenSource = new CancellationTokenSource();
                // The cache state is handed to the task as its state object, which is how the
                // fetch method and cacheTaskCompleted find it again.
                cacheState.ThreadKey = this.m_threadOrderControl.SetTask(action, cacheState, cancellationTokenSource, null, priority);

                var dataProvider = this.m_threadOrderControl.GetSource(cacheState.ThreadKey) as Task;

                // Without a Task the state is aborted at once, which marks it complete and raises
                // Completed, so it is removed rather than left tracked.
                if (dataProvider == null)
                {
                    cacheState.Abort();
                    return;
                }

                // The continuation is attached before Start, so cacheTaskCompleted runs whether
                // the fetch succeeds, fails or is cancelled.
                dataProvider.ContinueWith(this.cacheTaskCompleted);

                this.m_threadOrderControl.Start(cacheState.ThreadKey);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.updateSourceSync");
            }
        }

        /// <summary>
        /// ソースキャッシュ用タスクの処理完了
        /// </summary>
        /// <param name="i_completedTask">
        /// 完了に至ったタスク
        /// </param>
        private void cacheTaskCompleted(Task i_completedTask)
        {
            // Finishes any state whose task ended without reaching Notification, such as no result
            // or ErrorEnd, through Abort, so it raises Completed and is removed. A Notification
            // state is left to its dispatcher operations. CompleteAnnoUpdateProc is then raised
            // with the page and both flags false.
            var taskState = (CDtSourceCacheState)null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.cacheTaskCompleted", "Argument1 = {0}", i_completedTask);

                if (i_completedTask != null)
                {
                    taskState = i_completedTask.AsyncState as CDtSourceCacheState;

                    if (taskState != null && taskState.Status != DtCacheStates.Notification)
                    {
                        taskState.Abort();
                    }
                }
            }
            catch (Exception err)
            {
                CDtDefines.LOGGER.LogErrorException(err);
            }
            finally
            {
                if (CompleteAnnoUpdateProc != null)
                {
                    var args = new CDtSourceUpdateCompletedEventArgs((i_completedTask.AsyncState as CDtSourceCacheState).Request.PageIndex, false, false);
                    CompleteAnnoUpdateProc(this, args);
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.cacheTaskCompleted");
            }
        }

        /// <summary>
        /// 更新注釈情報取得
        /// </summary>
        /// <param name="i_state">
        /// タスク毎に渡される任意のオブジェクト
        /// </param>
        private void taskGetUpdateAnnotation(object i_state)
        {
            // Runs on the task thread. It marks the state Acquisition, reads from the facade and
            // pushes the resulting list. Any exception sets ErrorEnd, which later suppresses
            // UpdateCompleted for this state.
            var cacheState = i_state as CDtSourceCacheState;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.taskGetUpdateAnnotation", "Argument1 = {0}", i_state);

                var result = (IList<CDtAbstractAnnotationInfo>)null;

                if (cacheState != null)
                {
                    // From here the state can no longer be merged into, because updateSourceAsync
                    // merges only Preparations states.
                    cacheState.Status = DtCacheStates.Acquisition;

                    var request = cacheState.Request;
                    var annotType = DtDataExclusion.None;

                    // Without WithLogoPath, the image stamps' logo file paths are left out. The
                    // model has no other exclusion for these requests.
                    if (!request.OptionFlag.HasFlag(DtRequestOptionFlags.WithLogoPath))
                    {
                        annotType |= DtDataExclusion.ImageStampLogoFilePath;
                        annotType |= DtDataExclusion.None;
                    }

                    annotType |= DtDataExclusion.None;
                    annotType |= DtDataExclusion.None;

                    // An annotation-ID list selects those annotations with the exclusions.
                    // Otherwise a signature-ID list selects the matching annotations without
                    // exclusions, and with neither list the whole page is read with the
                    // exclusions.
                    if (request.AnnotationIDList != null)
                    {
                        result = this.m_pdfModelFacade.GetPageAnnotationData(request.PageIndex, request.AnnotationIDList, annotType);
                    }
                    else if (request.SignatureIDList != null)
                    {
                        result = this.m_pdfModelFacade.GetPageAnnotationData(request.PageIndex, request.SignatureIDList);
                    }
                    else
                    {
                        result = this.m_pdfModelFacade.GetPageAnnotationData(request.PageIndex, annotType);
                    }
                }

                // A null result pushes nothing, so the state stays in Acquisition until
                // cacheTaskCompleted aborts it.
                if (result != null)
                {
                    cacheState.PushResult(result);
                }
            }
            catch
            {
                cacheState.Status = DtCacheStates.ErrorEnd;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.taskGetUpdateAnnotation");
            }
        }

        /// <summary>
        /// 更新サインデータの取得
        /// </summary>
        /// <param name="i_state">
        /// タスク毎に渡される任意のオブジェクト
        /// </param>
        private void taskGetUpdateSignature(object i_state)
        {
            // Signature counterpart of the annotation fetch. The two option flags become the
            // verify and logo-path arguments, and the ID list, when present, narrows the page
            // read.
            var cacheState = i_state as CDtSourceCacheState;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.taskGetUpdateSignature", "Argument1 = {0}", i_state);

                var result = (IList<CDtSignatureData>)null;

                if (cacheState != null)
                {
                    cacheState.Status = DtCacheStates.Acquisition;

                    var request = cacheState.Request;
                    var hasLogoPath = request.OptionFlag.HasFlag(DtRequestOptionFlags.WithLogoPath);
                    var withVerify = request.OptionFlag.HasFlag(DtRequestOptionFlags.WithVerifySignature);

                    if (request.SignatureIDList != null)
                    {
                        result = this.m_pdfModelFacade.GetPageSignatureData(request.PageIndex, request.SignatureIDList, withVerify, hasLogoPath);
                    }
                    else
                    {
                        result = this.m_pdfModelFacade.GetPageSignatureData(request.PageIndex, withVerify, hasLogoPath);
                    }
                }

                if (result != null)
                {
                    cacheState.PushResult(result);
                }
            }
            catch
            {
                cacheState.Status = DtCacheStates.ErrorEnd;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.taskGetUpdateSignature");
            }
        }

        /// <summary>
        /// 注釈情報の更新反動処理(DispatcherPriority.Input)
        /// </summary>
        /// <param name="i_request">
        /// 更新要求
        /// </param>
        /// <param name="i_result">
        /// 更新結果
        /// </param>
        private void updateResultAnnotation(CDtSourceUpdateRequest i_request, object i_result)
        {
            // Applies one fetched annotation on the dispatcher thread, from a posted operation or
            // inline from Abort. Items from a request whose token is not the current one are
            // ignored. A new item is appended, a known one may replace the old entry, and a
            // signature annotation then schedules its signature data.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.updateResultAnnotation", "Argument1 = {0} : Argument2 = {1}", i_request, i_result);

                if (i_request != null)
                {
                    var info = i_result as CDtAbstractAnnotationInfo;

                    if (info != null)
                    {
                        lock (s_lockObject)
                        {
                            if (this.m_token != Guid.Empty && this.m_token.Equals(i_request.Token))
                            {
                                // Matching uses creation date, page, ID and type, so an info whose
                                // page number changed is not found and is added as a new entry.
                                var existInfo = this.AnnotationSource.FirstOrDefault(a => AnnotationEqualityComparer.Equals(info, a));

                                if (existInfo != null)
                                {
                                    var doUpdate = true;

                                    // For a request without options, an item with the same
                                    // EditDate replaces the old one only when its position, ZIndex
                                    // or grouping differs. A Top moved from 100 to 120 replaces
                                    // it, while group ID lists {1,2} and {3,4} have equal counts
                                    // and do not. Requests with options always replace.
                                    if (i_request.OptionFlag == DtRequestOptionFlags.None)
                                    {
                                        if (info.EditDate.CompareTo(existInfo.EditDate) == 0)
                                        {
                                            doUpdate = false;

                                            if (info.ExternalRect.Left != existInfo.ExternalRect.Left || info.ExternalRect.Top != existInfo.ExternalRect.Top)
                                            {
                                                doUpdate = true;
                                            }
                                            // #363:レイヤー表示変更機能
                                            else if (info.ZIndex != existInfo.ZIndex)
                                            {
                                                doUpdate = true;
                                            }
                                            else if (existInfo.GroupInfo != null && info.GroupInfo != null)
                                            {
                                                if (existInfo.GroupInfo.IDList.Count != info.GroupInfo.IDList.Count)
                                                {
                                                    doUpdate = true;
                                                }
                                            }
                                            else if (existInfo.GroupInfo != null && info.GroupInfo == null)
                                            {
                                                doUpdate = true;
                                            }
                                            else if (existInfo.GroupInfo == null && info.GroupInfo != null)
                                            {
                                                doUpdate = true;
                                            }
                                        }
                                    }

                                    if (doUpdate)
                                    {
                                        var index = this.AnnotationSource.IndexOf(existInfo);
                                        // Assigning by index keeps the entry's position and raises
                                        // a Replace notification on the collection.
                                        this.AnnotationSource[index] = info;
                                    }
                                }
                                else
                                {
                                    this.AnnotationSource.Add(info);
                                }

                                // A signature annotation triggers a signature fetch each time it
                                // is applied, even when it was not replaced.
                                if (info.AppAnnotationType == AnnotationTypes.Signature)
                                {
                                    this.detectSignature(i_request, info as CDtSignatureAnnotationInfo);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.updateResultAnnotation");
            }
        }

        /// <summary>
        /// サインデータの更新反動処理(DispatcherPriority.Input)
        /// </summary>
        /// <param name="i_request">
        /// 更新要求
        /// </param>
        /// <param name="i_result">
        /// 更新結果
        /// </param>
        private void updateResultSignature(CDtSourceUpdateRequest i_request, object i_result)
        {
            // Applies one fetched signature on the dispatcher thread under the same token check.
            // It matches existing data by date, page, ID and certificate type, and replaces or
            // appends it.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.updateResultSignature", "Argument1 = {0} : Argument2 = {1}", i_request, i_result);

                if (i_request != null)
                {
                    var data = i_result as CDtSignatureData;

                    if (data != null)
                    {
                        lock (s_lockObject)
                        {
                            if (this.m_token != Guid.Empty && this.m_token.Equals(i_request.Token))
                            {
                                var existData = this.SignatureSource.FirstOrDefault(a => SignatureEqualityComparer.Equals(data, a));

                                if (existData != null)
                                {
                                    var doUpdate = true;

                                    // Without verification, a logo-path request whose result has
                                    // an empty path keeps the old data. With verification the ID
                                    // is recorded once in VerifiedSignatureList and the data is
                                    // always replaced.
                                    if (!i_request.OptionFlag.HasFlag(DtRequestOptionFlags.WithVerifySignature))
                                    {
                                        if (i_request.OptionFlag.HasFlag(DtRequestOptionFlags.WithLogoPath) && string.IsNullOrEmpty(data.LogoFilePath))
                                        {
                                            doUpdate = false;
                                        }
                                    }
                                    else
                                    {
                                        var id = data.SignatureID;

                                        if (!this.VerifiedSignatureList.Contains(id))
                                        {
                                            this.VerifiedSignatureList.Add(id);
                                        }
                                    }
                                    if (doUpdate)
                                    {
                                        var index = this.SignatureSource.IndexOf(existData);
                                        this.SignatureSource[index] = data;
                                    }
                                }
                                else
                                {
                                    this.SignatureSource.Add(data);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.updateResultSignature");
            }
        }

        /// <summary>
        /// ページ移動に伴う影響注釈・サインの更新
        /// </summary>
        /// <param name="i_indexAffectedPairList">
        /// 対象の注釈のアイテムコレクション上の位置と移動先ページ番号の組リスト
        /// </param>
        private void updatePageAffect(IList<Tuple<int, int>> i_indexAffectedPairList)
        {
            // Writes the collected offsets back. Each annotation is cloned, its page shifted and
            // the clone stored at the same index, so an offset of -2 moves page 7 to 5. Matching
            // signature data is changed in place and moved to the end of its collection.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.updatePageAffect", "Argument1 = {0}", i_indexAffectedPairList);

                // Indices were taken from AnnotationSource under the same lock as this call, so
                // they still point at the intended entries.
                if (i_indexAffectedPairList != null && 0 < this.AnnotationSource.Count)
                {
                    foreach (var moveItem in i_indexAffectedPairList)
                    {
                        var newItem = this.AnnotationSource[moveItem.Item1].Clone() as CDtAbstractAnnotationInfo;

                        if (newItem.AppAnnotationType == AnnotationTypes.Signature)
                        {
                            var signatureInfo = newItem as CDtSignatureAnnotationInfo;
                            var signatureData = this.SignatureSource.FirstOrDefault(a =>
                                                                                         a.PageNumber.Equals(signatureInfo.PageNumber) &&
                                                                                         a.SignatureID.Equals(signatureInfo.SignatureID));

                            // null判定を追加                      
                            if (signatureData != null)
                            {
                                this.SignatureSource.Remove(signatureData);
                                signatureData.PageNumber = signatureData.PageNumber + moveItem.Item2;
                                this.SignatureSource.Add(signatureData);
                            }
                        }

                        newItem.PageNumber = newItem.PageNumber + moveItem.Item2;
                        this.AnnotationSource[moveItem.Item1] = newItem;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.updatePageAffect");
            }
        }

        /// <summary>
        /// 同期完了待機→体験に応じた指定ページへの処理の調整
        /// </summary>
        /// <param name="i_pageIndex">
        /// 対象ページ
        /// </param>
        /// <param name="i_adjustIndex">
        /// 内容に基づいたページ数
        /// </param>
        /// <param name="io_affectedInfoDictionary">
        /// 処理の調整対象となる情報の辞書
        /// </param>
        private void adjustAffectedPageIndex(int i_pageIndex, int i_adjustIndex, CDtLooseDictionary<CDtAbstractAnnotationInfo, int> io_affectedInfoDictionary)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.adjustAffectedPageIndex", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_adjustIndex, io_affectedInfoDictionary);

                // Waiting first ensures results for this page are in the collection before its
                // annotations are collected.
                this.waitCacheCompletion(i_pageIndex);

                lock (s_lockObject)
                {
                    // Calls for the same page add up: a page that is shifted by a delete and by an
                    // insert ends with the sum of both.
                    foreach (var info in this.AnnotationSource.Where(a => a.PageNumber.Equals(i_pageIndex)))
                    {
                        io_affectedInfoDictionary[info] += i_adjustIndex;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.adjustAffectedPageIndex");
            }
        }

        /// <summary>
        /// 新規注釈による検出サインの更新
        /// </summary>
        /// <param name="i_request">
        /// 注釈の更新要求
        /// </param>
        /// <param name="i_signatureInfo">検出対象の注釈情報</param>
        private void detectSignature(CDtSourceUpdateRequest i_request, CDtSignatureAnnotationInfo i_signatureInfo)
        {
            // Builds a one-ID signature request for the page of the annotation request and
            // inherits its options. It adds verification when that ID was verified before and a
            // logo path when held data for it has one, so a refresh keeps what the earlier data
            // carried. It is scheduled without merging.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceManager.detectSignature", "Argument1 = {0} : Argument2 = {1}", i_request, i_signatureInfo);

                var signatureRequest = new CDtSourceUpdateRequest
                    {
                        Token = this.m_token,
                        RequestType = DtRequestTypes.Signatures,
                        OptionFlag = i_request.OptionFlag,
                        PageIndex = i_request.PageIndex,
                        SignatureIDList = new List<int> { i_signatureInfo.SignatureID }
                    };

                if (this.VerifiedSignatureList.Contains(i_signatureInfo.SignatureID))
                {
                    signatureRequest.OptionFlag |= DtRequestOptionFlags.WithVerifySignature;
                }

                if (this.SignatureSource.Where(a => a.PageNumber == i_request.PageIndex &&
                                                    a.SignatureID == i_signatureInfo.SignatureID)
                                        .Any(a => !string.IsNullOrEmpty(a.LogoFilePath)))
                {
                    signatureRequest.OptionFlag |= DtRequestOptionFlags.WithLogoPath;
                }

                this.updateSourceAsync(signatureRequest, false);
            }
            catch (InvalidOperationException ivoe)
            {
                CDtDefines.LOGGER.LogErrorException(ivoe);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceManager.detectSignature");
            }
        }

        #endregion

        #endregion

        #region インスタンスフィールド

        #region プライベートフィールド

        /// <summary>
        /// オブジェクトが破棄済みならtrue、そうでなければfalse
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// ドキュメントモデルのファカードインスタンス
        /// </summary>
        private CDtPDFModelFacade m_pdfModelFacade;

        /// <summary>
        /// キャッシュ要求状態用のコレクション
        /// </summary>
        private IList<CDtSourceCacheState> m_cacheStatus;

        /// <summary>
        /// スレッドの実行順序管理インスタンス
        /// </summary>
        private CDtThreadOrderControl m_threadOrderControl;

        /// <summary>
        /// 更新処理を停止させるためのトークン
        /// </summary>
        private Guid m_token;

        /// <summary>
        /// このクラスのインスタンスを生成したスレッドの非同期処理実行コントロールインスタンス
        /// </summary>
        private Dispatcher m_uiDispatcher;

        /// <summary>
        /// 非同期での情報取得の拒絶数
        /// </summary>
        private int m_refuseAsyncCount;
        #endregion
        #endregion

        #region インナークラス

        #region プライベートインナークラス

        /// <summary>
        /// このライブラリでの情報更新要求インスタンスクラス
        /// </summary>
        private sealed class CDtSourceUpdateRequest
        {
            #region クラス変数・定数
            #endregion

            #region クラスメソッド
            #endregion

            #region インスタンス変数・定数

            /// <summary>
            /// 処理停止用トークン
            /// </summary>
            internal Guid Token { get; set; }

            /// <summary>
            /// 更新種別
            /// </summary>
            internal DtRequestTypes RequestType { get; set; }

            /// <summary>
            /// 更新オプション
            /// </summary>
            internal DtRequestOptionFlags OptionFlag { get; set; }

            /// <summary>
            /// 更新を行うページ
            /// </summary>
            internal int PageIndex { get; set; }

            /// <summary>
            /// 更新を行う注釈のIDリスト
            /// </summary>
            internal IList<uint> AnnotationIDList { get; set; }

            /// <summary>
            /// 更新を行うサインのIDリスト
            /// </summary>
            internal IList<int> SignatureIDList { get; set; }
            #endregion

            #region インスタンスイベント
            #endregion

            #region コンストラクタ・デストラクタ

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            internal CDtSourceUpdateRequest()
            {
                // PageIndex -1 marks a request not yet tied to a page, and null ID lists mean the
                // whole page.
                this.Token = Guid.Empty;
                this.RequestType = DtRequestTypes.None;
                this.OptionFlag = DtRequestOptionFlags.None;
                this.PageIndex = -1;

                this.AnnotationIDList = null;
                this.SignatureIDList = null;
            }
            #endregion

            #region インスタンスメソッド

            #region コントロールメソッド

            /// <summary>
            /// オブジェクトの文字列表現を返す。
            /// </summary>
            /// <returns>オブジェクトを表す文字列</returns>
            public override string ToString()
            {
                var builder = new StringBuilder();

                builder.Append("Token : ").Append(this.Token);
                builder.Append(", RequestType : ").Append(this.RequestType);
                builder.Append(", OptionFlag : ").Append(this.OptionFlag);
                builder.Append(", PageIndex : ").Append(this.PageIndex);
                builder.Append(", AnnotationIDList : ").Append(this.AnnotationIDList);
                builder.Append(", SignatureIDList : ").Append(this.SignatureIDList);

                return builder.ToString();
            }
            #endregion

            #region オーバーライドメソッド
            #endregion

            #region 状態取得メソッド
            #endregion

            #region 同期処理メソッド
            #endregion

            #endregion
        }

        /// <summary>
        /// キャッシュの状態変数の値
        /// </summary>
        private enum DtCacheStates
        {
            /// <summary>
            /// 初期値
            /// </summary>
            None,

            /// <summary>
            /// 中断可能な準備作業中
            /// </summary>
            Preparations,

            /// <summary>
            /// 中断不可能な取得作業中
            /// </summary>
            Acquisition,

            /// <summary>
            /// 取得情報の通知
            /// </summary>
            Notification,

            /// <summary>
            /// 完全終了
            /// </summary>
            Completion,

            /// <summary>
            /// エラー終了
            /// </summary>
            ErrorEnd
        }

        /// <summary>
        /// ソースキャッシュ用の状態クラス
        /// </summary>
        private sealed class CDtSourceCacheState : IDisposable
        {
            #region クラス変数・定数

            /// <summary>
            /// 排他制御用オブジェクト
            /// </summary>
            private static object s_lockObject = new object();

            #endregion

            #region クラスメソッド
            #endregion

            #region インスタンス変数・定数

            /// <summary>
            /// オブジェクトが破棄済みならtrue、そうでなければfalse
            /// </summary>
            private bool m_disposed;

            /// <summary>
            /// 結果更新用の挙動
            /// </summary>
            private Delegate m_delegate;

            /// <summary>
            /// 結果格納用コレクションインスタンス
            /// </summary>
            private Queue m_result;

            /// <summary>
            /// 結果更新用操作のハンドルコレクション
            /// </summary>
            private IList<DispatcherOperation> m_operations;

            /// <summary>
            /// 状態
            /// </summary>
            private DtCacheStates _status;

            /// <summary>
            /// 状態を取得・設定するプロパティ
            /// </summary>
            internal DtCacheStates Status
            {
                // Guarded by this class's own static lock, separate from the manager's, so reading
                // a status never waits on the manager's lock.
                get
                {
                    lock (s_lockObject)
                    {
                        return this._status;
                    }
                }

                set
                {
                    lock (s_lockObject)
                    {
                        this._status = value;
                    }
                }
            }

            /// <summary>
            /// 値格納用プロパティ
            /// </summary>
            internal Dispatcher Dispatcher { get; private set; }

            /// <summary>
            /// タスクを一意に特定するためのキー
            /// </summary>
            internal string ThreadKey { get; set; }

            /// <summary>
            /// 対象となるページ
            /// </summary>
            internal int PageIndex
            {
                // Gives -1 while no request is set, which no real page matches in the lookups.
                get
                {
                    var pageIndex = -1;

                    if (this.Request != null)
                    {
                        pageIndex = this.Request.PageIndex;
                    }

                    return pageIndex;
                }
            }

            /// <summary>
            /// 更新要求
            /// </summary>
            internal CDtSourceUpdateRequest Request { get; set; }
            #endregion

            #region インスタンスイベント

            /// <summary>
            /// 取得情報が通知された際に発行されるイベント
            /// </summary>
            internal event EventHandler Completed;

            /// <summary>
            /// オブジェクトが破棄された際に発行されるイベント
            /// </summary>
            internal event EventHandler Disposed;
            #endregion

            #region コンストラクタ・デストラクタ

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            /// <param name="i_action">
            /// 更新用のアクション
            /// </param>
            /// <param name="i_pushDispatcher">
            /// 結果を更新するスレッドの非同期処理実行コントロールのインスタンス
            /// </param>
            internal CDtSourceCacheState(Action<CDtSourceUpdateRequest, object> i_action, Dispatcher i_pushDispatcher)
            {
                // The delegate is later called with the request and one result item. A null
                // dispatcher falls back to the current thread's, as for RefuseAsync handles.
                this.m_disposed = false;
                this.m_delegate = i_action;
                this.m_result = null;
                this.m_operations = new List<DispatcherOperation>();
                this.Dispatcher = i_pushDispatcher ?? Dispatcher.CurrentDispatcher;
            }
            #endregion

            #region インスタンスメソッド

            #region コントロールメソッド

            /// <summary>
            /// オブジェクトを破棄する。
            /// </summary>
            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// オブジェクトを破棄する。
            /// </summary>
            /// <param name="i_disposeManaged">
            /// マネージド・オブジェクトのみを破棄する(false:アンマネージド・オブジェクト等も破棄する)
            /// </param>
            private void Dispose(bool i_disposeManaged)
            {
                // Runs once: it aborts pending operations, sets the flag and raises Disposed while
                // still holding the lock.
                lock (s_lockObject)
                {
                    if (this.m_disposed)
                    {
                        return;
                    }

                    if (i_disposeManaged)
                    {
                        this.clearOperations();
                    }

                    this.m_disposed = true;

                    if (this.Disposed != null)
                    {
                        this.Disposed(this, EventArgs.Empty);
                    }
                }
            }
            #endregion

            #region オーバーライドメソッド

            /// <summary>
            /// オブジェクトの文字列表現を返す。
            /// </summary>
            /// <returns>オブジェクトを表す文字列</returns>
            public override string ToString()
            {
                var builder = new StringBuilder();

                builder.Append("Status : ").Append(this.Status);
                builder.Append(", Dispatcher : ").Append(this.Dispatcher);
                builder.Append(", ThreadKey : ").Append(this.ThreadKey);
                builder.Append(", PageIndex : ").Append(this.PageIndex);
                builder.Append(", Request : ").Append(this.Request);

                return builder.ToString();
            }
            #endregion

            #region 状態取得メソッド
            #endregion

            #region 同期処理メソッド

            /// <summary>
            /// 結果の更新を中断する。
            /// </summary>
            internal void Abort()
            {
                // Brings the state to its end. It throws InvalidOperationException while an
                // operation is executing and aborts pending ones. Results not yet delivered are
                // applied inline on the dispatcher thread or dropped elsewhere. Status becomes
                // Completion unless it is ErrorEnd, and Completed is raised. After disposal it
                // does nothing.
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtSourceCacheState.Abort");

                    if (this.m_disposed)
                    {
                        return;
                    }

                    if (this.m_operations.Any(a => a.Status == DispatcherOperationStatus.Executing))
                    {
                        throw new InvalidOperationException();
                    }

                    try
                    {
                        this.clearOperations();

                        if (this.m_result != null)
                        {
                            if (this.Dispatcher.Equals(Dispatcher.CurrentDispatcher))
                            {
                                // The queue holds only undelivered items, because
                                // operationCompleted removes one per finished operation.
                                while (0 < this.m_result.Count)
                                {
                                    var result = this.m_result.Dequeue();
                                    this.m_delegate.DynamicInvoke(this.Request, result);
                                }
                            }
                            else if (0 < this.m_result.Count)
                            {
                                CDtDefines.LOGGER.LogWarning("{0} result updating annulled.", this.m_result.Count);
                            }

                            this.m_result = null;
                        }
                    }
                    catch (Exception err)
                    {
                        CDtDefines.LOGGER.LogErrorException(err);
                    }

                    if (!this.Status.Equals(DtCacheStates.ErrorEnd))
                    {
                        this.Status = DtCacheStates.Completion;
                    }

                    if (this.Completed != null)
                    {
                        this.Completed(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtSourceCacheState.Abort");
                }
            }

            /// <summary>
            /// 結果を更新要求として発行する。
            /// </summary>
            /// <param name="i_result">
            /// 結果が格納されているコレクション
            /// </param>
            internal void PushResult(IEnumerable i_result)
            {
                // Replaces the result queue, then queues each item and posts the delegate for it
                // at Input priority, ending in Notification. With a null or empty input no
                // operation exists and the state goes straight to Completion without raising
                // Completed.
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart("CDtSourceCacheState.PushResult", "Argument1 = {0}", i_result);

                    if (i_result != null)
                    {
                        lock (s_lockObject)
                        {
                            this.m_result = new Queue();

                            foreach (var result in i_result)
                            {
                                this.m_result.Enqueue(result);

                                // All operations share one dispatcher and priority, so they run in
                                // queue order; that is why operationCompleted can dequeue from the
                                // front.
                                var operation = this.Dispatcher.BeginInvoke(this.m_delegate, DispatcherPriority.Input, this.Request, result);
                                operation.Completed += this.operationCompleted;
                                this.m_operations.Add(operation);
                            }

                            this.Status = DtCacheStates.Notification;
                        }
                    }

                    if (this.m_operations.Count <= 0)
                    {
                        this.Status = DtCacheStates.Completion;
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd("CDtSourceCacheState.PushResult");
                }
            }

            /// <summary>
            /// 表示更新要求を消去する。
            /// </summary>
            private void clearOperations()
            {
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart("CDtSourceCacheState.clearOperations");

                    // Only Pending operations are aborted; running or finished ones are left
                    // alone, and the list is emptied either way.
                    foreach (var operation in this.m_operations)
                    {
                        if (operation.Status == DispatcherOperationStatus.Pending)
                        {
                            operation.Abort();
                        }
                    }

                    this.m_operations.Clear();
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd("CDtSourceCacheState.clearOperations");
                }
            }

            /// <summary>
            /// 個々の更新要求の完了
            /// </summary>
            /// <param name="i_sender">
            /// イベント送信先の処理
            /// </param>
            /// <param name="i_args">
            /// イベントの具体情報
            /// </param>
            private void operationCompleted(object i_sender, EventArgs i_args)
            {
                // Each finished operation dequeues one item. The last one sets Completion and
                // raises Completed outside the lock: with three items, the third completion fires
                // it.
                var completed = false;

                lock (s_lockObject)
                {
                    if (this.m_result != null)
                    {
                        this.m_result.Dequeue();
                        if (this.m_result.Count <= 0)
                        {
                            this.m_operations.Clear();
                            this.Status = DtCacheStates.Completion;
                            completed = true;
                        }
                    }
                }

                if (completed && this.Completed != null)
                {
                    this.Completed(this, EventArgs.Empty);
                }
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// このクラス用の注釈情報に対する文字列比較用コンパレータクラス
        /// </summary>
        private sealed class CDtAnnotationInfoComparer : IEqualityComparer<CDtAbstractAnnotationInfo>, IComparer<CDtAbstractAnnotationInfo>
        {
            #region クラスメソッド
            #endregion

            #region インスタンス変数・定数

            /// <summary>
            /// 注釈情報の状態報告の比較の仕方
            /// </summary>
            internal DtOrderTypes OrderType { get; private set; }

            /// <summary>
            /// 注釈情報の比較処理メソッド
            /// </summary>
            private Func<CDtAbstractAnnotationInfo, CDtAbstractAnnotationInfo, int> m_annotationInfoComparer;
            #endregion

            #region インスタンスイベント
            #endregion

            #region コンストラクタ・デストラクタ

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            /// <param name="i_order">
            /// 注釈情報の状態報告の比較の仕方
            /// </param>
            internal CDtAnnotationInfoComparer(DtOrderTypes i_order)
            {
                this.OrderType = i_order;

                // Picks the primary ordering; None or any unknown value throws, so every instance
                // has a comparer.
                switch (this.OrderType)
                {
                    case DtOrderTypes.Location:
                        this.m_annotationInfoComparer = annotationInfoComparerLocation;
                        break;

                    case DtOrderTypes.Tab:
                        this.m_annotationInfoComparer = annotationInfoComparerTab;
                        break;

                    case DtOrderTypes.Z:
                        this.m_annotationInfoComparer = annotationInfoComparerZ;
                        break;

                    default:
                        throw new ArgumentException("不正な比較の優先順が指定されました", "i_order");
                }
            }
            #endregion

            #region インスタンスメソッド

            #region コントロールメソッド
            #endregion

            #region オーバーライドメソッド
            #endregion

            #region 状態取得メソッド
            #endregion

            #region 同期処理メソッド

            /// <summary>
            /// 注釈情報が等価か比較する方法を定義する
            /// </summary>
            /// <param name="i_annotationInfo1">
            /// 比較注釈情報1
            /// </param>
            /// <param name="i_annotationInfo2">
            /// 比較注釈情報2
            /// </param>
            /// <returns>
            /// 同じならtrue、そうでなければfalse
            /// </returns>
            public bool Equals(CDtAbstractAnnotationInfo i_annotationInfo1, CDtAbstractAnnotationInfo i_annotationInfo2)
            {
                // Equality ignores the chosen order and always compares creation date, page, ID
                // and type.
                return annotationInfoComparerAbsoluteCreation(i_annotationInfo1, i_annotationInfo2) == 0;
            }

            /// <summary>
            /// 注釈情報の大小関係を比較する方法を定義する
            /// </summary>
            /// <param name="i_annotationInfo1">
            /// 比較注釈情報1
            /// </param>
            /// <param name="i_annotationInfo2">
            /// 比較注釈情報2
            /// </param>
            /// <returns>
            /// 左項と右項の比較結果
            /// </returns>
            public int Compare(CDtAbstractAnnotationInfo i_annotationInfo1, CDtAbstractAnnotationInfo i_annotationInfo2)
            {
                var result = 0;

                // The same instance compares equal and a null sorts first. The ordering result is
                // tie-broken by the full identity, so Compare is 0 only when Equals would be true.
                if (!object.ReferenceEquals(i_annotationInfo1, i_annotationInfo2))
                {
                    if (i_annotationInfo1 == null)
                    {
                        result = -1;
                    }
                    else if (i_annotationInfo2 == null)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = this.m_annotationInfoComparer(i_annotationInfo1, i_annotationInfo2);

                        if (result == 0)
                        {
                            result = annotationInfoComparerAbsoluteCreation(i_annotationInfo1, i_annotationInfo2);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// 注釈情報のハッシュコードを定義する
            /// </summary>
            /// <param name="i_annotationInfo">
            /// 比較注釈情報
            /// </param>
            /// <returns>
            /// ハッシュコードが返ってくる
            /// </returns>
            public int GetHashCode(CDtAbstractAnnotationInfo i_annotationInfo)
            {
                // XORs the same four fields Equals compares, so equal infos hash equally; null
                // hashes to 0.
                var hashCode = 0;

                if (i_annotationInfo != null)
                {
                    hashCode ^= i_annotationInfo.CreationDate.GetHashCode();
                    hashCode ^= i_annotationInfo.PageNumber.GetHashCode();
                    hashCode ^= i_annotationInfo.AnnotationID.GetHashCode();
                    hashCode ^= i_annotationInfo.AppAnnotationType.GetHashCode();
                }

                return hashCode.GetHashCode();
            }

            /// <summary>
            /// 座標順での注釈情報の大小関係を比較する方法を定義する
            /// </summary>
            /// <param name="i_annotationInfo1">
            /// 比較注釈情報1
            /// </param>
            /// <param name="i_annotationInfo2">
            /// 比較注釈情報2
            /// </param>
            /// <returns>
            /// 左項と右項の比較結果
            /// </returns>
            private static int annotationInfoComparerLocation(CDtAbstractAnnotationInfo i_annotationInfo1, CDtAbstractAnnotationInfo i_annotationInfo2)
            {
                // Page first, then Top, then Left: on the same page a top of 50 sorts before 80,
                // and equal tops fall to the left edge.
                var result = 0;

                result = i_annotationInfo1.PageNumber.CompareTo(i_annotationInfo2.PageNumber);

                if (result == 0)
                {
                    result = i_annotationInfo1.ExternalRect.Top.CompareTo(i_annotationInfo2.ExternalRect.Top);

                    if (result == 0)
                    {
                        result = i_annotationInfo1.ExternalRect.Left.CompareTo(i_annotationInfo2.ExternalRect.Left);
                    }
                }

                return result;
            }

            /// <summary>
            /// フォームの並び順での注釈情報の大小関係を比較する方法を定義する
            /// </summary>
            /// <param name="i_annotationInfo1">
            /// 比較注釈情報1
            /// </param>
            /// <param name="i_annotationInfo2">
            /// 比較注釈情報2
            /// </param>
            /// <returns>
            /// 左項と右項の比較結果
            /// </returns>
            private static int annotationInfoComparerTab(CDtAbstractAnnotationInfo i_annotationInfo1, CDtAbstractAnnotationInfo i_annotationInfo2)
            {
                // Creation date first, then ZIndex for infos created at the same time.
                var result = 0;

                result = i_annotationInfo1.CreationDate.CompareTo(i_annotationInfo2.CreationDate);

                // #363:レイヤー表示機能
                if (result == 0)
                {
                    result = i_annotationInfo1.ZIndex.CompareTo(i_annotationInfo2.ZIndex);
                }

                return result;
            }

            /// <summary>
            /// Z-Index順での注釈情報の大小関係を比較する方法を定義する
            /// </summary>
            /// <param name="i_annotationInfo1">
            /// 比較注釈情報1
            /// </param>
            /// <param name="i_annotationInfo2">
            /// 比較注釈情報2
            /// </param>
            /// <returns>
            /// 左項と右項の比較結果
            /// </returns>
            private static int annotationInfoComparerZ(CDtAbstractAnnotationInfo i_annotationInfo1, CDtAbstractAnnotationInfo i_annotationInfo2)
            {
                return i_annotationInfo1.ZIndex.CompareTo(i_annotationInfo2.ZIndex);
            }

            /// <summary>
            /// 生成順での注釈情報の大小関係を比較する方法を定義する
            /// </summary>
            /// <param name="i_annotationInfo1">
            /// 比較注釈情報1
            /// </param>
            /// <param name="i_annotationInfo2">
            /// 比較注釈情報2
            /// </param>
            /// <returns>
            /// 左項と右項の比較結果
            /// </returns>
            private static int annotationInfoComparerAbsoluteCreation(CDtAbstractAnnotationInfo i_annotationInfo1, CDtAbstractAnnotationInfo i_annotationInfo2)
            {
                // Full identity order: creation date, page number, annotation ID, then application
                // type. Identical references give 0 and a null sorts first.
                var result = 0;

                if (!object.ReferenceEquals(i_annotationInfo1, i_annotationInfo2))
                {
                    if (i_annotationInfo1 == null)
                    {
                        result = -1;
                    }
                    else if (i_annotationInfo2 == null)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = i_annotationInfo1.CreationDate.CompareTo(i_annotationInfo2.CreationDate);

                        if (result == 0)
                        {
                            result = i_annotationInfo1.PageNumber.CompareTo(i_annotationInfo2.PageNumber);

                            if (result == 0)
                            {
                                result = i_annotationInfo1.AnnotationID.CompareTo(i_annotationInfo2.AnnotationID);

                                if (result == 0)
                                {
                                    result = i_annotationInfo1.AppAnnotationType.CompareTo(i_annotationInfo2.AppAnnotationType);
                                }
                            }
                        }
                    }
                }

                return result;
            }
            #endregion

            #endregion

            #region インナークラス

            #region インナー列挙

            /// <summary>
            /// 注釈情報の状態報告の比較の仕方
            /// </summary>
            internal enum DtOrderTypes
            {
                /// <summary>
                /// 規定値
                /// </summary>
                None,

                /// <summary>
                /// 座標順
                /// </summary>
                Location,

                /// <summary>
                /// フォームの並び順
                /// </summary>
                Tab,

                /// <summary>
                /// Z-Index順
                /// </summary>
                Z
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// このクラス用のサインデータに対する文字列比較用コンパレータクラス
        /// </summary>
        private sealed class CDtSignatureDataComparer : IEqualityComparer<CDtSignatureData>, IComparer<CDtSignatureData>
        {
            #region クラスメソッド
            #endregion

            #region インスタンス変数・定数
            #endregion

            #region インスタンスイベント
            #endregion

            #region コンストラクタ・デストラクタ
            #endregion

            #region インスタンスメソッド

            #region コントロールメソッド
            #endregion

            #region オーバーライドメソッド
            #endregion

            #region 状態取得メソッド
            #endregion

            #region 同期処理メソッド

            /// <summary>
            /// サインデータが等価か比較する方法を定義する
            /// </summary>
            /// <param name="i_signatureData1">
            /// 比較サインデータ1
            /// </param>
            /// <param name="i_signatureData2">
            /// 比較サインデータ2
            /// </param>
            /// <returns>
            /// 同じならtrue、そうでなければfalse
            /// </returns>
            public bool Equals(CDtSignatureData i_signatureData1, CDtSignatureData i_signatureData2)
            {
                // Equality is a zero Compare, so it includes the signature date as well.
                return Compare(i_signatureData1, i_signatureData2) == 0;
            }

            /// <summary>
            /// サインデータの大小関係を比較する方法を定義する
            /// </summary>
            /// <param name="i_signatureData1">
            /// 比較サインデータ1
            /// </param>
            /// <param name="i_signatureData2">
            /// 比較サインデータ2
            /// </param>
            /// <returns>
            /// 左項と右項の比較結果
            /// </returns>
            public int Compare(CDtSignatureData i_signatureData1, CDtSignatureData i_signatureData2)
            {
                // A disabled date counts as DateTime.MaxValue, so undated signatures sort after
                // dated ones; two undated ones fall through to page, ID and certificate type. A
                // null sorts first.
                var result = 0;

                if (!object.ReferenceEquals(i_signatureData1, i_signatureData2))
                {
                    if (i_signatureData1 == null)
                    {
                        result = -1;
                    }
                    else if (i_signatureData2 == null)
                    {
                        result = 1;
                    }
                    else
                    {
                        var signatureDate1 = DateTime.MaxValue;
                        var signatureDate2 = DateTime.MaxValue;

                        if (i_signatureData1.IsSignatureDateEnable)
                        {
                            signatureDate1 = i_signatureData1.SignatureDate;
                        }

                        if (i_signatureData2.IsSignatureDateEnable)
                        {
                            signatureDate2 = i_signatureData2.SignatureDate;
                        }

                        result = signatureDate1.CompareTo(signatureDate2);

                        if (result == 0)
                        {
                            result = i_signatureData1.PageNumber.CompareTo(i_signatureData2.PageNumber);

                            if (result == 0)
                            {
                                result = i_signatureData1.SignatureID.CompareTo(i_signatureData2.SignatureID);

                                if (result == 0)
                                {
                                    result = i_signatureData1.CertificateType.CompareTo(i_signatureData2.CertificateType);
                                }
                            }
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// サインデータのハッシュコードを定義する
            /// </summary>
            /// <param name="i_signatureData">
            /// 比較サインデータ
            /// </param>
            /// <returns>
            /// ハッシュコード
            /// </returns>
            public int GetHashCode(CDtSignatureData i_signatureData)
            {
                // The date is left out of the hash; equal data still hash equally, since they
                // share the hashed fields.
                var hashCode = 0;

                if (i_signatureData != null)
                {
                    hashCode ^= i_signatureData.SignatureID.GetHashCode();
                    hashCode ^= i_signatureData.CertificateType.GetHashCode();
                    hashCode ^= i_signatureData.PageNumber.GetHashCode();
                }

                return hashCode.GetHashCode();
            }
            #endregion

            #endregion
        }

        #region 親クラスでのインナーのインナーインナー列挙

        /// <summary>
        /// 更新情報の情報種別
        /// </summary>
        private enum DtRequestTypes
        {
            /// <summary>
            /// 要求無し
            /// </summary>
            None,

            /// <summary>
            /// 注釈情報の更新
            /// </summary>
            Annoatations,

            /// <summary>
            /// サインデータの更新
            /// </summary>
            Signatures
        }

        /// <summary>
        /// 更新情報の取得オプション
        /// </summary>
        [FlagsAttribute]
        private enum DtRequestOptionFlags
        {
            /// <summary>
            /// オプションなし
            /// </summary>
            None = 0,

            /// <summary>
            /// ロゴファイルパスの検索を要求
            /// </summary>
            WithLogoPath = 1,

            /// <summary>
            /// 署名検証を要求
            /// </summary>
            WithVerifySignature = WithLogoPath << 1
        }
        #endregion
        #endregion
        #endregion
    }
}
