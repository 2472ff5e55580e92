/*
 * Drives asynchronous prepress creation. QueryDoPhase decides for each DtCreationPhase whether it
 * runs. While there is nothing to do, it blocks in waitRequest, which takes controller jobs and
 * applies them to the document editor, the prepress list and m_routineState. NoticePhaseDone then
 * sends what is new back through the controller: tree items, prepress or layouted-page data, and
 * an update range. The notified-position fields record how far each stream has got. Initialize
 * must follow construction before anything calls CheckException, which rejects the null fields the
 * constructor leaves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Prepress; 

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// Supplies the per-phase answers and side effects for the CDtCreationDirector loop. The
    /// controller handed to Initialize is its only link to the requesting side, for both incoming
    /// jobs and outgoing responses.
    /// </summary>
    internal class CDtCreationDirectorForAsynchronous : CDtCreationDirector, IDisposable
    {
        // *** 定数 ***//

        private const string LOG_CLASS_NAME = "CDtCreationDirectorForAsynchronous";

        // *** フィールド ***
        private CDtAsynchronousController m_controller;

        /// <summary>
        /// Create or ReCreate tells which kind of routine is running, and Finish is OR-ed on top.
        /// The values this class produces are None, Create, ReCreate, Create|Finish and
        /// ReCreate|Finish.
        /// </summary>
        [Flags]
        private enum DtRoutineState : int
        {
            /// <summary>
            /// Idle between routines: RoutineStart keeps waiting while the state is None.
            /// </summary>
            None = 0,
            /// <summary>
            /// Set by a StartCreate job; AddChapter, AddPage and FinishCreate jobs are only
            /// honoured while this bit is set.
            /// </summary>
            Create = 1,
            /// <summary>
            /// Set by a StartReCreate job, which keeps the existing document and prepress list.
            /// </summary>
            ReCreate = 2,

            /// <summary>
            /// A separate high bit, so it can combine with either routine kind without hiding it.
            /// </summary>
            Finish = 0x100,
        };

        /// <summary>
        /// Only a start job in waitRequest moves this from None to Create or ReCreate. Finish is
        /// added by a FinishCreate job, or at RoutineCompleted for ReCreate. The end of
        /// RoutineCompleted puts it back to None.
        /// </summary>
        private DtRoutineState m_routineState;

        /// <summary>
        /// Last tree position whose structure responseIncreasedTreeStructure has sent. The start
        /// jobs set both parts to INVALID_INDEX, meaning nothing has been sent in this routine.
        /// </summary>
        private CDtTreePosition m_notifiedTreePosition;
        /// <summary>
        /// Last layouted page covered by an update notification; (-1,-1) means none yet.
        /// responseNotifyUpdate starts its next range just after it, responseIncreasedPrepressData
        /// resends from it, and RewindCreatedPrepressPosition can move it back.
        /// </summary>
        private CDtPrepressPosition m_notifiedPrepressPosition;
        /// <summary>
        /// Notified position captured when the starting point was set, in Initialize or on
        /// StartCreate. RewindCreatedPrepressPosition will not move the notified position before
        /// it.
        /// </summary>
        private CDtPrepressPosition m_notifiedPrepressPositionAtStart;
        /// <summary>
        /// Holds the very list passed to Initialize, not a copy. StartCreate clears and refills
        /// this same list, so the caller's list changes with it.
        /// </summary>
        private List<CDtPrepress> m_prepressList;

        /// <summary>
        /// Reasons carried by the StartReCreate job. GetHeaderFooterCreateTiming and the
        /// IsReCreateBy queries ignore it unless the ReCreate bit is set.
        /// </summary>
        private DtReasonReCreate m_reasonReCreate;

        // *** プロパティ ***

        public WaitHandle DeviceReadyEvent { get; set; }

        // *** メソッド ***

        #region スタティック メソッド

        private static bool IsRoutineStateCreate(DtRoutineState i_state)
        {
            // Tests only the Create bit, so Create|Finish also counts as Create; the two helpers
            // below test their own bit the same way.
            return (i_state & DtRoutineState.Create) == DtRoutineState.Create;
        }

        /// <summary>
        /// True for ReCreate and ReCreate|Finish alike.
        /// </summary>
        private static bool IsRoutineStateReCreate(DtRoutineState i_state)
        {
            return (i_state & DtRoutineState.ReCreate) == DtRoutineState.ReCreate;
        }

        /// <summary>
        /// True for either routine kind once Finish has been OR-ed in.
        /// </summary>
        private static bool IsRoutineStateFinish(DtRoutineState i_state)
        {
            return (i_state & DtRoutineState.Finish) == DtRoutineState.Finish;
        }

        #endregion スタティック メソッド

        /// <summary>
        /// Leaves every field null or None. No phase work is possible until Initialize runs,
        /// because CheckException throws on those nulls.
        /// </summary>
        public CDtCreationDirectorForAsynchronous()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtCreationDirectorForAsynchronous", String.Empty);

                // Nulls here are what CheckException looks for, so any phase call made before
                // Initialize fails fast.
                m_controller = null;
                m_routineState = DtRoutineState.None;
                m_notifiedTreePosition = null;
                m_notifiedPrepressPosition = null;
                m_notifiedPrepressPositionAtStart = null;
                m_prepressList = null;
                m_reasonReCreate = DtReasonReCreate.None;

                // With no device-ready handle, waitDeviceReady returns at once instead of
                // blocking.
                DeviceReadyEvent = null;
            }
            catch (OutOfMemoryException e)
            {
                // Only OutOfMemoryException is caught here, logged and rethrown unchanged; the
                // finally block still logs the end of the call.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtCreationDirectorForAsynchronous", String.Empty);
            }
        }

        /// <summary>
        /// Binds the director to a document, a controller and a prepress list. Both notified
        /// positions are set to the page laid out for i_lastTreePosition, so notifications continue
        /// after it rather than from the first page. A null i_lastTreePosition fails at the copy
        /// below and comes out as CDtPrepressCreationException.
        /// </summary>
        public void Initialize(CDtDocumentStructureEditor i_editDocument, CDtTreePosition i_lastTreePosition, List<CDtPrepress> i_prepressList, CDtAsynchronousController i_controller)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Initialize", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_editDocument, i_lastTreePosition, i_prepressList, i_controller);

                // Uses the disposed-only check, since CheckException would reject the fields that
                // stay null until the lines below run.
                this.CheckExceptionDisposed();

                // A fresh default position goes to the base Initialize as its third argument.
                CDtTreePosition treePosition = new CDtTreePosition();

                // 基底クラスの初期化
                this.Initialize(i_editDocument, i_lastTreePosition, treePosition);

                // メンバ初期化
                m_controller = i_controller;
                // None makes the RoutineStart phase wait for a start job before anything else
                // happens.
                m_routineState = DtRoutineState.None;
                // Stored by reference: later StartCreate jobs clear and refill this list in place.
                m_prepressList = i_prepressList;

                // Copied field by field, so later in-place edits of m_notifiedTreePosition leave
                // the caller's i_lastTreePosition untouched.
                m_notifiedTreePosition = new CDtTreePosition(i_lastTreePosition.ChapterIndex, i_lastTreePosition.PageIndex);

                // The analyzer is disposed by the using block as soon as the mapping is done.
                using (CDtPrepressAnalyzer prepressAnalyzer = new CDtPrepressAnalyzer(m_prepressList, m_editDocument))
                {
                    // Maps the tree position onto the prepress list. The layouted page found here
                    // is treated as already notified.
                    m_notifiedPrepressPosition = prepressAnalyzer.GetLayoutedPagePosition(i_lastTreePosition);
                }

                // Both fields now refer to the same position object, so an in-place edit of one
                // shows in the other until one of them is reassigned.
                m_notifiedPrepressPositionAtStart = m_notifiedPrepressPosition;
            }
            catch (OutOfMemoryException e)
            {
                // Error pattern used throughout: OutOfMemoryException and CIwException are logged
                // and rethrown as they are. Any other exception is logged and wrapped in a
                // CDtPrepressCreationException naming the method.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                // The caught exception becomes the inner exception, so its details and stack trace
                // travel with the wrapper.
                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.Initializeでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                // Runs on success and on every exception path, so each start log line has a
                // matching end.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Initialize", String.Empty);
            }
        }

        /// <summary>
        /// Swaps in another document editor and recomputes the base last tree position from it. The
        /// notified positions, routine state and prepress list are left as they are, and nothing
        /// here checks for null or disposal.
        /// </summary>
        public void ResetDocumentStructure(CDtDocumentStructureEditor i_editDocument)
        {
            // Every later analyzer and page lookup reads this field, so they all see the new
            // document from here on.
            m_editDocument = i_editDocument;

            // 基底クラスの再初期化
            m_lastTreePosition = new CDtTreePosition(m_editDocument.GetLastPosition());
        }

        public override DtProcessMode GetProcessMode()
        {
            // Fixed answer: this director always reports asynchronous mode.
            return DtProcessMode.AsynchrenousMode;
        }

        /// <summary>
        /// Polls the controller's terminate flag without waiting. CheckException runs first, so a
        /// call before Initialize or after Dispose throws instead of dereferencing a null
        /// controller.
        /// </summary>
        public override bool IsRequestTerminate()
        {
            bool runningTerminate = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsRequestTerminate", String.Empty);

                this.CheckException();

                // Is() reads the flag's current value; the flag stays on until ResponseTerminate
                // switches it off.
                runningTerminate = m_controller.TerminateCall.Is();
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.IsRequestTerminateでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                // The finally block logs the returned value even when the check throws, in which
                // case it is still false.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsRequestTerminate", "Return = {0}", runningTerminate);
            }

            return runningTerminate;
        }

        /// <summary>
        /// Same as IsRequestTerminate, but reads the abort flag, which stays on until ResponseAbort
        /// switches it off.
        /// </summary>
        public override bool IsRequestAbort()
        {
            bool runningAbort = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsRequestAbort", String.Empty);

                this.CheckException();

                runningAbort = m_controller.AbortCall.Is();
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.IsRequestAbortでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsRequestAbort", "Return = {0}", runningAbort);
            }

            return runningAbort;
        }

        /// <summary>
        /// Acknowledges a terminate: WorkingEvent is reset, then the terminate flag is switched
        /// off. No checks run here, so m_controller must still be set.
        /// </summary>
        public override void ResponseTerminate()
        {
            m_controller.WorkingEvent.Reset();
            m_controller.TerminateCall.Off();
        }

        /// <summary>
        /// Acknowledges an abort. Queued jobs are removed with ClearJob first, then the working
        /// signal is reset and the abort flag switched off.
        /// </summary>
        public override void ResponseAbort()
        {
            m_controller.ClearJob();

            m_controller.WorkingEvent.Reset();
            m_controller.AbortCall.Off();
        }

        /// <summary>
        /// Answers whether a phase should run, blocking in waitRequest while the input it needs has
        /// not arrived. The waiting loops give false when IsEscapeRoutine becomes true; those after
        /// RoutineStart also give false once Finish is set before the awaited input appears. Phases
        /// not listed, such as RefreshingAfterCreation, get false.
        /// </summary>
        public override bool QueryDoPhase(DtCreationPhase i_phase)
        {
            bool doPhase = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".QueryDoPhase", "Argument1 = {0}", i_phase);

                // Fails before any waiting if Initialize has not run or Dispose has.
                this.CheckException();

                switch (i_phase)
                {
                    case DtCreationPhase.RoutineStart:
                        // The loop below keeps taking jobs until one leaves m_routineState
                        // non-None.
                        doPhase = false;

                        while (!this.IsEscapeRoutine() && !doPhase)
                        {
                            // Jobs that do not start a routine, such as AddPage while idle, only
                            // log a warning in waitRequest, so the loop goes round again.
                            this.waitRequest();

                            if (m_routineState != DtRoutineState.None)
                            {
                                doPhase = true;
                            }
                        }

                        // Skipped on escape, so a terminate or abort is not held up by the device
                        // wait.
                        if (!this.IsEscapeRoutine())
                        {
                            // Blocks until the device-ready handle, terminate or abort is
                            // signalled.
                            this.waitDeviceReady();
                        }

                        break;

                    case DtCreationPhase.DocumentFront:
                        // Runs only while a routine is active and _currentTreePosition is still
                        // invalid, as both start jobs leave it; once the cursor has moved this
                        // phase gives false.
                        if (_currentTreePosition.IsInvalid && (m_routineState != DtRoutineState.None))
                        {
                            bool end = false;

                            // Each pass re-reads the page count, which AddChapter and AddPage jobs
                            // handled inside waitRequest can raise. If Finish is already set on
                            // entry, the body does not run and the answer is false.
                            while (!this.IsEscapeRoutine() && !IsRoutineStateFinish(m_routineState) && !end)
                            {
                                // ドキュメントの先頭ページができるまで待機する
                                if (m_editDocument.GetTotalPageCount() > 0)
                                {
                                    // One page is enough for the document front to proceed.
                                    end = true;

                                    doPhase = true;
                                }
                                else
                                {
                                    // Still empty: take the next job and test again.
                                    this.waitRequest();
                                }
                            }
                        }
                        break;

                    case DtCreationPhase.EnterChapterLoop:
                        {
                            bool end = false;

                            // Same exit rules as the DocumentFront loop: escape or Finish ends it
                            // with false.
                            while (!this.IsEscapeRoutine() && !IsRoutineStateFinish(m_routineState) && !end)
                            {
                                // GetNextTreePosition comes from the base class. A result equal to
                                // the current position is treated as nothing new yet, and the loop
                                // waits for another job.
                                CDtTreePosition nextTreePosition = this.GetNextTreePosition(_currentTreePosition);

                                if (!_currentTreePosition.Equals(nextTreePosition))
                                {
                                    end = true;

                                    doPhase = true;

                                    // Advances the shared cursor in place, so ChapterFront and
                                    // ImposePage read the new position.
                                    _currentTreePosition.ChapterIndex = nextTreePosition.ChapterIndex;
                                    _currentTreePosition.PageIndex = nextTreePosition.PageIndex;
                                }
                                else
                                {
                                    // The cursor is unchanged, so the same next-position test
                                    // repeats after the job is applied.
                                    this.waitRequest();
                                }
                            }
                        }
                        break;

                    case DtCreationPhase.ChapterFront:
                        if (!this.IsEscapeRoutine() && !IsRoutineStateFinish(m_routineState))
                        {
                            // True only when the cursor points at a chapter head, with the chapter
                            // set and the page at INVALID_INDEX. No waiting happens in this phase.
                            if ((_currentTreePosition.ChapterIndex != CDtTreePosition.INVALID_INDEX) && (_currentTreePosition.PageIndex == CDtTreePosition.INVALID_INDEX))
                            {
                                // チャプ先は存在した。
                                doPhase = true;
                            }
                        }
                        break;

                    case DtCreationPhase.ImposePage:
                        {
                            bool end = false;

                            // Same wait as EnterChapterLoop, but the answer depends on whether the
                            // next position is a page.
                            while (!this.IsEscapeRoutine() && !IsRoutineStateFinish(m_routineState) && !end)
                            {
                                CDtTreePosition nextTreePosition = this.GetNextTreePosition(_currentTreePosition);

                                if (!_currentTreePosition.Equals(nextTreePosition))
                                {
                                    end = true;

                                    // A next position without a page is the head of another
                                    // chapter. The phase then gives false and leaves the cursor on
                                    // its current page.
                                    if (nextTreePosition.PageIndex == CDtTreePosition.INVALID_INDEX)
                                    {
                                        // ページは存在しない。
                                        doPhase = false;
                                    }
                                    else
                                    { 	// ページは存在した。
                                        // The page exists, so the cursor moves onto it before the
                                        // phase runs.
                                        doPhase = true;

                                        _currentTreePosition.ChapterIndex = nextTreePosition.ChapterIndex;
                                        _currentTreePosition.PageIndex = nextTreePosition.PageIndex;
                                    }
                                }
                                else
                                {
                                    // まだ無かった場合は、待機
                                    this.waitRequest();
                                }
                            }
                        }
                        break;


                    case DtCreationPhase.ChapterBack:
                        // ChapterBack is always allowed; there is no waiting or condition here.
                        doPhase = true;
                        break;

                    case DtCreationPhase.DocumentBack:
                        // Runs only once Finish is set and the cursor equals m_lastTreePosition,
                        // the last position added. Example: with last (2,4), a cursor at (2,3)
                        // gives false.
                        if (!this.IsEscapeRoutine() && IsRoutineStateFinish(m_routineState))
                        {
                            if (!_currentTreePosition.IsInvalid && _currentTreePosition.Equals(m_lastTreePosition))
                            {
                                doPhase = true;
                            }
                        }
                        break;

                    case DtCreationPhase.RoutineCompleted:
                        // Always allowed, even after an escape; NoticePhaseDone then resets the
                        // routine state.
                        doPhase = true;
                        break;
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.QueryDoPhaseでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".QueryDoPhase", "Return = {0}", doPhase);
            }

            return doPhase;
        }

        /// <summary>
        /// Sends the notifications that belong to each finished phase. The order is tree structure,
        /// prepress data, then update range. responseNotifyUpdate advances
        /// m_notifiedPrepressPosition, and responseIncreasedPrepressData sends from that position,
        /// so the data must go out before the advance.
        /// </summary>
        public override void NoticePhaseDone(DtCreationPhase i_phase)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".NoticePhaseDone", "Argument1 = {0}", i_phase);

                // Throws if Initialize has not run or Dispose has, before any response is sent.
                this.CheckException();

                switch (i_phase)
                {
                    // Nothing to send when a routine has only started.
                    case DtCreationPhase.RoutineStart:
                        break;

                    case DtCreationPhase.DocumentFront:
                        // First results of a routine: structure, page data and the first update
                        // range all go out here.
                        this.responseIncreasedTreeStructure();
                        this.responseIncreasedPrepressData();
                        this.responseNotifyUpdate();
                        break;

                    case DtCreationPhase.EnterChapterLoop:
                        // Only the tree structure is sent after this phase; prepress data and the
                        // update range wait for a later phase that sends them.
                        this.responseIncreasedTreeStructure();
                        break;

                    case DtCreationPhase.ChapterFront:
                        this.responseIncreasedTreeStructure();
                        this.responseIncreasedPrepressData();
                        this.responseNotifyUpdate();
                        break;

                    case DtCreationPhase.ImposePage:
                        this.responseIncreasedTreeStructure();
                        this.responseIncreasedPrepressData();
                        this.responseNotifyUpdate();
                        break;

                    // Nothing is sent after ChapterBack.
                    case DtCreationPhase.ChapterBack:
                        break;

                    case DtCreationPhase.DocumentBack:
                        // Final pass after the last page, sending whatever is still unsent of all
                        // three kinds.
                        this.responseIncreasedTreeStructure();
                        this.responseIncreasedPrepressData();
                        this.responseNotifyUpdate();
                        break;

                    case DtCreationPhase.RoutineCompleted:

                        // waitRequest honours FinishCreate only in Create state, so a ReCreate
                        // routine gets its Finish bit here. That lets the check below pass and
                        // selects the EndReCreate response.
                        if (IsRoutineStateReCreate(m_routineState) && !IsRoutineStateFinish(m_routineState))
                        {
                            m_routineState |= DtRoutineState.Finish;
                        }

                        // A Create routine reaching RoutineCompleted without a FinishCreate job,
                        // and not escaping, is an error. The InvalidOperationException is not one
                        // of the rethrown kinds, so the catch below wraps it in
                        // CDtPrepressCreationException.
                        if (!this.IsEscapeRoutine() && !IsRoutineStateFinish(m_routineState))
                        {
                            InvalidOperationException exception = new InvalidOperationException("CDtCreationDirectorForAsynchronous.NoticePhaseDone");
                            CDtDefines.LOGGER.LogError("{0}", exception.Message);
                            throw exception;
                        }

                        if (!this.IsEscapeRoutine())
                        {
                            // Sends EndSerialCreate or EndReCreate; skipped on terminate or abort.
                            this.responseNotifyEndCreate();
                        }

                        // Reset even after an escape, so the next RoutineStart waits for a new
                        // start job.
                        m_routineState = DtRoutineState.None;
                        break;

                    case DtCreationPhase.RefreshingAfterCreation:
                        // Only prepress data and the update range; the tree structure is not sent
                        // in this phase.
                        this.responseIncreasedPrepressData();
                        this.responseNotifyUpdate();
                        break;
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.NoticePhaseDoneでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".NoticePhaseDone", String.Empty);
            }
        }

        public override DtHeaderFooterCreateTiming GetHeaderFooterCreateTiming()
        {
            // Default for no routine and for Create; only a ReCreate changes it below.
            DtHeaderFooterCreateTiming timing = DtHeaderFooterCreateTiming.EveryLayoutedPageWithoutTotalPages;

            // During ReCreate the header/footer reason picks WithTotalPages, and any other reason
            // gives AlreadyFinished.
            if (IsRoutineStateReCreate(m_routineState))
            {
                if (m_reasonReCreate.HasFlag(DtReasonReCreate.HeaderFooterSetting))
                {
                    timing = DtHeaderFooterCreateTiming.EveryLayoutedPageWithTotalPages;
                }
                else
                {
                    timing = DtHeaderFooterCreateTiming.AlreadyFinished;
                }
            }

            return timing;
        }

        /// <summary>
        /// Sends the exception to the requesting side as an error response. Anything thrown inside
        /// the try, including OutOfMemoryException, is only logged, so a failure to report does not
        /// propagate.
        /// </summary>
        public void NoticeError(Exception i_exception)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".NoticeError", "Argument1 = {0}", i_exception);

                // Unlike CheckException, this does not require the fields that Initialize sets.
                this.CheckExceptionDisposed();

                CDtAsynchronousResponseDataOfError data = new CDtAsynchronousResponseDataOfError();

                data.ErrorInfo = i_exception;

                // The error travels through the same response channel as the creation results.
                m_controller.SendResponse(data);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".NoticeError", String.Empty);
            }
        }

        /// <summary>
        /// Moves the notified layouted-page position back, so that i_prepressPosition is included
        /// in the next update range. Cases where rewinding makes no sense, or would go before the
        /// routine's start, are skipped. Null gives ArgumentNullException and either index at -1
        /// gives ArgumentOutOfRangeException, both wrapped by the catch below.
        /// </summary>
        public override void RewindCreatedPrepressPosition(CDtPrepressPosition i_prepressPosition)
        {
            CDtPrepressAnalyzer prepressAnalyzer = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RewindCreatedPrepressPosition", "Argument1 = {0}", i_prepressPosition);

                // Needs m_prepressList and m_notifiedPrepressPosition, which CheckException
                // guarantees are set.
                this.CheckException();

                // 引数チェック
                if (i_prepressPosition == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_prepressPosition");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);

                    throw ex;
                }

                // A -1 in either part means no page, and there is nothing to rewind to.
                if (i_prepressPosition.PrepressIndex == -1 || i_prepressPosition.LayoutedPageIndex == -1)
                {
                    Exception ex = new ArgumentOutOfRangeException("i_prepressPosition");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);

                    throw ex;
                }

                // Created before the decision and disposed in finally, whichever branch is taken.
                prepressAnalyzer = new CDtPrepressAnalyzer(m_prepressList, m_editDocument);

                // i_prepressPositionに巻き戻すことが可能かを確認
                bool doRewind = true;

                if (m_notifiedPrepressPosition == null || m_notifiedPrepressPosition.IsInvalid)
                {
                    // まだ何も通知されていない→もっと前から通知していける
                    doRewind = false;
                }
                else
                {
                    // The first test short-circuits, so the list is only indexed when
                    // PrepressIndex is in range. A notified position past the list's end always
                    // allows the rewind.
                    if (m_notifiedPrepressPosition.PrepressIndex >= m_prepressList.Count
                        || m_notifiedPrepressPosition.LayoutedPageIndex >= m_prepressList[m_notifiedPrepressPosition.PrepressIndex].LayoutedPageList.Count)
                    {
                        // 次の刷版の先頭から通知していけば大丈夫
                        doRewind = true;
                    }
                    else
                    {
                        if (i_prepressPosition.PrepressIndex > m_notifiedPrepressPosition.PrepressIndex)
                        {
                            // 未通知を巻き戻しても無意味。
                            doRewind = false;
                        }
                        else
                        {	// i_prepressPosition.PrepressIndex <= m_notifiedPrepressPosition.PrepressIndex
                            // Remaining cases: an earlier prepress, or the same prepress at or
                            // before the notified page, keep doRewind true. Example: notified
                            // (2,5); a request for (2,3) or (1,9) rewinds, while (2,6) or (3,0)
                            // does not.
                            if (i_prepressPosition.PrepressIndex == m_notifiedPrepressPosition.PrepressIndex)
                            {
                                if (i_prepressPosition.LayoutedPageIndex > m_notifiedPrepressPosition.LayoutedPageIndex)
                                {
                                    // 未通知を巻き戻しても無意味。
                                    doRewind = false;
                                }
                            }
                        }
                    }
                }
                // Stays null unless doRewind is true, and the later steps read it only then.
                CDtPrepressPosition newPosition = null;

                if (doRewind)
                {
                    // Steps one flat layouted page before the requested one, so the requested page
                    // itself counts as not yet notified. Example: a request at flat index 5 gives
                    // a notified flat index of 4, and the next responseNotifyUpdate starts at 5.
                    int i_prepressPositionIndex = prepressAnalyzer.GetLayoutedPageIndex(i_prepressPosition);
                    if (i_prepressPositionIndex > 0)
                    {
                        newPosition = prepressAnalyzer.GetLayoutedPagePosition(i_prepressPositionIndex - 1);
                    }
                    else
                    {
                        // A request at flat index 0, or any index not above 0, gives (-1,-1): the
                        // next update starts at the first page.
                        newPosition = new CDtPrepressPosition(-1, -1);
                    }
                }

                if (doRewind)
                {
                    // The start guard applies only when a valid start position was recorded.
                    if (m_notifiedPrepressPositionAtStart != null && !m_notifiedPrepressPositionAtStart.IsInvalid)
                    {
                        // Start時の通知ポジションより後ろを通知ポジションにしようとした場合、修正が必要である。
                        bool matchCondition = false;

                        // 通知済みポジションより未通知ポジションが後ろであるかを確認する
                        if (newPosition.IsInvalid)
                        {
                            // An invalid new position lies before the first page, and so before
                            // any valid start.
                            matchCondition = true;
                        }
                        else
                        {
                            if (newPosition.PrepressIndex < m_notifiedPrepressPositionAtStart.PrepressIndex)
                            {
                                matchCondition = true;
                            }
                            else
                            {
                                // Example: with start (1,3), a new position of (1,2) or (0,7)
                                // cancels the rewind, while (1,3) or (2,0) keeps it.
                                if (newPosition.PrepressIndex == m_notifiedPrepressPositionAtStart.PrepressIndex && newPosition.LayoutedPageIndex < m_notifiedPrepressPositionAtStart.LayoutedPageIndex)
                                {
                                    matchCondition = true;
                                }
                            }
                        }

                        if (matchCondition)
                        {
                            // The rewind is dropped entirely rather than clamped to the start
                            // position.
                            doRewind = false;
                        }
                    }
                }

                if (doRewind)
                {
                    // The only state change in this method; everything above only decides.
                    m_notifiedPrepressPosition = newPosition;
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.RewindCreatedPrepressPositionでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                if (prepressAnalyzer != null)
                {
                    // Disposed here because the analyzer is created outside a using block and any
                    // branch may throw.
                    prepressAnalyzer.Dispose();
                }

                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RewindCreatedPrepressPosition", String.Empty);
            }
        }

        /// <summary>
        /// True only during ReCreate with the header/footer reason set, matching the WithTotalPages
        /// case of GetHeaderFooterCreateTiming.
        /// </summary>
        public override bool IsReCreateByHeaderFooterSetting()
        {
            bool isReCreateByHeaderFooterSetting = false;

            if (IsRoutineStateReCreate(m_routineState))
            {
                if (m_reasonReCreate.HasFlag(DtReasonReCreate.HeaderFooterSetting))
                {
                    isReCreateByHeaderFooterSetting = true;
                }
            }

            return isReCreateByHeaderFooterSetting;
        }

        /// <summary>
        /// Same rule as IsReCreateByHeaderFooterSetting, for the booklet color exception reason.
        /// </summary>
        public override bool IsReCreateByBookletColorException()
        {
            bool isReCreateByBookletColorException = false;

            if (IsRoutineStateReCreate(m_routineState))
            {
                // An explicit mask test, equivalent to HasFlag for this single flag.
                if ((m_reasonReCreate & DtReasonReCreate.ExceptionBookletColorSetting) == DtReasonReCreate.ExceptionBookletColorSetting)
                {
                    isReCreateByBookletColorException = true;
                }
            }

            return isReCreateByBookletColorException;
        }

        public override String ToString()
        {
            // Shows only the base string; none of this class's fields are included.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// Runs the base check first, then requires the four fields that Initialize sets. Before
        /// Initialize or after Dispose this throws InvalidOperationException.
        /// m_notifiedPrepressPositionAtStart is not checked here; RewindCreatedPrepressPosition
        /// tests it for null itself.
        /// </summary>
        protected override void CheckException()
        {
            base.CheckException();

            if (m_controller == null || m_notifiedTreePosition == null || m_notifiedPrepressPosition == null
                || m_prepressList == null)
            {
                InvalidOperationException exception = new InvalidOperationException("CDtCreationDirectorForAsynchronous.CheckException");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
        }

        /// <summary>
        /// Blocks until one job is taken from the controller, or until IsEscapeRoutine is true,
        /// then applies it to the routine state. Every waiting loop in QueryDoPhase calls this, so
        /// jobs are handled on the thread that runs the phases. Jobs that do not fit the current
        /// state are dropped with a warning. AddChapter and AddPage jobs at an unexpected position
        /// are dropped without one.
        /// </summary>
        private void waitRequest()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".waitRequest", String.Empty);

                this.CheckExceptionDisposed();

                // WorkingEvent is reset only while idle between routines; during a routine this
                // call leaves it as it is.
                if (m_routineState == DtRoutineState.None)
                {
                    m_controller.WorkingEvent.Reset();
                }

                CDtAsynchronousJobData job = null;

                // Takes at most one job per call; the caller loops if more are needed.
                while (!this.IsEscapeRoutine() && job == null)
                {
                    // Blocks until the controller wakes it; a null from PopJob sends the loop back
                    // here.
                    m_controller.WaitRequest();

                    // Checked again after the wait, so no job is taken once a terminate or abort
                    // has been requested.
                    if (!this.IsEscapeRoutine())
                    {
                        job = m_controller.PopJob();
                    }
                }

                if (!this.IsEscapeRoutine())
                {
                    if (job != null)
                    {
                        // Set for every job taken, including None, before the state checks below.
                        m_controller.WorkingEvent.Set();

                        switch (job.Kind)
                        {
                            // Does nothing; the caller's loop simply waits again.
                            case DtAsynchronousJobKind.None:
                                break;

                            case DtAsynchronousJobKind.StartCreate:
                                // Only accepted between routines; a second StartCreate during a
                                // routine is dropped with a warning.
                                if (m_routineState == DtRoutineState.None)
                                {
                                    m_routineState = DtRoutineState.Create;

                                    // Clears the list shared with Initialize's caller, then fills
                                    // it with clones of the job's prepresses.
                                    m_prepressList.Clear();

                                    List<CDtPrepress> prepressList = null;

                                    // If job.Data is not a List<CDtPrepress>, the as cast gives
                                    // null and the list stays empty.
                                    prepressList = job.Data as List<CDtPrepress>;

                                    if (prepressList != null)
                                    {
                                        foreach (CDtPrepress prepress in prepressList)
                                        {
                                            m_prepressList.Add(prepress.Clone());
                                        }
                                    }

                                    // Reset in place. If this object is also
                                    // m_notifiedPrepressPositionAtStart, that field changes too
                                    // until it is reassigned below.
                                    m_notifiedPrepressPosition.PrepressIndex = -1;
                                    m_notifiedPrepressPosition.LayoutedPageIndex = -1;

                                    // With no prepresses the notified position stays (-1,-1), so
                                    // notifications start at the first page.
                                    if (m_prepressList.Count > 0)
                                    {
                                        using (CDtPrepressAnalyzer prepressAnalyzer = new CDtPrepressAnalyzer(m_prepressList, m_editDocument))
                                        {
                                            // The layouted page that holds the job's tree
                                            // position.
                                            CDtPrepressPosition prepressPosition = prepressAnalyzer.GetLayoutedPagePosition(job.TreePosition);

                                            // Stays (-1,-1) when the page lookup fails, which
                                            // forces a start from the first page below.
                                            CDtPrepressPosition lastPageUpdatePosition = new CDtPrepressPosition(-1, -1);

                                            if (!prepressPosition.IsInvalid)
                                            {
                                                // For styles other than OneSide this may move back
                                                // to a blank page. Otherwise the same position comes
                                                // back.
                                                lastPageUpdatePosition = this.getLastPageUpdatePosition(prepressPosition);
                                            }

                                            // チャプターの先頭ページ以降のトンボや任意Blkなどの非ページを探す。
                                            while (!prepressPosition.IsInvalid && m_prepressList[prepressPosition.PrepressIndex].PrintedPaperType != DtPrintedPaperType.Normal)
                                            {
                                                // Steps back one laid-out page at a time while the
                                                // page's prepress is not DtPrintedPaperType.Normal.
                                                // Stepping back from flat index 0 gives (-1,-1),
                                                // which ends the loop.
                                                int prev = prepressAnalyzer.GetLayoutedPageIndex(prepressPosition);

                                                if (prev > 0)
                                                {
                                                    prepressPosition = prepressAnalyzer.GetLayoutedPagePosition(prev - 1);
                                                }
                                                else
                                                {
                                                    // Stepping back from the first page ends the search
                                                    // with no usable page.
                                                    prepressPosition.PrepressIndex = -1;
                                                    prepressPosition.LayoutedPageIndex = -1;
                                                }
                                            }

                                            // Either result being invalid forces (-1,-1), so
                                            // everything is notified from the first page.
                                            if (lastPageUpdatePosition.IsInvalid || prepressPosition.IsInvalid)
                                            {
                                                prepressPosition.PrepressIndex = -1;
                                                prepressPosition.LayoutedPageIndex = -1;
                                            }
                                            else
                                            {
                                                // Keeps the earlier of the two positions. Example:
                                                // the non-page search ended at (3,2) and the
                                                // blank-page look-back gave (3,0), so (3,0) is used;
                                                // a look-back of (2,5) against (3,2) also wins.
                                                if (lastPageUpdatePosition.PrepressIndex < prepressPosition.PrepressIndex)
                                                {
                                                    prepressPosition = lastPageUpdatePosition;
                                                }
                                                else if (lastPageUpdatePosition.PrepressIndex == prepressPosition.PrepressIndex)
                                                {
                                                    if (lastPageUpdatePosition.LayoutedPageIndex < prepressPosition.LayoutedPageIndex)
                                                    {
                                                        prepressPosition = lastPageUpdatePosition;
                                                    }
                                                }
                                            }

                                            if (!prepressPosition.IsInvalid)
                                            {
                                                bool hasMemberLayoutableCount = false;

                                                // A missing page counts as having no layoutable
                                                // slots.
                                                CDtLayoutedPage layoutedPage = prepressAnalyzer.GetLayoutedPage(prepressPosition);
                                                if (layoutedPage != null)
                                                {
                                                    hasMemberLayoutableCount = (layoutedPage.LayoutableCount > 0);
                                                }

                                                int updatePrepressPositionIndex = prepressAnalyzer.GetLayoutedPageIndex(prepressPosition);
                                                // LayoutableCountを持っている場合、dependFrontPageIndex,Position,Positionの通知タイミングがNoticeの仕様と
                                                // 合っていない。
                                                // 刷版の1つ手前から通知するように処理し直す。
                                                // ただし、ページ0に位置する場合の確認は行わない。
                                                if (hasMemberLayoutableCount)
                                                {
                                                    // Example: the chosen page is at flat index 6 with
                                                    // LayoutableCount 2, so the notified position
                                                    // becomes flat 5 and the next update begins at 6. At
                                                    // flat 0 it stays (-1,-1), which also starts at the
                                                    // first page.
                                                    if (updatePrepressPositionIndex > 0)
                                                    {
                                                        m_notifiedPrepressPosition = prepressAnalyzer.GetLayoutedPagePosition(updatePrepressPositionIndex - 1);
                                                    }
                                                }
                                                else
                                                {
                                                    // Without layoutable slots the chosen page itself
                                                    // counts as notified. The round trip through the
                                                    // flat index yields a fresh position object.
                                                    m_notifiedPrepressPosition = prepressAnalyzer.GetLayoutedPagePosition(updatePrepressPositionIndex);
                                                }
                                            }
                                        }
                                    }

                                    // Recorded as the lower bound for
                                    // RewindCreatedPrepressPosition during this routine.
                                    m_notifiedPrepressPositionAtStart = m_notifiedPrepressPosition;

                                    // An invalid cursor lets DocumentFront run.
                                    _currentTreePosition.ChapterIndex = CDtTreePosition.INVALID_INDEX;
                                    _currentTreePosition.PageIndex = CDtTreePosition.INVALID_INDEX;
                                    // An invalid notified tree position makes
                                    // responseIncreasedTreeStructure send every chapter whole.
                                    m_notifiedTreePosition.ChapterIndex = CDtTreePosition.INVALID_INDEX;
                                    m_notifiedTreePosition.PageIndex = CDtTreePosition.INVALID_INDEX;

                                    // A Create routine carries no re-creation reasons.
                                    m_reasonReCreate = DtReasonReCreate.None;
                                }
                                else
                                {
                                    CDtDefines.LOGGER.LogWarning("CDtCreationDirectorForAsynchronous.waitRequest StartCreate: m_routineState != DtRoutineState.None");
                                }
                                break;

                            case DtAsynchronousJobKind.AddChapter:
                                // IsRoutineStateCreate also holds after FinishCreate, so a chapter
                                // arriving then is still applied.
                                if (IsRoutineStateCreate(m_routineState))
                                {
                                    int lastChapterIndex = m_editDocument.GetChapterCount();

                                    // Only an append is accepted: the job's chapter index must
                                    // equal the current chapter count. Example: with 3 chapters,
                                    // index 3 is inserted, while index 2 or 4 is ignored without a
                                    // warning.
                                    if (job.TreePosition.ChapterIndex == lastChapterIndex)
                                    {
                                        CDtChapter chapter = job.Data as CDtChapter;

                                        if (chapter != null)
                                        {
                                            m_editDocument.InsertChapter(job.TreePosition.ChapterIndex, chapter);
                                        }
                                        else
                                        {
                                            // A matching position with data that is not a
                                            // CDtChapter is treated as an error rather than
                                            // skipped.
                                            InvalidOperationException exception = new InvalidOperationException("CDtCreationDirectorForAsynchronous.waitRequest AddChapter: job.Data == null");
                                            CDtDefines.LOGGER.LogError("{0}", exception.Message);
                                            throw exception;
                                        }

                                        // Moves the base last position to the new chapter's final
                                        // page. Example: a new chapter 3 with 4 pages gives (3,3);
                                        // with no pages it gives (3,INVALID_INDEX).
                                        m_lastTreePosition.ChapterIndex = job.TreePosition.ChapterIndex;
                                        int lastPageCount = m_editDocument.GetPageCountInChapter(m_lastTreePosition.ChapterIndex);
                                        m_lastTreePosition.PageIndex = lastPageCount == 0 ? CDtTreePosition.INVALID_INDEX : lastPageCount - 1;
                                    }
                                }
                                else
                                {
                                    CDtDefines.LOGGER.LogWarning("CDtCreationDirectorForAsynchronous.waitRequest AddChapter: m_routineState != DtRoutineState.Create");
                                }
                                break;

                            case DtAsynchronousJobKind.AddPage:
                                if (IsRoutineStateCreate(m_routineState))
                                {
                                    int lastChapterIndex = m_editDocument.GetChapterCount();

                                    // A page needs a chapter to go into, so with no chapters the
                                    // job is an error rather than ignored.
                                    if (lastChapterIndex <= 0)
                                    {
                                        InvalidOperationException exception = new InvalidOperationException("CDtCreationDirectorForAsynchronous.waitRequest AddPage: chapterCount <= 0");
                                        CDtDefines.LOGGER.LogError("{0}", exception.Message);
                                        throw exception;
                                    }

                                    int lastPageCount = m_editDocument.GetPageCountInChapter(lastChapterIndex - 1);

                                    // Only appending to the last chapter is accepted. Example: 2
                                    // chapters, the last holding 5 pages: (1,5) is inserted, while
                                    // (1,4), (0,5) and (1,6) are ignored.
                                    if (job.TreePosition.ChapterIndex == lastChapterIndex - 1 && job.TreePosition.PageIndex == lastPageCount)
                                    {
                                        CDtPage page = job.Data as CDtPage;

                                        if (page != null)
                                        {
                                            m_editDocument.InsertPage(job.TreePosition, page);
                                        }
                                        else
                                        {
                                            // As with AddChapter, a matching position with data of
                                            // the wrong type is an error.
                                            InvalidOperationException exception = new InvalidOperationException("CDtCreationDirectorForAsynchronous.waitRequest AddPage: job.Data == null");
                                            CDtDefines.LOGGER.LogError("{0}", exception.Message);
                                            throw exception;
                                        }

                                        // The new page becomes the base last position that
                                        // DocumentBack compares the cursor with.
                                        m_lastTreePosition.ChapterIndex = job.TreePosition.ChapterIndex;
                                        m_lastTreePosition.PageIndex = job.TreePosition.PageIndex;
                                    }
                                }
                                else
                                {
                                    CDtDefines.LOGGER.LogWarning("CDtCreationDirectorForAsynchronous.waitRequest AddPage: m_routineState != DtRoutineState.Create");
                                }
                                break;

                            case DtAsynchronousJobKind.FinishCreate:
                                if (IsRoutineStateCreate(m_routineState))
                                {
                                    // Ends the waiting loops in QueryDoPhase and lets
                                    // RoutineCompleted send EndSerialCreate.
                                    m_routineState |= DtRoutineState.Finish;
                                }
                                else
                                {
                                    CDtDefines.LOGGER.LogWarning("CDtCreationDirectorForAsynchronous.waitRequest FinishCreate: m_routineState != DtRoutineState.Create");
                                }
                                break;

                            case DtAsynchronousJobKind.StartReCreate:
                                // Unlike StartCreate, the prepress list and the document are kept.
                                // Only the cursors and notified positions are reset, in place, so
                                // the existing result is notified again from the start.
                                if (m_routineState == DtRoutineState.None)
                                {
                                    m_routineState = DtRoutineState.ReCreate;

                                    _currentTreePosition.ChapterIndex = CDtTreePosition.INVALID_INDEX;
                                    _currentTreePosition.PageIndex = CDtTreePosition.INVALID_INDEX;
                                    m_notifiedTreePosition.ChapterIndex = CDtTreePosition.INVALID_INDEX;
                                    m_notifiedTreePosition.PageIndex = CDtTreePosition.INVALID_INDEX;
                                    m_notifiedPrepressPosition.PrepressIndex = -1;
                                    m_notifiedPrepressPosition.LayoutedPageIndex = -1;

                                    // Unboxes job.Data; anything other than a boxed
                                    // DtReasonReCreate throws here and is wrapped by the catch
                                    // below.
                                    m_reasonReCreate = (DtReasonReCreate)(job.Data);
                                }
                                else
                                {
                                    CDtDefines.LOGGER.LogWarning("CDtCreationDirectorForAsynchronous.waitRequest StartReCreate: m_routineState != DtRoutineState.None");
                                }
                                break;
                        }
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.waitRequestでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".waitRequest", String.Empty);
            }
        }

        /// <summary>
        /// For styles other than OneSide, a position with no layoutable page after it is replaced
        /// by the getLastPageOriginalPosition look-back. In every other case i_position itself is
        /// returned.
        /// </summary>
        private CDtPrepressPosition getLastPageUpdatePosition(CDtPrepressPosition i_position)
        {
            CDtPrepressPosition position = i_position;

            // The style is read from i_position's prepress, so the position must index an existing
            // prepress.
            if (m_prepressList[i_position.PrepressIndex].PrintStyle != DtPrintStyle.OneSide)
            {
                if (this.isLastLayoutablePage(i_position))
                {
                    position = this.getLastPageOriginalPosition(i_position);
                }
            }

            return position;
        }

        /// <summary>
        /// Walks back up to backIndex flat pages from i_position, crossing into earlier prepresses,
        /// and returns the farthest blank page found. When none is blank it returns i_position. The
        /// count comes from i_position's own prepress even when the walk crosses into another one.
        /// </summary>
        private CDtPrepressPosition getLastPageOriginalPosition(CDtPrepressPosition i_position)
        {
            CDtPrepressPosition position = i_position;

            CDtPrepress prepress = m_prepressList[i_position.PrepressIndex];

            // Number of pages to look back: 2 for BothSides, 4 for Booklet, and 0 for any other
            // style, which returns i_position unchanged.
            int backIndex = 0;

            if (prepress.PrintStyle == DtPrintStyle.BothSides)
            {
                backIndex = 2;
            }
            else if (prepress.PrintStyle == DtPrintStyle.Booklet)
            {
                backIndex = 4;
            }

            int prepressIndex = i_position.PrepressIndex;
            int page = i_position.LayoutedPageIndex;

            // Stops early when the walk passes the very first page of the list.
            for (int i = 0; i < backIndex; ++i)
            {
                --page;

                // Below page 0 the walk moves to the last page of the previous prepress.
                if (0 > page)
                {
                    --prepressIndex;

                    if (0 <= prepressIndex)
                    {
                        page = m_prepressList[prepressIndex].LayoutedPageList.Count - 1;
                    }
                    else
                    {
                        break;
                    }
                }

                // Later matches overwrite earlier ones, so the result is the blank page farthest
                // back within the window. Example: BothSides at (2,0), where prepress 1 has 8 pages.
                // If (1,7) and (1,6) are both blank, this returns (1,6); if only (1,7) is blank,
                // (1,7).
                if (m_prepressList[prepressIndex].LayoutedPageList[page].IsBlank)
                {
                    position = new CDtPrepressPosition(prepressIndex, page);
                }
            }

            return position;
        }

        /// <summary>
        /// Scans backward from the list's last page and returns false as soon as it finds a
        /// layoutable page after i_position; i_position itself is not examined. Example: pages at
        /// flat 0..9 and i_position at 6: a layoutable page at 8 gives false, and none among 7..9
        /// gives true. It is reached only inside StartCreate's non-empty-list branch.
        /// </summary>
        private bool isLastLayoutablePage(CDtPrepressPosition i_position)
        {
            bool islast = true;

            int prepressIndex = m_prepressList.Count - 1;
            int page = m_prepressList[prepressIndex].LayoutedPageList.Count - 1;

            // If i_position is never met, the scan runs to the first page and stops there.
            while (prepressIndex != i_position.PrepressIndex || page != i_position.LayoutedPageIndex)
            {
                if (m_prepressList[prepressIndex].LayoutedPageList[page].IsLayoutablePage)
                {
                    islast = false;
                    break;
                }

                --page;

                if (0 > page)
                {
                    --prepressIndex;

                    if (0 <= prepressIndex)
                    {
                        page = m_prepressList[prepressIndex].LayoutedPageList.Count - 1;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return islast;
        }

        /// <summary>
        /// Sends the tree structure added since m_notifiedTreePosition, up to the document's last
        /// position, then marks that position as notified. Nothing happens unless the cursor is
        /// past the notified position. Example: notified (1,2), chapter 1 holding 5 pages, last
        /// position (2,0): pages (1,3) and (1,4) go out one by one, then chapter 2 whole, and (2,0)
        /// becomes notified.
        /// </summary>
        private void responseIncreasedTreeStructure()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".responseIncreasedTreeStructure", String.Empty);

                this.CheckExceptionDisposed();

                bool moveNextChapter = false;

                // CompareTo is the position ordering; equal or earlier cursors send nothing.
                moveNextChapter = ((_currentTreePosition.CompareTo(m_notifiedTreePosition)) > 0) ? true : false;

                if (moveNextChapter)
                {
                    // The first position not yet sent, worked out from the notified one.
                    CDtTreePosition logicalNotifiedPosition = new CDtTreePosition();

                    if (m_notifiedTreePosition.IsInvalid)
                    {
                        // まだ何も通知されていない。
                        logicalNotifiedPosition.ChapterIndex = 0;
                        logicalNotifiedPosition.PageIndex = CDtTreePosition.INVALID_INDEX;
                    }
                    else
                    {
                        // If the notified page was the chapter's last, sending resumes with the
                        // next chapter; otherwise with the next page of the same chapter.
                        int chapterPageCount = m_editDocument.GetPageCountInChapter(m_notifiedTreePosition.ChapterIndex);

                        // チャプターが通知済みの場合は、次のチャプターから開始
                        if (m_notifiedTreePosition.PageIndex == chapterPageCount - 1)
                        {
                            logicalNotifiedPosition.ChapterIndex = m_notifiedTreePosition.ChapterIndex + 1;
                            logicalNotifiedPosition.PageIndex = CDtTreePosition.INVALID_INDEX;
                        }
                        else
                        {
                            logicalNotifiedPosition.ChapterIndex = m_notifiedTreePosition.ChapterIndex;
                            logicalNotifiedPosition.PageIndex = m_notifiedTreePosition.PageIndex + 1;
                        }
                    }

                    // 今回通知するべき位置
                    CDtTreePosition lastPosition = new CDtTreePosition(m_editDocument.GetLastPosition());

                    if (!lastPosition.IsInvalid)
                    {
                        // The page part is overwritten for the partly sent chapter below; for the
                        // other chapters only the chapter index is used.
                        CDtTreePosition send = new CDtTreePosition(logicalNotifiedPosition.ChapterIndex, 0);

                        while (send.ChapterIndex <= lastPosition.ChapterIndex)
                        {
                            // Only the chapter holding the notified position is sent page by page.
                            // Every other chapter in range goes out as one item with INVALID_INDEX
                            // as its page. After a fully sent chapter the loop starts past it, so
                            // that chapter is not sent again.
                            if (send.ChapterIndex == m_notifiedTreePosition.ChapterIndex)
                            {
                                send.PageIndex = logicalNotifiedPosition.PageIndex;

                                // Re-read for each chapter, since page counts differ between
                                // chapters.
                                int pageCount = m_editDocument.GetPageCountInChapter(send.ChapterIndex);

                                // ページを通知す。
                                while (send.PageIndex < pageCount)
                                {
                                    CDtAsynchronousResponseDataOfSetTreeStructure setTreeData = new CDtAsynchronousResponseDataOfSetTreeStructure();

                                    setTreeData.TreePosition = new CDtTreePosition(send.ChapterIndex, send.PageIndex);
                                    setTreeData.TreeObject = m_editDocument.GetPage(send);

                                    m_controller.SendResponse(setTreeData);

                                    ++send.PageIndex;
                                }
                            }
                            else
                            {
                                CDtAsynchronousResponseDataOfSetTreeStructure setTreeData = new CDtAsynchronousResponseDataOfSetTreeStructure();

                                setTreeData.TreePosition = new CDtTreePosition(send.ChapterIndex, CDtTreePosition.INVALID_INDEX);
                                // The chapter is sent as a Copy() result cast to CDtChapter.
                                setTreeData.TreeObject = m_editDocument.GetChapter(send.ChapterIndex).Copy() as CDtChapter;  // メソッド名とクラスが異質だが、チャプタのインスタンスを返す。

                                m_controller.SendResponse(setTreeData);
                            }

                            ++send.ChapterIndex;
                        }
                    }

                    // Set even when the document reports no last position, in which case the
                    // invalid value is copied.
                    m_notifiedTreePosition.ChapterIndex = lastPosition.ChapterIndex;
                    m_notifiedTreePosition.PageIndex = lastPosition.PageIndex;
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.responseIncreasedTreeStructureでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".responseIncreasedTreeStructure", String.Empty);
            }
        }

        /// <summary>
        /// Sends prepress data from the notified layouted-page position to the end of the list
        /// without moving that position; responseNotifyUpdate moves it afterwards. Example:
        /// notified (2,3), 4 prepresses, prepress 2 holding 6 pages: clones of pages (2,3), (2,4)
        /// and (2,5) are sent, then prepress 3 as a whole clone. The notified page is sent again,
        /// and earlier prepresses are not.
        /// </summary>
        private void responseIncreasedPrepressData()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".responseIncreasedPrepressData", String.Empty);

                this.CheckExceptionDisposed();

                CDtPrepressPosition logicalNotifiedPosition = new CDtPrepressPosition();
                if (!m_notifiedPrepressPosition.IsInvalid)
                {
                    logicalNotifiedPosition.PrepressIndex = m_notifiedPrepressPosition.PrepressIndex;
                    logicalNotifiedPosition.LayoutedPageIndex = m_notifiedPrepressPosition.LayoutedPageIndex;
                }
                else
                {
                    // With nothing notified, sending starts at prepress 0.
                    logicalNotifiedPosition.PrepressIndex = 0;
                    logicalNotifiedPosition.LayoutedPageIndex = -1;
                }

                // 今回通知するべき位置
                CDtPrepressPosition lastPosition = null;
                lastPosition = this.getLastPrepressPosition();

                // An empty prepress list sends nothing.
                if (!lastPosition.IsInvalid)
                {
                    CDtPrepressPosition send = new CDtPrepressPosition(logicalNotifiedPosition.PrepressIndex, 0);

                    while (send.PrepressIndex <= lastPosition.PrepressIndex)
                    {
                        // When the notified position is (-1,-1), no prepress index matches, so
                        // every prepress goes out whole.
                        if (send.PrepressIndex == m_notifiedPrepressPosition.PrepressIndex)
                        {
                            // -1 means no page of this prepress was notified, and sending then
                            // starts at its first page.
                            if (logicalNotifiedPosition.LayoutedPageIndex != -1)
                            {
                                send.LayoutedPageIndex = logicalNotifiedPosition.LayoutedPageIndex;
                            }
                            else
                            {
                                send.LayoutedPageIndex = 0;
                            }

                            // Read from the list at send time, so pages added since the last call
                            // are included.
                            int layoutedPageCount = m_prepressList[send.PrepressIndex].LayoutedPageList.Count;

                            // ページを通知す。
                            while (send.LayoutedPageIndex < layoutedPageCount)
                            {
                                CDtAsynchronousResponseDataOfSetLayoutedPage layoutedPageData = new CDtAsynchronousResponseDataOfSetLayoutedPage();

                                layoutedPageData.LayoutedPagePosition.PrepressIndex = send.PrepressIndex;
                                layoutedPageData.LayoutedPagePosition.LayoutedPageIndex = send.LayoutedPageIndex;

                                CDtPrepress prepress = m_prepressList[send.PrepressIndex];
                                CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[send.LayoutedPageIndex];

                                layoutedPageData.LayoutedPage = layoutedPage.Clone();

                                m_controller.SendResponse(layoutedPageData);

                                ++send.LayoutedPageIndex;
                            }
                        }
                        else
                        {
                            // Prepresses after the notified one are sent whole, with their index,
                            // rather than page by page.
                            CDtAsynchronousResponseDataOfSetPrepress prepressData = new CDtAsynchronousResponseDataOfSetPrepress();

                            prepressData.PrepressIndex = send.PrepressIndex;
                            CDtPrepress prepress = m_prepressList[send.PrepressIndex];

                            prepressData.Prepress = prepress.Clone();

                            m_controller.SendResponse(prepressData);
                        }

                        ++send.PrepressIndex;
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.responseIncreasedPrepressDataでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".responseIncreasedPrepressData", String.Empty);
            }
        }

        /// <summary>
        /// Sends one update range, from the page after the notified position to the last layouted
        /// page, then marks the range's end as notified. The final page is left out when it is
        /// layoutable, with divisions and a positive LayoutableCount. Example: 10 flat pages,
        /// notified at flat 3, page 9 layoutable: the range is 4..8 and flat 8 becomes notified.
        /// </summary>
        private void responseNotifyUpdate()
        {
            CDtPrepressAnalyzer prepressAnalyzer = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".responseNotifyUpdate", String.Empty);

                this.CheckExceptionDisposed();

                // While PauseNotifyCreatedPrepress is set nothing is sent and the notified
                // position stays put, so the next call covers the held-back pages.
                if (!PauseNotifyCreatedPrepress)
                {
                    prepressAnalyzer = new CDtPrepressAnalyzer(m_prepressList, m_editDocument);

                    // 通知済みポジションの次のポジションを今回の最初のポジションとする
                    CDtPrepressPosition firstPrepressPosition = new CDtPrepressPosition();

                    // With nothing notified, the range starts at flat page 0 if any page exists.
                    if (m_notifiedPrepressPosition.IsInvalid)
                    {
                        // まだ何も通知されていない。
                        if (prepressAnalyzer.GetLayoutedPageCount() > 0)
                        {
                            firstPrepressPosition = prepressAnalyzer.GetLayoutedPagePosition(0);
                        }
                    }
                    else
                    {
                        // 通知済みポジションの次のポジションをとって、なかったらからを返す。
                        int updatePrepressPositionIndex = prepressAnalyzer.GetLayoutedPageIndex(m_notifiedPrepressPosition);

                        // A notified position that is not found, or is already the last page,
                        // leaves the first position invalid, and no update goes out.
                        if (updatePrepressPositionIndex >= 0 && updatePrepressPositionIndex + 1 < prepressAnalyzer.GetLayoutedPageCount())
                        {
                            firstPrepressPosition = prepressAnalyzer.GetLayoutedPagePosition(updatePrepressPositionIndex + 1);
                        }
                    }

                    CDtPrepressPosition lastPrepressPosition = new CDtPrepressPosition();
                    if (prepressAnalyzer.GetLayoutedPageCount() > 0)
                    {
                        // Its fields are copied into lastPrepressPosition, which the step-back
                        // below edits in place.
                        CDtPrepressPosition layoutedPagePosition = prepressAnalyzer.GetLayoutedPagePosition(prepressAnalyzer.GetLayoutedPageCount() - 1);

                        lastPrepressPosition.PrepressIndex = layoutedPagePosition.PrepressIndex;
                        lastPrepressPosition.LayoutedPageIndex = layoutedPagePosition.LayoutedPageIndex;

                        CDtLayoutedPage page = prepressAnalyzer.GetLayoutedPage(lastPrepressPosition);
                        if (page != null)
                        {
                            int divisionCount = (page.DivisionX * page.DivisionY);
                            int layoutableCount = page.LayoutableCount;
                            // A page counts as layoutable only with a non-zero division grid and
                            // at least one layoutable slot; any other page stays in the range.
                            bool isLayoutablePage = ((divisionCount != 0) && (layoutableCount > 0));
                            if (isLayoutablePage)
                            {
                                int updatePrepressPositionIndex = prepressAnalyzer.GetLayoutedPageIndex(lastPrepressPosition);
                                if (updatePrepressPositionIndex > 0)
                                {
                                    CDtPrepressPosition prepressPosition = prepressAnalyzer.GetLayoutedPagePosition(updatePrepressPositionIndex - 1);

                                    lastPrepressPosition.PrepressIndex = prepressPosition.PrepressIndex;
                                    lastPrepressPosition.LayoutedPageIndex = prepressPosition.LayoutedPageIndex;
                                }
                                else
                                {
                                    // A single layoutable page at flat index 0 leaves nothing to
                                    // send.
                                    lastPrepressPosition.PrepressIndex = -1;
                                    lastPrepressPosition.LayoutedPageIndex = -1;
                                }
                            }
                        }
                    }

                    if (!firstPrepressPosition.IsInvalid && !lastPrepressPosition.IsInvalid)
                    {
                        int firstLayoutedPageIndex = prepressAnalyzer.GetLayoutedPageIndex(firstPrepressPosition);
                        int lastLayoutedPageIndex = prepressAnalyzer.GetLayoutedPageIndex(lastPrepressPosition);

                        // Equal indexes send a one-page range; a first index beyond the last sends
                        // nothing and keeps the notified position.
                        if (firstLayoutedPageIndex <= lastLayoutedPageIndex)
                        {
                            CDtAsynchronousResponseDataOfNotifyUpdate data = new CDtAsynchronousResponseDataOfNotifyUpdate();

                            // Tells the receiver whether this range belongs to a re-creation.
                            data.IsReCreate = IsRoutineStateReCreate(m_routineState);
                            data.FirstLayoutedPagePosition.PrepressIndex = firstPrepressPosition.PrepressIndex;
                            data.FirstLayoutedPagePosition.LayoutedPageIndex = firstPrepressPosition.LayoutedPageIndex;
                            data.LastLayoutedPagePosition.PrepressIndex = lastPrepressPosition.PrepressIndex;
                            data.LastLayoutedPagePosition.LayoutedPageIndex = lastPrepressPosition.LayoutedPageIndex;

                            m_controller.SendResponse(data);

                            // The local end position itself becomes the notified one.
                            m_notifiedPrepressPosition = lastPrepressPosition;
                        }
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.responseNotifyUpdateでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                if (prepressAnalyzer != null)
                {
                    // Disposed in finally because the analyzer is created outside a using block.
                    prepressAnalyzer.Dispose();
                    prepressAnalyzer = null;
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".responseNotifyUpdate", String.Empty);
            }
        }

        /// <summary>
        /// Sends the end-of-routine response only when Finish is set: EndSerialCreate for Create,
        /// EndReCreate for ReCreate. Without Finish nothing is sent.
        /// </summary>
        private void responseNotifyEndCreate()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".responseNotifyEndCreate", String.Empty);

                this.CheckExceptionDisposed();

                CDtAsynchronousResponseData data = null;

                if (IsRoutineStateFinish(m_routineState))
                {
                    // Create is tested first, though the states this class sets never hold both
                    // routine bits at once.
                    if (IsRoutineStateCreate(m_routineState))
                    {
                        data = new CDtAsynchronousResponseDataOfEndSerialCreate();
                    }
                    else if (IsRoutineStateReCreate(m_routineState))
                    {
                        data = new CDtAsynchronousResponseDataOfEndReCreate();
                    }
                }

                if (data != null)
                {
                    m_controller.SendResponse(data);
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.responseNotifyEndCreateでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".responseNotifyEndCreate", String.Empty);
            }
        }

        /// <summary>
        /// Returns (count-1, last page) for the final prepress, (count-1, -1) when that prepress
        /// has no pages, and (-1,-1) for an empty list.
        /// </summary>
        private CDtPrepressPosition getLastPrepressPosition()
        {
            CDtPrepressPosition lastPosition = new CDtPrepressPosition();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getLastPrepressPosition", String.Empty);

                this.CheckExceptionDisposed();

                if (m_prepressList.Count > 0)
                {
                    lastPosition.PrepressIndex = m_prepressList.Count - 1;

                    if (m_prepressList[lastPosition.PrepressIndex].LayoutedPageList.Count > 0)
                    {
                        lastPosition.LayoutedPageIndex = m_prepressList[lastPosition.PrepressIndex].LayoutedPageList.Count - 1;
                    }
                    else
                    {
                        lastPosition.LayoutedPageIndex = -1;
                    }
                }
                else
                {
                    lastPosition.PrepressIndex = -1;
                    lastPosition.LayoutedPageIndex = -1;
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.getLastPrepressPositionでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getLastPrepressPosition", "Return = {0}", lastPosition);
            }

            return lastPosition;
        }

        /// <summary>
        /// Without a DeviceReadyEvent it returns true at once. Otherwise it waits with no timeout
        /// for terminate, abort or device ready. It then polls the device-ready handle with a zero
        /// timeout, so the result is true only when that handle is signalled at that moment.
        /// </summary>
        private bool waitDeviceReady()
        {
            bool ready = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".waitDeviceReady", String.Empty);

                // イベント設定がされていれば、それの待機もする
                if (this.DeviceReadyEvent != null)
                {
                    // Waiting on the terminate and abort handles as well lets either request end
                    // the wait even when the device never becomes ready.
                    WaitHandle[] handleArray = new WaitHandle[]{m_controller.TerminateCall.OnHandle, m_controller.AbortCall.OnHandle,
                                                                            this.DeviceReadyEvent};

                    WaitHandle.WaitAny(handleArray);

                    // A zero timeout makes this a check, not a second wait.
                    ready = this.DeviceReadyEvent.WaitOne(0);
                }
                else
                {
                    ready = true;
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                CDtPrepressCreationException exception = new CDtPrepressCreationException("CDtCreationDirectorForAsynchronous.waitDeviceReadyでエラー発生。", e);
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".waitDeviceReady", "Return = {0}", ready);
            }

            return ready;
        }

        // =====================================================================
        // 機 能 概 要： 自インスタンスが消費しているリソースの解放を実施する。
        // ---------------------------------------------------------------------
        // 戻 り 値 ：なし
        // =====================================================================
        protected override void Dispose(bool i_disposing)
        {
            // Drops the references to the controller, notified positions and prepress list without
            // disposing them. The base Dispose runs in finally even if logging throws. After this,
            // CheckException rejects every call that uses it.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose", "Argument1 = {0}", i_disposing);

                // m_disposed comes from the base class; when it is already set, the field clearing
                // is skipped and only the base Dispose runs.
                if (!m_disposed)
                {
                    if (i_disposing)
                    {
                        if (m_controller != null)
                        {
                            m_controller = null;
                        }
                        if (m_notifiedTreePosition != null)
                        {
                            m_notifiedTreePosition = null;
                        }
                        if (m_notifiedPrepressPosition != null)
                        {
                            m_notifiedPrepressPosition = null;
                        }
                        if (m_prepressList != null)
                        {
                            m_prepressList = null;
                        }
                    }
                }
            }
            finally
            {
                // 基底クラスのDisposeを呼び出す
                base.Dispose(i_disposing);

                // ログに終了を残す
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose", String.Empty);
            }
        }
    }
}
