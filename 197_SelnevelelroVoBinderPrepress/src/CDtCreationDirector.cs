/*
 * Serves as the abstract base that steers prepress expansion of a document tree held by a
 * structure editor, tracking the already-processed position and the position to create next.
 * Derived classes supply the process mode, the terminate and abort requests, per-phase permission
 * and completion callbacks, header/footer timing, rewinding and the recreation checks, while this
 * base keeps the shared fields and the chapter/page stepping. The constructor leaves the editor
 * null, so a derived class must call Initialize with a non-null editor and positions before
 * IsEscapeRoutine or CheckException can pass. GetNextTreePosition walks chapters and pages in
 * order, and Dispose marks the object so that later guarded calls throw ObjectDisposedException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Text;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// プリプレス展開指示クラス
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716", Justification = "Canon匿名化対応(未使用変数定義削除)済み")]
    internal abstract class CDtCreationDirector : IDisposable
    {
        /// <summary>
        /// Logでのクラス名のキー
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCreationDirector";

        /// <summary>
        /// ドキュメント構造に対する編集インターフェイス
        /// </summary>
        protected CDtDocumentStructureEditor m_editDocument;

        /// <summary>
        /// プリプレス済み位置
        /// </summary>
        protected CDtTreePosition m_lastTreePosition;

        /// <summary>プリプレスを作成する位置</summary>
        protected CDtTreePosition _currentTreePosition;

        /// <summary>
        /// プリプレスの展開処理フェーズ
        /// </summary>
        /// <remarks>
        /// その処理を行う直前の状態を表している。
        /// そのため、Noneは初期状態、RoutineCompleteは最終構態を表す。
        /// </remarks>
        public enum DtCreationPhase
        {
            /// <summary>本処理を一度も実行していない状態</summary>
            None = 0,
            /// <summary>プリプレス展開処理開始</summary>
            RoutineStart,
            /// <summary>ドキュメント全体属性を作成する</summary>
            DocumentFront,
            /// <summary>チャプター展開ループに入る</summary>
            EnterChapterLoop,
            /// <summary>チャプター全体属性を作成する</summary>
            ChapterFront,
            /// <summary>フォーマット情報からページを作成する</summary>
            ImposePage,
            /// <summary>チャプター全体パーツを作成する</summary>
            ChapterBack,
            /// <summary>ドキュメント全体パーツを作成する</summary>
            DocumentBack,
            /// <summary>プリプレス展開処理完了</summary>
            RoutineCompleted,
            /// <summary>
            /// 生成完了後のドキュメント再構築フェーズ
            /// </summary>
            RefreshingAfterCreation,
        }

        /// <summary>
        /// プリプレス処理モード
        /// </summary>
        public enum DtProcessMode
        {
            /// <summary>逐次実行モード</summary>
            SynchrenousMode = 0,
            /// <summary>非同期実行モード</summary>
            AsynchrenousMode = 1,
        }

        /// <summary>
        /// ヘッダ・フッタの作成タイミング
        /// </summary>
        public enum DtHeaderFooterCreateTiming
        {
            /// <summary>全ての情報が揃ってから作成する</summary>
            FinallyAllPages = 0,
            /// <summary>ページが確定するたびに作る、トータルページは作らない</summary>
            EveryLayoutedPageWithoutTotalPages = 1,
            /// <summary>ページが確定するたびに作る。トータルページも作る</summary>
            EveryLayoutedPageWithTotalPages = 2,
            /// <summary>すでに作り終わっている(複本の2プレスページ目)</summary>
            AlreadyFinished = 9,
        }

        /// <summary>
        /// 作成済みプリプレスの通知を一時的に中断するフラグ
        /// </summary>
        /// <remarks>
        /// trueにしている間はNotifyCreatedPrepressが発火しない。
        /// また、専用UIが非同期実行モードで動いている間は、UIはこれを利用して実行排他を取る
        /// </remarks>
        public bool PauseNotifyCreatedPrepress { get; set; }

        /// <summary>プリプレスを作成する位置</summary>
        public CDtTreePosition CurrentTreePosition
        {
            // After Dispose(true) this getter returns null, because disposing clears the backing
            // field and the getter does no disposed check.
            get
            {
                return _currentTreePosition;
            }
        }

        /// <summary>
        /// 破棄フラグ
        /// </summary>
        protected bool m_disposed = false;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtCreationDirector()
        {
            // The editor stays null here, so CheckException rejects the instance until Initialize
            // supplies an editor.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtCreationDirector", null);

                this.m_editDocument = null;
                // Both positions start as separate default instances; Initialize replaces them
                // with the caller's objects.
                this.m_lastTreePosition = new CDtTreePosition();
                this._currentTreePosition = new CDtTreePosition();
                this.PauseNotifyCreatedPrepress = false;
            }
            catch (OutOfMemoryException ex)
            {
                // Only OutOfMemoryException is caught; it is logged and rethrown unchanged, other
                // exceptions pass straight through while the finally still logs the function end.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtCreationDirector", null);
            }
        }

        /// <summary>プリプレス作成方法を取得する</summary>
        public abstract DtProcessMode GetProcessMode();

        /// <summary>
        /// 処理中止要求の取得
        /// </summary>
        /// <remarks>
        /// ここで取得する要求は、処理を完了させる直前で判定される。
        /// 要求側は、この戻り値が真を返したとき、RoutineCompletedで
        /// 本メソッドを呼び出してModifyRefresh以下の更新処理を実行させる。
        /// </remarks>
        /// <returns>処理中止の要求されているか否か</returns>
        public abstract bool IsRequestTerminate();

        /// <summary>
        /// 処理中断要求の取得
        /// </summary>
        /// <remarks>
        /// ここで取得する要求は、即座に処理を中断させるきっかけとして判定される。
        /// バックグラウンドスレッドで処理を行っているBinderPane以下のeditDocumentを
        /// ModifyRefreshFromとModifyRefreshしてしまっているとき（中断要求に返答している最中）、発生し得る。
        /// 応答の自動化実装の変更時、要注意。
        /// </remarks>
        /// <returns>処理中断の要求されているか否か</returns>
        public abstract bool IsRequestAbort();

        /// <summary>
        /// 処理中止要求の応答
        /// </summary>
        public abstract void ResponseTerminate();

        /// <summary>
        /// 処理中断要求の応答
        /// </summary>
        public abstract void ResponseAbort();

        /// <summary>
        /// プリプレス処理フェーズ問合せ
        /// </summary>
        /// <param name="i_phase">処理フェーズ</param>
        /// <returns>該当処理の実行の可否</returns>
        /// <remarks>
        /// この問いかけで、再構築の判断、後続プリプレス処理の中断を行う。
        /// </remarks>
        public abstract bool QueryDoPhase(DtCreationPhase i_phase);

        /// <summary>
        /// プリプレス処理フェーズ通知
        /// </summary>
        /// <param name="i_phase">処理フェーズ</param>
        public abstract void NoticePhaseDone(DtCreationPhase i_phase);

        /// <summary>ヘッダフッタの作成タイミングの設定</summary>
        /// <returns>ヘッダフッタの作成タイミング</returns>
        public abstract DtHeaderFooterCreateTiming GetHeaderFooterCreateTiming();

        /// <summary>
        /// 作成済みプリプレスを巻き戻す
        /// </summary>
        /// <param name="i_prepressPosition">巻き戻し位置情報</param>
        public abstract void RewindCreatedPrepressPosition(CDtPrepressPosition i_prepressPosition);

        /// <summary>再構築する必要がある？</summary>
        public abstract bool IsReCreateByHeaderFooterSetting();

        /// <summary>再構築する必要がある？</summary>
        public abstract bool IsReCreateByBookletColorException();

        /// <summary>
        /// フィールドの初期化
        /// </summary>
        /// <param name="i_editDocument">ドキュメント構造に対する編集インターフェイス</param>
        /// <param name="i_lastTreePosition">プリプレスの処理済み位置情報</param>
        /// <param name="i_currentTreePosition">プリプレスの展開位置情報</param>
        protected void Initialize(CDtDocumentStructureEditor i_editDocument, CDtTreePosition i_lastTreePosition, CDtTreePosition i_currentTreePosition)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".Initialize", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new Object[] { i_editDocument, i_lastTreePosition, i_currentTreePosition });
                // Checked first so a disposed director never takes new fields; the
                // ObjectDisposedException it throws is caught by the general handler below and
                // reaches the caller wrapped in CDtPrepressCreationException.
                this.CheckExceptionDisposed();
                // The references are stored as given and null is not rejected here; a null
                // argument only surfaces later as InvalidOperationException from CheckException.
                this.m_editDocument = i_editDocument;
                this.m_lastTreePosition = i_lastTreePosition;
                this._currentTreePosition = i_currentTreePosition;
                // Reinitializing also lifts any pause on created-prepress notifications left from
                // earlier use.
                this.PauseNotifyCreatedPrepress = false;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CIwException ex)
            {
                //CIwExceptionは、再度スローする場合でもこのように明示的にcatchする。
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is logged, then wrapped in CDtPrepressCreationException with
                // the original as inner exception, so callers see one prepress failure type.
                CDtDefines.LOGGER.LogErrorException(ex);
                CDtPrepressCreationException exNext = new CDtPrepressCreationException("CDtCreationDirector.Initializeでエラー発生。", ex);
                CDtDefines.LOGGER.LogError("{0}", exNext.Message);
                throw exNext;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Initialize", null);
            }
        }

        /// <summary>
        /// 処理フェーズ判定
        /// </summary>
        /// <returns>判定結果</returns>
        public bool IsEscapeRoutine()
        {
            // Throws before consulting the requests if the director is disposed or not yet
            // initialized.
            this.CheckException();
            // Short-circuit evaluation: while a terminate request is pending, IsRequestAbort is
            // not called, so a derived class cannot count on it being polled on every check.
            return this.IsRequestTerminate() || this.IsRequestAbort();
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        public override string ToString()
        {
            // Does no disposed check, so it still works after Dispose, when the current position
            // formats as an empty string.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} PauseNotifyCreatedPrepress: {1}  CurrentTreePosition: {2}",
                base.ToString(), this.PauseNotifyCreatedPrepress, this.CurrentTreePosition);
        }

        #region protected メソッド
        /// <summary>
        /// 例外チェックを行う
        /// </summary>
        protected virtual void CheckException()
        {
            // Disposal is tested before the null checks, so a disposed object reports
            // ObjectDisposedException rather than InvalidOperationException.
            this.CheckExceptionDisposed();
            // All three references must be set for any guarded operation to proceed; the method is
            // virtual so a derived class can extend the check.
            if (this.m_editDocument == null || this.m_lastTreePosition == null || this._currentTreePosition == null)
            {
                InvalidOperationException ex = new InvalidOperationException("CDtCreationDirector.CheckException");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// 次のプリプレスを行うべき位置を取得する
        /// </summary>
        /// <param name="i_treePosition">判断のもとになる位置</param>
        /// <returns>次に行うべき位置</returns>
        protected CDtTreePosition GetNextTreePosition(CDtTreePosition i_treePosition)
        {
            // Allocated before the try so the finally block always has a non-null result to log,
            // even when an exception is thrown.
            CDtTreePosition result = new CDtTreePosition();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".GetNextTreePosition", "Argument1 = {0}", new Object[] { i_treePosition });
                bool isError = false;
                // isError is still false here, so this block always runs; validation only happens
                // when the input chapter is INVALID_INDEX.
                if (!isError)
                {
                    if (i_treePosition.ChapterIndex == CDtCompositionPlace.INVALID_INDEX)
                    {
                        // An invalid input chapter is rejected when INVALID_INDEX compares greater
                        // than the processed chapter index.
                        isError = (i_treePosition.ChapterIndex > this.m_lastTreePosition.ChapterIndex);
                        if (!isError)
                        {
                            if (i_treePosition.PageIndex == CDtCompositionPlace.INVALID_INDEX
                                && this.m_lastTreePosition.PageIndex == CDtCompositionPlace.INVALID_INDEX)
                            {
                                isError = (i_treePosition.PageIndex > this.m_lastTreePosition.PageIndex);
                            }
                        }
                    }
                }

                // The exception thrown here is inside the try, so the general catch below rewraps
                // it as CDtPrepressCreationException; callers never see a bare
                // InvalidOperationException from this method.
                if (isError)
                {
                    InvalidOperationException ex = new InvalidOperationException("CDtCreationDirector.GetNextTreePosition");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // When the input is in the processed chapter, only the page decides the step.
                if (i_treePosition.ChapterIndex == this.m_lastTreePosition.ChapterIndex)
                {
                    // The input equals the processed position, so the result is a copy of it and
                    // does not advance.
                    if (i_treePosition.PageIndex == this.m_lastTreePosition.PageIndex)
                    {
                        result.ChapterIndex = i_treePosition.ChapterIndex;
                        result.PageIndex = i_treePosition.PageIndex;
                    }
                    else
                    {
                        // No page is selected yet in this chapter, so the next position is its
                        // first page, index 0.
                        if (i_treePosition.PageIndex == CDtCompositionPlace.INVALID_INDEX)
                        {
                            result.ChapterIndex = i_treePosition.ChapterIndex;
                            result.PageIndex = 0;
                        }
                        else
                        {
                            result.ChapterIndex = i_treePosition.ChapterIndex;
                            // Otherwise the next page of the same chapter, e.g. page 4 gives page
                            // 5, without checking the chapter's page count.
                            result.PageIndex = i_treePosition.PageIndex + 1;
                        }
                    }
                }
                else
                {
                    // For a chapter other than the processed one, the chapter's pages decide
                    // whether to advance a page or move to the next chapter.
                    int iPageCount = CDtCompositionPlace.INVALID_INDEX;
                    if (i_treePosition.ChapterIndex != CDtCompositionPlace.INVALID_INDEX)
                    {
                        // Only looked up for a valid input chapter; an invalid one leaves
                        // iPageCount at INVALID_INDEX and so counts as finished.
                        CDtChapter chapter = this.m_editDocument.GetChapter(i_treePosition.ChapterIndex) as CDtChapter;
                        int iTmpCount = chapter.GetPageCount();
                        if (iTmpCount > 0)
                        {
                            // Holds the last page index, not the count: a chapter with 3 pages
                            // gives 2, while an empty chapter leaves INVALID_INDEX and counts as
                            // finished.
                            iPageCount = iTmpCount - 1;
                        }
                    }

                    bool isChapterFinished = (iPageCount == CDtCompositionPlace.INVALID_INDEX);
                    if (!isChapterFinished)
                    {
                        // A page at or past the last index also finishes the chapter.
                        isChapterFinished = (i_treePosition.PageIndex >= iPageCount);
                    }

                    if (isChapterFinished)
                    {
                        // E.g. chapter 1 with 3 pages at page 2 gives chapter 2 with page
                        // INVALID_INDEX; an invalid input chapter steps to INVALID_INDEX + 1.
                        result.ChapterIndex = i_treePosition.ChapterIndex + 1;
                        result.PageIndex = CDtCompositionPlace.INVALID_INDEX;
                    }
                    else
                    {
                        result.ChapterIndex = i_treePosition.ChapterIndex;
                        // E.g. chapter 1 with 3 pages at page 0 gives chapter 1, page 1.
                        result.PageIndex = i_treePosition.PageIndex + 1;
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                // OutOfMemoryException and CIwException are logged and rethrown as they are, not
                // wrapped.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CIwException ex)
            {
                //CIwExceptionは、再度スローする場合でもこのように明示的にcatchする。
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                CDtPrepressCreationException exNext = new CDtPrepressCreationException("CDtCreationDirector.GetNextTreePositionでエラー発生。", ex);
                CDtDefines.LOGGER.LogError("{0}", exNext.Message);
                throw exNext;
            }
            finally
            {
                // Logs the result on every exit path, including a partly filled or default result
                // when an exception escapes.
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".GetNextTreePosition", "Return = {0}", new Object[] { result });
            }

            return result;
        }

        /// <summary>
        /// 破棄されているかチェックして、破棄されていれば例外を送出する
        /// </summary>
        protected void CheckExceptionDisposed()
        {
            // The flag is set only by Dispose(bool) and never reset, so once disposed every
            // guarded call throws.
            if (this.m_disposed)
            {
                ObjectDisposedException ex = new ObjectDisposedException("CDtCreationDirector.CheckExceptionDisposed");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }
        }
        #endregion

        #region IDisposable実装

        /// <summary>
        /// 破棄メソッド
        /// </summary>
        public void Dispose()
        {
            CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Dispose", null);
            // Runs the virtual overload with true so a derived override can release its own state
            // before finalization is suppressed.
            Dispose(true);
            // ファイナライザの実行を抑制する
            GC.SuppressFinalize(this);
            CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose", null);
        }

        /// <summary>
        /// dispose メソッド
        /// </summary>
        /// <param name="i_disposing">破棄するならtrue</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose", "Argument1 = {0}", new Object[] { i_disposing });
                // A second call skips the cleanup but still sets the flag and logs, so calling
                // Dispose repeatedly does no further work.
                if (!this.m_disposed)
                {
                    // Only the current position reference is dropped; the editor and processed
                    // position stay referenced.
                    if (i_disposing)
                    {
                        if (this._currentTreePosition != null)
                        {
                            this._currentTreePosition = null;
                        }
                    }
                }
            }
            finally
            {
                // Set in finally so the object counts as disposed even if cleanup or the
                // start-of-function logging throws.
                this.m_disposed = true;
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose", null);
            }
        }

        #endregion
    }
}
