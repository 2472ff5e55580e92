/*
 * Controls page imposition for the saddle-stitched path by answering the base creation director's
 * hooks in a fixed, single-pass way. Initialize fixes the last tree position, either from the
 * editor's document end or from the caller's position. QueryDoPhase then walks a shared current
 * position forward one step per loop query and stops when the next position equals the current
 * one. Terminate and abort are never requested, and the acknowledgement hooks do nothing. Header
 * and footer creation is left to a final pass over all pages, and re-creation is never requested.
 */
using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Prepress
{       /////////////////////////////////////////////////
        /// <summary>
        /// 中綴じでの面付け制御クラス
        /// </summary>
        /////////////////////////////////////////////////
    internal class CDtCreationDirectorForSynchronous : CDtCreationDirector, IDisposable
    {
        #region -- 文字列宣言 --

        /// <summary>
        /// Prefix written into the function start and end log entries of this class.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtCreationDirectorForSynchronous";

        #endregion -- 文字列宣言 --

        #region -- メンバ変数 --

        /// <summary>
        /// 再構成完了フラグ
        /// </summary>
        private bool m_isCompletedDocument;

        #endregion -- メンバ変数 --

        #region -- コンストラクタ --

        /// <summary>
        /// 折丁中綴じ用のコンストラクタ。
        /// </summary>
        public CDtCreationDirectorForSynchronous()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtCreationDirectorForSynchronous");

                // The document counts as completed until Initialize stores the caller's flag, so
                // DocumentBack can be reached even without an explicit flag.
                this.m_isCompletedDocument = true;
            }
            catch (System.OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtCreationDirectorForSynchronous");
            }
        }

        #endregion -- コンストラクタ --

        #region -- メソッド --

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        new public void Initialize(CDtDocumentStructureEditor i_editDocument, CDtTreePosition i_lastTreePosition, bool i_isCompletedDocument)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Initialize",
                                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtDocumentStructureEditor", i_lastTreePosition, i_isCompletedDocument);

                CheckExceptionDisposed();

                CDtTreePosition naiLastTreePosition = null;

                // A completed document ends at the editor's own last position, and
                // i_lastTreePosition is not read in that case, so it may be null there. Otherwise
                // the caller's chapter and page indexes are copied into a new position object, and
                // later changes to the caller's object do not reach the director.
                if (i_isCompletedDocument == true)
                {
                    naiLastTreePosition = new CDtTreePosition(i_editDocument.GetLastPosition());
                }
                else
                {
                    naiLastTreePosition = new CDtTreePosition(i_lastTreePosition.ChapterIndex, i_lastTreePosition.PageIndex);
                }



                // The base receives the computed last position and a freshly constructed position
                // as its third argument. The completion flag is stored only after the base
                // initialization returns.
                base.Initialize(i_editDocument, naiLastTreePosition, new CDtTreePosition());
                this.m_isCompletedDocument = i_isCompletedDocument;
            }
            catch (System.OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Initialize");
            }
        }

        /// <summary>
        /// 事前確認されている処理方式を取得します。
        /// </summary>
        public override CDtCreationDirector.DtProcessMode GetProcessMode()
        {
            // The synchronous mode is reported unconditionally; no pre-check is done.
            return DtProcessMode.SynchrenousMode;
        }

        /// <summary>
        /// デバイスからタスク終了要求がきているかを確認します。
        /// </summary>
        public override bool IsRequestTerminate()
        {
            // Termination is never requested, so ResponseTerminate is a no-op.
            return false;
        }

        /// <summary>
        /// デバイスからキャンセル要求がきているかを確認します。
        /// </summary>
        public override bool IsRequestAbort()
        {
            // Abort is never requested, so ResponseAbort is a no-op.
            return false;
        }

        /// <summary>
        /// タスク終了要求に対する応答を行います。
        /// </summary>
        public override void ResponseTerminate()
        {
            //何もしない
        }

        /// <summary>
        /// キャンセル要求に対する応答を行います。
        /// </summary>
        public override void ResponseAbort()
        {
            //何もしない
        }

        /// <summary>
        /// 現在位置と流し込み再開位置を比較し、与えられたフェイズが要求されたフェイズかどうか確認します。
        /// </summary>
        public override bool QueryDoPhase(CDtCreationDirector.DtCreationPhase i_phase)
        {
            // Starts false, so every phase, including the default case, answers false while the
            // document has no pages.
            bool bRet = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".QueryDoPhase");

                // Resolves to the override below, which runs the base check and then throws
                // InvalidOperationException if the last position or the editor is missing.
                CheckException();

                //中締じ全体処理の時点では、ページがない可能性がある。
                if (m_editDocument.HasPages() == true)
                {

                    //以下のSubSetになっているのは中綴じ設定
                    switch (i_phase)
                    {
                        case DtCreationPhase.DocumentFront:                                 //開始

                            // The document front runs only before any position has been visited,
                            // while the current position is still invalid, and only when a valid
                            // end position exists.
                            if (_currentTreePosition.IsInvalid == true
                                && m_lastTreePosition.IsInvalid == false)
                            {
                                bRet = true;
                            }
                            break;

                        case DtCreationPhase.EnterChapterLoop:                              //章毎の繰り返し開始

                            bRet = true;    //中綴では１回のみの繰り返し

                            // The current position is advanced in place to the next one. Getting
                            // back a position equal to the current one is treated as the end of
                            // the walk, and then the position is left unchanged.
                            CDtTreePosition workPoint = GetNextTreePosition(_currentTreePosition);
                            if (_currentTreePosition.Equals(workPoint))
                            {
                                //繰り返し終了
                                bRet = false;
                            }
                            else
                            {
                                _currentTreePosition.ChapterIndex = workPoint.ChapterIndex;
                                _currentTreePosition.PageIndex = workPoint.PageIndex;
                            }

                            break;

                        case DtCreationPhase.ChapterFront:      //章開始

                            // True only on a chapter-level position: a chapter index is set but no
                            // page index. For example, (2, INVALID) is true and (2, 0) is false.
                            if (_currentTreePosition.ChapterIndex != CDtCompositionPlace.INVALID_INDEX       //章の指定有り
                                && _currentTreePosition.PageIndex == CDtCompositionPlace.INVALID_INDEX)      //ページ指定なし
                            {
                                bRet = true;
                            }
                            break;

                        case DtCreationPhase.ImposePage:                                        //ページ面付け

                            bRet = true;

                            // A page is imposed only when the next position differs from the
                            // current one and carries a page index. If the next position is
                            // chapter-level, for example from (0,3) to (1,INVALID), the result is
                            // false and the current position stays at (0,3). EnterChapterLoop
                            // advances to any differing position, so it can step onto that
                            // chapter-level position.
                            CDtTreePosition workTreePotint = GetNextTreePosition(_currentTreePosition);

                            if (_currentTreePosition.Equals(workTreePotint))
                            {
                                //繰り返し終了
                                bRet = false;
                            }
                            else if (workTreePotint.PageIndex == CDtCompositionPlace.INVALID_INDEX)
                            {
                                bRet = false;
                            }

                            if (bRet == true)
                            {
                                _currentTreePosition.ChapterIndex = workTreePotint.ChapterIndex;
                                _currentTreePosition.PageIndex = workTreePotint.PageIndex;
                            }

                            break;

                        case DtCreationPhase.ChapterBack:                                       //章終了

                            // The chapter end always runs once the document has pages.
                            bRet = true;
                            break;

                        case DtCreationPhase.DocumentBack:                                      //終了

                            // Only completed documents get a document end, and only when the walk
                            // has reached a valid position equal to the stored last position. For
                            // an incomplete document this phase always answers false.
                            if (m_isCompletedDocument == true)
                            {
                                if (_currentTreePosition.IsInvalid == false && _currentTreePosition.Equals(m_lastTreePosition) == true)
                                {
                                    bRet = true;
                                }
                            }

                            break;

                        default:

                            // Any other phase runs unconditionally when pages exist.
                            bRet = true;
                            break;
                    }
                }
            }
            catch (System.OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CIwException ex)
            {
                // Library exceptions and out-of-memory errors propagate unchanged after logging.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // 流し込みエラーです。
                CDtPrepressCreationException nbEx = new CDtPrepressCreationException("CDtCreationDirectorForSynchronous.QueryDoPhaseでエラー発生。", ex);
                CDtDefines.LOGGER.LogError("{0}", nbEx.Message);
                // Any other failure is wrapped, with the original kept as the inner exception, so
                // callers see a single prepress creation exception type.
                throw nbEx;
            }
            finally
            {
                // Runs on both the normal and the exception path, so the logged return value is
                // false whenever an exception escaped.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".QueryDoPhase",
                                                    "Return = {0}", bRet);
            }

            return bRet;
        }

        /// <summary>
        /// 向こう側の工程が終了したことを通知します。
        /// </summary>
        public override void NoticePhaseDone(CDtCreationDirector.DtCreationPhase i_phase)
        {
            //何もしない。
        }

        /// <summary>
        /// ノンブ作成タイミングを返す。
        /// 中綴じが対象のため、中綴じ時にノンブ作成する。（再流し込みはせず、合体の中で行う）
        /// </summary>
        public override CDtCreationDirector.DtHeaderFooterCreateTiming GetHeaderFooterCreateTiming()
        {
            // Header and footer numbering is done in one final pass over all pages rather than by
            // re-creating the document.
            return DtHeaderFooterCreateTiming.FinallyAllPages;
        }

        /// <summary>
        /// 流し込んだ結果の位置を戻してもらう。
        /// 中綴じのため、修正不要。
        /// </summary>
        /// <param name="i_prepressPosition"></param>
        public override void RewindCreatedPrepressPosition(CDtPrepressPosition i_prepressPosition)
        {
            //何もしない
        }

        /// <summary>
        /// ノンブにより再流し込みによるドキュメント作成が必要かを返す。
        /// 中綴では再流し込みをしない。
        /// </summary>
        /// <returns></returns>
        public override bool IsReCreateByHeaderFooterSetting()
        {
            // Returning false keeps header and footer settings from triggering a second creation
            // pass.
            return false;
        }

        /// <summary>
        /// 中績じでは再流し込みしないのでfalse。
        /// </summary>
        public override bool IsReCreateByBookletColorException()
        {
            // Color exceptions likewise never trigger a second creation pass.
            return false;
        }


        public override string ToString()
        {
            // Adds only the base representation; the completion flag is not included.
            return String.Format(CultureInfo.CurrentCulture
                                            , "Base: {0}"
                                            , base.ToString());
        }

        #endregion -- メソッド --
        #region -- OverrideMethod ---
        /// <summary>
        /// The base check runs first, so its failures take priority over the null checks here.
        /// </summary>
        protected override void CheckException()
        {
            base.CheckException();

            if (m_lastTreePosition == null || m_editDocument == null)
            {
                InvalidOperationException ex = new InvalidOperationException("CDtCreationDirectorForSynchronous.CheckException");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }
        }


        /// <summary>
        /// リソースの開放
        /// </summary>
        /// <param name="i_disposing"></param>
        protected override void Dispose(bool i_disposing)
        {
            // This class holds no managed resources of its own. The base Dispose sits in the
            // finally block, so it runs even if the check of the base's disposed flag throws.
            CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Dispose", "Argument1 = {0}", i_disposing);

            try
            {
                if (this.m_disposed == false)
                {
                    if (i_disposing)
                    {
                        // マネージ リソースの開放
                    }
                }
            }
            finally
            {
                // 基底クラスのリソース開放
                base.Dispose(i_disposing);
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }
        #endregion -- OverrideMethod ---


    }
}
