/*
 * Tracks which preview pages hold a cached image, and drops images when the process uses too much
 * memory. Add registers a page and moves an index it already tracks to the end, so
 * m_cacheImageIndexList runs from least to most recently touched. Memory pressure compares the
 * process's virtual memory size with the byte threshold from SetCacheThreshold plus the baseline
 * from SetUsedMemory, so both setters should run before eviction means anything. Eviction only
 * clears tracked pages that are outside the viewport and still hold an image. It clears them
 * either all at once or one per dispatcher idle pass. Remove and Reset take pages out of tracking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Threading;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// プレビューイメージのキャッシュ管理
    /// </summary>
    internal class CDtCacheManager
    {
        #region フィールド

        /// <summary>
        /// クラス名の出力用文字列。
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtCacheManager";

        /// <summary>
        /// キャッシュの使用キャッシュインデックス一覧
        /// </summary>
        private List<Int32> m_cacheImageIndexList;

        /// <summary>
        /// しきい値
        /// </summary>
        private Int64 m_cacheThreshold;

        /// <summary>
        /// アプリ全体でのメモリ使用量
        /// </summary>
        private Int64 m_usedProcessMemory;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        internal CDtCacheManager()
        {
            // Page indices in touch order, oldest first. clearCache walks the list from the front,
            // so the least recently added pages lose their images first. An index appears at most
            // once because Add moves a known index instead of appending it again.
            m_cacheImageIndexList = new List<Int32>();
        }

        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// オブジェクトの文字列表現を取得 。
        /// </summary>
        /// <returns>オブジェクトの文字列表現。</returns>
        public override String ToString()
        {
            // Returns only the full type name, so log lines that format this object show no cache
            // contents.
            return this.GetType().FullName;
        }
        #endregion

        #region パブリッククラスメソッド

        /// <summary>
        /// キャッシュのしきい値を設定
        /// </summary>
        /// <param name="i_cacheThreshold">キャッシュを上限サイズ（MB）</param>
        internal void SetCacheThreshold(Int32 i_cacheThreshold)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCacheManager.SetCacheThreshold",
                    "Argument1 = {0}", i_cacheThreshold);

                // Zero is accepted. With a zero threshold, any virtual memory above the
                // SetUsedMemory baseline counts as over.
                if (i_cacheThreshold < 0)
                {
                    var exception = new ArgumentOutOfRangeException("i_cacheThreshold");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
                // The cast to Int64 comes before the multiplications so the byte count cannot
                // overflow Int32. For example, 4096 MB gives 4096 * 1024 * 1024 = 4,294,967,296,
                // past Int32.MaxValue. 512 MB becomes 536,870,912 bytes.
                m_cacheThreshold = (Int64)i_cacheThreshold * 1024 * 1024;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // Bare throw rethrows after logging and keeps the original stack trace. The other
                // methods that catch here do the same.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCacheManager.SetCacheThreshold");
            }
        }

        /// <summary>
        /// アプリ全体でのメモリ使用量を設定
        /// </summary>
        /// <param name="i_usedMemory">アプリ全体でのメモリ使用量（Byte）</param>
        internal void SetUsedMemory(Int64 i_usedMemory)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCacheManager.SetUsedMemory",
                    "Argument1 = {0}", i_usedMemory);

                // A negative baseline is rejected. Zero makes the comparison in
                // isProccessMemoryLargerThan use the threshold alone.
                if (i_usedMemory < 0)
                {
                    throw new ArgumentOutOfRangeException("i_usedMemory");
                }
                // Added to m_cacheThreshold on every IsOverThreshold call, so it raises the limit.
                // With a 512 MB threshold and a baseline of 1,000,000,000 bytes, the cache counts
                // as over only once virtual memory passes 1,536,870,912 bytes.
                m_usedProcessMemory = i_usedMemory;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCacheManager.SetUsedMemory");
            }
        }

        /// <summary>
        /// キャッシュ上限
        /// </summary>
        /// <returns>true アプリ全体でのプレビューのメモリ使用量は、設定した上限を超えている
        ///          false アプリ全体でのプレビューのメモリ使用量は、設定した上限を超えていない</returns>
        internal Boolean IsOverThreshold()
        {
            Boolean isOverThreshold = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCacheManager.IsOverThreshold");

                // False selects the relative check, threshold plus baseline. Process memory is
                // read fresh on each call, so two calls can differ even if the cache did not
                // change.
                isOverThreshold = isProccessMemoryLargerThan(m_cacheThreshold, false);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCacheManager.IsOverThreshold",
                    "Return = {0}", isOverThreshold);
            }

            return isOverThreshold;
        }

        /// <summary>
        /// キャッシュする
        /// </summary>
        /// <param name="i_pageIndex">キャッシュするページインデックス。</param>
        /// <param name="i_printPages">プレビューページコレクション。</param>
        internal void Add(Int32 i_pageIndex, IList<CDtPrintPageViewModel> i_printPages)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCacheManager.Add",
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_printPages);

                if (i_printPages == null)
                {
                    throw new ArgumentNullException("i_printPages");
                }

                // ElementAtOrDefault returns null for an index below zero, an index past the end,
                // or a null entry. All three end in the ArgumentOutOfRangeException below.
                if (i_printPages.ElementAtOrDefault(i_pageIndex) != null)
                {
                    var index = m_cacheImageIndexList.IndexOf(i_pageIndex);
                    if (index < 0)
                    {
                        // Eviction runs before the new index is appended, so this pass cannot drop
                        // the page being added. It uses the minimal mode, which frees at most one
                        // page now and queues further passes on the dispatcher.
                        if (IsOverThreshold())
                        {
                            clearCache(true, i_printPages);
                        }
                        m_cacheImageIndexList.Add(i_pageIndex);
                    }
                    else
                    {
                        // An index that is already tracked moves to the end, marking it most
                        // recently touched so it is evicted last. No memory check is made in this
                        // branch.
                        m_cacheImageIndexList.RemoveAt(index);
                        m_cacheImageIndexList.Add(i_pageIndex);
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCacheManager.Add");
            }
        }

        /// <summary>
        /// キャッシュを削除する
        /// </summary>
        /// <param name="i_pageIndex">削除するキャッシュインデックス。</param>
        /// <param name="i_printPages">プレビューページコレクション。</param>
        internal void Remove(Int32 i_pageIndex, IList<CDtPrintPageViewModel> i_printPages)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCacheManager.Remove",
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_printPages);

                if (i_printPages == null)
                {
                    throw new ArgumentNullException("i_printPages");
                }

                // The page index is validated the same way as in Add, even when the index is not
                // tracked.
                var printPage = i_printPages.ElementAtOrDefault(i_pageIndex);
                if (printPage != null)
                {
                    var index = m_cacheImageIndexList.IndexOf(i_pageIndex);
                    // An untracked page is left as it is; its image is cleared only when its index
                    // was in the list.
                    if (0 <= index)
                    {
                        m_cacheImageIndexList.RemoveAt(index);
                        clearCacheImage(printPage);
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCacheManager.Remove");
            }
        }

        /// <summary>
        /// キャッシュを初期化する
        /// </summary>
        internal void Reset()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCacheManager.Reset");

                // Only the tracking list is emptied. Images already set on pages stay in place,
                // and they no longer take part in eviction, since clearCache only looks at tracked
                // indices.
                m_cacheImageIndexList.Clear();
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCacheManager.Reset");
            }
        }

        /// <summary>
        /// キャッシュを削除する
        /// </summary>
        /// <param name="i_isMinimalClear">true:有効でないキャッシュを最小範囲で削除する false:有効でないキャッシュを一気に削除する</param>
        /// <param name="i_printPages">プレビューページコレクション。</param>
        internal void ClearCache(Boolean i_isMinimalClear, IList<CDtPrintPageViewModel> i_printPages)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCacheManager.ClearCache",
                    "Argument1 = {0} : Argument2 = {1}", i_isMinimalClear, i_printPages);

                // With i_isMinimalClear false, every eligible tracked page is cleared in this one
                // pass. With true, one page is cleared and the rest follow in idle passes.
                clearCache(i_isMinimalClear, i_printPages);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCacheManager.ClearCache");
            }
        }

        #endregion

        #region プライベートクラスメソッド

        /// <summary>
        /// i_checkValueより実行プロセスのメモリが多いか
        /// </summary>
        /// <param name="i_checkValue">比較するメモリ量</param>
        /// <param name="i_isAbsoluteValue">true:実行プロセスのメモリ量とi_checkValueを比較 false:実行プロセスのメモリ量と、i_checkValueとアプリ全体でのメモリ使用量の合計値を比較</param>
        private Boolean isProccessMemoryLargerThan(Int64 i_checkValue, Boolean i_isAbsoluteValue)
        {
            var isOverThreshold = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCacheManager.isProccessMemoryLargerThan",
                    "Argument1 = {0} : Argument2 = {1}", i_checkValue, i_isAbsoluteValue);

                // VirtualMemorySize64 is the process's virtual memory in bytes, taken when
                // GetCurrentProcess builds the object. The comparison is strict, so a value
                // exactly equal to the limit is not over.
                var process = Process.GetCurrentProcess();
                if (process != null)
                {
                    if (i_isAbsoluteValue)
                    {
                        // The absolute form ignores m_usedProcessMemory. Within this class the
                        // method is only called with false, so this branch is not reached from
                        // here.
                        isOverThreshold = i_checkValue < process.VirtualMemorySize64;
                    }
                    else
                    {
                        isOverThreshold = i_checkValue + m_usedProcessMemory < process.VirtualMemorySize64;
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCacheManager.isProccessMemoryLargerThan",
                    "Return = {0}", isOverThreshold);
            }

            return isOverThreshold;
        }

        /// <summary>
        /// キャッシュ画像を削除
        /// </summary>
        /// <param name="i_printPage">削除するページ情報</param>
        private static void clearCacheImage(CDtPrintPageViewModel i_printPage)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCacheManager.clearCacheImage",
                    "Argument1 = {0}", i_printPage);

                if (i_printPage != null)
                {
                    // Clearing PreviewImage is what makes the page ineligible for another
                    // eviction, because clearCache skips pages whose PreviewImage is null. The
                    // other assignments reset the page's image state, update flag and retry count.
                    i_printPage.ImageState = DtImageCreateState.Creating;
                    i_printPage.PreviewImage = null;
                    i_printPage.IsUpdated = false;
                    i_printPage.ResetRetryCount();
                }
                else
                {
                    var exception = new ArgumentNullException("i_printPage");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCacheManager.clearCacheImage");
            }
        }

        /// <summary>
        /// キャッシュの一部を削除する
        /// </summary>
        /// <param name="i_isMinimalClear">true:有効でないキャッシュを最小範囲で削除する false:有効でないキャッシュを一気に削除する</param>
        /// <param name="i_printPages">プレビューページコレクション。</param>
        private void clearCache(Boolean i_isMinimalClear, IList<CDtPrintPageViewModel> i_printPages)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCacheManager.clearCache",
                    "Argument1 = {0}", i_isMinimalClear);

                // The threshold is checked again here, so a queued idle pass stops by itself once
                // memory has dropped. Passes also stop when a full walk finds no eligible page,
                // because nothing is queued then.
                if (IsOverThreshold())
                {
                    var clearIndexList = new List<Int32>();
                    // Cleared indices are collected and removed after the loop, not inside it, so
                    // the walk over m_cacheImageIndexList is not disturbed by shifting positions.
                    for (var i = 0; i < m_cacheImageIndexList.Count; i++)
                    {
                        var cacheIndex = m_cacheImageIndexList[i];

                        // インデックスから対象のページ情報を取得する
                        var printPage = i_printPages.ElementAtOrDefault(cacheIndex);

                        // 現在のViewportのアイテムではない かつ イメージが設定されているならば削除する
                        if (printPage != null && printPage.IsWithinViewport == false && printPage.PreviewImage != null)
                        {
                            // Pages inside the viewport or without an image are skipped and stay
                            // tracked. A visible page keeps its image even while memory stays over
                            // the limit.
                            clearCacheImage(printPage);
                            clearIndexList.Add(cacheIndex);
                            if (i_isMinimalClear)
                            {
                                // Minimal mode frees one page and then queues this same method
                                // with the same arguments at SystemIdle priority on the current
                                // thread's dispatcher. Pages are then freed one per idle pass, not
                                // all at once. The calling thread must own a Dispatcher for the
                                // follow-up pass to be queued.
                                Action<Boolean, IList<CDtPrintPageViewModel>> d = clearCache;
                                Dispatcher.FromThread(Thread.CurrentThread).BeginInvoke(
                                        d, DispatcherPriority.SystemIdle,
                                        i_isMinimalClear, i_printPages);
                                // Breaking right after the first eviction limits this pass to one
                                // page; the list removal below still runs for it.
                                break;
                            }
                        }
                    }
                    // Except builds a new list without the cleared indices and keeps the rest in
                    // their original order, so the oldest-first order survives.
                    m_cacheImageIndexList = m_cacheImageIndexList.Except(clearIndexList).ToList();
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCacheManager.clearCache");
            }
        }

        #endregion
    }
}
