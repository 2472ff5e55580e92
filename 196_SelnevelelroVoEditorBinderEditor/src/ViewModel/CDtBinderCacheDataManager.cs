/*
 * Keeps a local copy of a binder document's print state and a per-chapter cache of page count,
 * editability and contents flag, so that page and chapter position questions can be answered
 * without going back to the facade agent. The constructor fills everything from the agent. The
 * binder-change overload of UpdateCacheData re-reads only the print values the event marks as
 * changed, then rebuilds the chapter list from the event's chapter and page change settings. The
 * import overload patches a range of chapters from view-update information. Page editability comes
 * from a wrapped list of page view models. PrepareDocumentStructure sets an importing flag, and
 * while it is set both editability queries answer None.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// バインダ文書キャッシュデータマネージャクラス
    /// </summary>
    internal class CDtBinderCacheDataManager
    {
        #region テンポラリ
        /// <summary>
        /// One entry per chapter, and its position in m_chapterCacheList is the chapter index. When
        /// the list is rebuilt, entries are found by reference with IndexOf and Remove, so a moved
        /// chapter keeps the same object and only its position changes.
        /// </summary>
        private class CDtChapterCache
        {
            internal DtChapterPossibleEdit PossibleEdit { get; set; }
            internal int PageCount { get; set; }
            internal Boolean IsContents { get; set; }
            /// <summary>
            /// These defaults stay in place until updateChapterCache or
            /// updateChapterCacheDuringAsyncImport fills the entry. A chapter added during import
            /// keeps PossibleEdit None, because the import path never sets it.
            /// </summary>
            internal CDtChapterCache()
            {
                PossibleEdit = DtChapterPossibleEdit.None;
                PageCount = 0;
                IsContents = false;
            }
            public override string ToString()
            {
                return string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    "PossibleEdit : {0} PageCount : {1} IsContents : {2}", PossibleEdit, PageCount, IsContents);
            }
        }

        /// <summary>
        /// ログ出力クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBinderCacheDataManager";
        #endregion テンポラリ

        #region メンバ
        /// <summary>
        /// 印刷対象モード
        /// </summary>
        private DtPrintMode _printMode = DtPrintMode.None;
        /// <summary>
        /// 印刷設定
        /// </summary>
        private IDtPrintSettings _printSettings = null;
        /// <summary>
        /// カラーモード使用可能フラグ
        /// </summary>
        private Boolean _isAvailableColorMode = false;
        /// <summary>
        /// 印刷設定値のカラーモード変更によるDC再取得可能フラグ
        /// </summary>
        private Boolean _isAvailableColorModeChange = false;
        /// <summary>
        /// チャプタキャッシュリスト
        /// </summary>
        private List<CDtChapterCache> m_chapterCacheList = null;
        /// <summary>
        /// ページViewModel読み込みリスト
        /// </summary>
        private ReadOnlyCollection<CDtPageViewModel> m_readOnlyPages = null;
        /// <summary>
        /// 取込み中フラグ
        /// </summary>
        private Boolean m_isImporting = false;
        #endregion メンバ

        #region プロパティ
        /// <summary>
        /// 印刷対象モード取得プロパティ
        /// </summary>
        public DtPrintMode PrintMode
        {
            // Read from the agent in the constructor, and read again only when a binder change
            // event sets IsChangedPrintMode.
            get { return _printMode; }
        }
        /// <summary>
        /// 印刷設定取得プロパティ
        /// </summary>
        public IDtPrintSettings PrintSettings
        {
            // Read from the agent in the constructor, and read again only when the event's
            // ChangedSettingFlags include DocumentPrintSettings.
            get { return _printSettings; }
        }
        /// <summary>
        /// カラーモード使用可能フラグ取得プロパティ
        /// </summary>
        public Boolean IsAvailableColorMode
        {
            // Read from the agent in the constructor, and read again only when the printer or the
            // device settings change.
            get { return _isAvailableColorMode; }
        }
        /// <summary>
        /// 印刷設定値のカラーモード変更によるDC再取得可能フラグ取得プロパティ
        /// </summary>
        public Boolean IsAvailableColorModeChange
        {
            // Refreshed together with IsAvailableColorMode, under the same printer or
            // device-settings condition.
            get { return _isAvailableColorModeChange; }
        }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_facadeAccessAgent">情報アクセスエージェントの参照</param>
        /// <param name="i_pageViewModelList">ページViewModelのリスト</param>
        public CDtBinderCacheDataManager(CDtFacadeAccessAgent i_facadeAccessAgent, IList<CDtPageViewModel> i_pageViewModelList)
        {
            // The try/finally pairs each start log with an end log even when a call below throws.
            // Every method in this class follows the same pattern.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + LOG_CLASS_NAME,
                    "Argument1 = {0} : Argument2 = {1}", i_facadeAccessAgent, i_pageViewModelList);

                // These four print values are read once here, and after that only the changes
                // flagged in UpdateCacheData refresh them.
                this._printMode = i_facadeAccessAgent.GetPrintMode();
                this._printSettings = i_facadeAccessAgent.GetDocumentPrintSettings();
                this._isAvailableColorMode = i_facadeAccessAgent.IsAvailableColorMode();
                this._isAvailableColorModeChange = i_facadeAccessAgent.IsAvailableColorModeChangeResetDC();

                // The chapter list must exist before any query runs, because the chapter queries
                // read m_chapterCacheList without a null check.
                this.initializeChapterCacheList(i_facadeAccessAgent);

                // ReadOnlyCollection wraps the caller's list without copying it. Later changes the
                // caller makes to that list therefore show up in GetPagePossibleEdit.
                this.SetPageCache(i_pageViewModelList);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + LOG_CLASS_NAME);
            }
        }
        #endregion コンストラクタ

        #region 関数
        #region 公開関数
        /// <summary>
        /// キャッシュデータを更新する
        /// </summary>
        /// <param name="i_facadeAccessAgent">情報アクセスエージェントの参照</param>
        /// <param name="i_binderChangeEventArgs">バインダ更新通知イベント引数</param>
        public void UpdateCacheData(CDtFacadeAccessAgent i_facadeAccessAgent, CDtBinderChangeEventArgs i_binderChangeEventArgs)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "UpdateCacheData",
                    "Argument1 = {0} : Argument2 = {1}", i_facadeAccessAgent, i_binderChangeEventArgs);
                
                // Both arguments are checked before anything is read, so a null argument leaves
                // every cached value unchanged.
                if (i_facadeAccessAgent == null)
                {
                    throw new ArgumentNullException("i_facadeAccessAgent");
                }
                if (i_binderChangeEventArgs == null)
                {
                    throw new ArgumentNullException("i_binderChangeEventArgs");
                }

                // Each cached value is refreshed only when the event reports that it changed.
                // Anything not flagged keeps the value read earlier.
                if (i_binderChangeEventArgs.IsChangedPrintMode)
                {
                    this._printMode = i_facadeAccessAgent.GetPrintMode();
                }
                // ChangedSettingFlags is a flags enum, so HasFlag tests a single bit. Other
                // setting bits can be set at the same time.
                if (i_binderChangeEventArgs.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings))
                {
                    this._printSettings = i_facadeAccessAgent.GetDocumentPrintSettings();
                }
                // The two colour-mode flags depend on the printer and its device settings, so a
                // change to either one makes the agent answer again.
                if (i_binderChangeEventArgs == null || i_binderChangeEventArgs.IsChangedPrinter || i_binderChangeEventArgs.IsDeviceSettingsChange)
                {
                    this._isAvailableColorMode = i_facadeAccessAgent.IsAvailableColorMode();
                    this._isAvailableColorModeChange = i_facadeAccessAgent.IsAvailableColorModeChangeResetDC();
                }

                // Runs on every call, whatever the flags are. updateChapterCacheList itself
                // decides from the page and chapter composition flags whether anything in the list
                // changes.
                this.updateChapterCacheList(i_facadeAccessAgent, i_binderChangeEventArgs);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "UpdateCacheData");
            }
        }
        #endregion 公開関数

        #region 非公開関数

        /// <summary>
        /// キャッシュデータを更新する
        /// </summary>
        /// <param name="i_documentViewModel">文書ViewModel</param>
        /// <param name="i_args">取込み通知イベント引数</param>
        internal void UpdateCacheData(CDtDocumentViewModel i_documentViewModel, CDtImportUpdateViewEventArgs i_args)
        {
            // Handles progress notifications during an asynchronous import. Unlike the overload
            // above, it never touches the print or colour values.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "UpdateCacheData",
                    "Argument1 = {0} : Argument2 = {1}", "i_documentViewModel", i_args);
                // Logs the same arguments again at information level. The start log above records
                // only the literal text for the first argument.
                CDtDefines.Logger.LogInformation(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "UpdateCacheData : " + "Argument1 = {0} : Argument2 = {1}",
                    i_documentViewModel, i_args);

                if (i_documentViewModel == null)
                {
                    throw new ArgumentNullException("i_documentViewModel");
                }
                if (i_args == null)
                {
                    throw new ArgumentNullException("i_args");
                }

                // Only a CDtViewUpdateInformation whose image effect is FadeIn reaches the chapter
                // cache. Any other effect returns early, and the finally block still writes the
                // end log.
                if (i_args.UpdateViewInformation != null)
                {
                    CDtViewUpdateInformation viewInfo = i_args.UpdateViewInformation.Information as CDtViewUpdateInformation;
                    if (viewInfo != null)
                    {
                        if (!viewInfo.ImageUpdateInformation.Effect.Equals(DtImageUpdateEffect.FadeIn)) { return; }
                    }
                }

                // Reached when the effect is FadeIn, or when the information is not a
                // CDtViewUpdateInformation. In the second case updateChapterCacheList does
                // nothing, because its own cast fails.
                this.updateChapterCacheList(i_args);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "UpdateCacheData");
            }
        }

        /// <summary>
        /// ページキャッシュセット
        /// </summary>
        /// <param name="i_pageViewModelList">ページViewModelのリスト</param>
        internal void SetPageCache(IList<CDtPageViewModel> i_pageViewModelList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "SetPageCache",
                    "Argument1 = {0}", i_pageViewModelList);

                // Passing null clears the page cache. GetPagePossibleEdit then answers None for
                // every page.
                if (i_pageViewModelList == null)
                {
                    this.m_readOnlyPages = null;
                }
                else
                {
                    // The new collection replaces the old wrapper outright. Nothing from the
                    // previous page list is kept.
                    this.m_readOnlyPages = new ReadOnlyCollection<CDtPageViewModel>(i_pageViewModelList);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "SetPageCache");
            }
        }

        /// <summary>
        /// 文書構造の準備
        /// </summary>
        /// <param name="i_isImporting">取込み中フラグ</param>
        internal void PrepareDocumentStructure(Boolean i_isImporting)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "PrepareDocumentStructure",
                    "Argument1 = {0}", i_isImporting);

                // While this flag is true, GetPagePossibleEdit and GetChapterPossibleEdit return
                // None. Page counts, positions and the contents flag are still answered from the
                // cache.
                this.m_isImporting = i_isImporting;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "PrepareDocumentStructure");
            }
        }

        /// <summary>
        /// 総ページ数の取得
        /// </summary>
        /// <returns>
        /// 総ページ数を返す
        /// </returns>
        internal int GetPageCount()
        {
            // Adds up the cached per-chapter counts. For example, chapters with 3, 0 and 5 pages
            // give 8.
            int returnPageCount = 0;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetPageCount");

                // No call to the agent is made, so the total reflects the cache as of the last
                // update.
                foreach (var chapterCache in this.m_chapterCacheList)
                {
                    returnPageCount += chapterCache.PageCount;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetPageCount",
                    CDtDefines.LOG_RETURN_FORMAT, returnPageCount);
            }

            return returnPageCount;
        }

        /// <summary>
        /// 総チャプタページ数の取得
        /// </summary>
        /// <param name="i_chapterIndex">チャプタインデックス</param>
        /// <returns>
        /// 総チャプタページ数を返す
        /// </returns>
        internal int GetChapterPageCount(int i_chapterIndex)
        {
            int returnPageCount = 0;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetChapterPageCount",
                    "Argument1 = {0}", i_chapterIndex);

                // ElementAtOrDefault returns null for an index outside the list, negative ones
                // included. Such an index gives a page count of 0 instead of an exception.
                CDtChapterCache cache = this.m_chapterCacheList.ElementAtOrDefault(i_chapterIndex);

                if (cache != null)
                {
                    returnPageCount = cache.PageCount;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                        LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetChapterPageCount",
                        CDtDefines.LOG_RETURN_FORMAT, returnPageCount);
            }

            return returnPageCount;
        }

        /// <summary>
        /// 総チャプタページ数の取得
        /// </summary>
        /// <returns>
        /// チャプタページ数リストを返す
        /// </returns>
        internal IList<int> GetChapterPageCountList()
        {
            List<int> returnPageCountList = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetChapterPageCountList");

                returnPageCountList = new List<int>();
                // Entry i of the result is the page count of chapter i, and any index inside the
                // loop is in range. For chapters with 3, 0 and 5 pages the result is [3, 0, 5].
                int count = this.GetChapterCount();
                for (int i = 0; i < count; i++)
                {
                    returnPageCountList.Add(this.GetChapterPageCount(i));
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                        LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetChapterPageCountList",
                        CDtDefines.LOG_RETURN_FORMAT, returnPageCountList);
            }

            return returnPageCountList;
        }

        /// <summary>
        /// チャプタ内最初ページインデックスを取得する
        /// </summary>
        /// <param name="i_chapterIndex">チャプタインデックス</param>
        /// <returns>チャプタ内最初ページインデックスを返す</returns>
        internal int GetFirstPageIndexInChapter(int i_chapterIndex)
        {
            // Stays -1 for an index past the end and for a chapter with no pages. Callers such as
            // GetPageIndexListInChapter and GetPositionFromPageIndex test for this.
            int returnPageIndex = -1;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetFirstPageIndexInChapter",
                    "Argument1 = {0}", i_chapterIndex);

                // The Count check comes before indexing. A chapter with zero pages has no first
                // page, so it also keeps -1.
                if (i_chapterIndex < this.m_chapterCacheList.Count && 0 < this.m_chapterCacheList[i_chapterIndex].PageCount)
                {
                    int firstPageIndex = 0;

                    // The result is the sum of the page counts of every earlier chapter. With
                    // counts 3, 0 and 5, chapter 2 starts at 3 and chapter 0 starts at 0.
                    for (int iChapterIndex = 0; iChapterIndex < i_chapterIndex; ++iChapterIndex)
                    {
                        firstPageIndex += this.m_chapterCacheList[iChapterIndex].PageCount;
                    }

                    returnPageIndex = firstPageIndex;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetFirstPageIndexInChapter",
                    CDtDefines.LOG_RETURN_FORMAT, returnPageIndex);
            }

            return returnPageIndex;
        }

        /// <summary>
        /// チャプタ内ページインデックスリストを取得する
        /// </summary>
        /// <param name="i_chapterIndex">チャプタインデックス</param>
        /// <returns>ページインデックスリストを返す</returns>
        internal IList<int> GetPageIndexListInChapter(int i_chapterIndex)
        {
            List<int> returnPageIndexList = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetPageIndexListInChapter",
                    "Argument1 = {0}", i_chapterIndex);

                returnPageIndexList = new List<int>();

                // A -1 from GetFirstPageIndexInChapter, whether for an empty or an unknown
                // chapter, leaves the list empty.
                int firstPageIndex = GetFirstPageIndexInChapter(i_chapterIndex);
                if (0 <= firstPageIndex)
                {
                    var chapterCache = this.m_chapterCacheList[i_chapterIndex];

                    // Lists consecutive document-wide indexes. With counts 3, 0 and 5, chapter 2
                    // gives [3, 4, 5, 6, 7].
                    for (int iCount = 0; iCount < chapterCache.PageCount; ++iCount)
                    {
                        returnPageIndexList.Add(firstPageIndex + iCount);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetPageIndexListInChapter",
                    CDtDefines.LOG_RETURN_FORMAT, returnPageIndexList);
            }

            return returnPageIndexList;
        }

        /// <summary>
        /// ページインデックスからページ位置を考慮した位置情報を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>
        /// ページ位置を考慮した位置情報を返す
        /// </returns>
        internal CDtCompositionPlace GetPositionFromPageIndex(int i_pageIndex)
        {
            CDtCompositionPlace returnCompositionPlace = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetPositionFromPageIndex",
                    "Argument1 = {0}", i_pageIndex);

                // If no chapter contains the page, this fresh object is returned with the values
                // it had when created.
                returnCompositionPlace = new CDtCompositionPlace();

                for (int compositionPlaceChapterIndex = 0; compositionPlaceChapterIndex < this.m_chapterCacheList.Count; compositionPlaceChapterIndex++)
                {
                    // Each pass sums the earlier chapters again through
                    // GetFirstPageIndexInChapter. Chapters with no pages give -1 and are skipped.
                    int chapterFirstPageIndex = GetFirstPageIndexInChapter(compositionPlaceChapterIndex);
                    
                    if (0 <= chapterFirstPageIndex)
                    {
                        int chapterPageCount = this.m_chapterCacheList[compositionPlaceChapterIndex].PageCount;

                        // Finds the chapter whose half-open range holds the page, then converts
                        // the page to an index inside that chapter. With counts 3, 0 and 5, page 4
                        // falls in chapter 2's range [3, 8), so the result is chapter 2, page 1.
                        if (chapterFirstPageIndex <= i_pageIndex && i_pageIndex < chapterFirstPageIndex + chapterPageCount)
                        {
                            returnCompositionPlace.ChapterIndex = compositionPlaceChapterIndex;
                            returnCompositionPlace.PageIndex = i_pageIndex - chapterFirstPageIndex;
                            
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetPositionFromPageIndex",
                    CDtDefines.LOG_RETURN_FORMAT, returnCompositionPlace);
            }

            return returnCompositionPlace;
        }

        /// <summary>
        /// チャプタ数の取得
        /// </summary>
        /// <returns>
        /// チャプタ数を返す
        /// </returns>
        internal int GetChapterCount()
        {
            int returnChapterCount = 0;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetChapterCount");

                // This is the number of cache entries. During an import it can grow, because
                // updateChapterCacheList(i_args) appends entries.
                returnChapterCount = this.m_chapterCacheList.Count;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetChapterCount",
                    CDtDefines.LOG_RETURN_FORMAT, returnChapterCount);
            }

            return returnChapterCount;
        }

        /// <summary>
        /// ページの編集可能状態を取得する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>
        /// ページの編集可能状態を返す
        /// </returns>
        internal DtPagePossibleEdit GetPagePossibleEdit(int i_pageIndex)
        {
            DtPagePossibleEdit returnPossibleEdit = DtPagePossibleEdit.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetPagePossibleEdit",
                    "Argument1 = {0}", i_pageIndex);

                // Page editability is read from the page view models, not from the chapter cache.
                // While importing, or when no page list is set, every page answers None.
                if (!this.m_isImporting && this.m_readOnlyPages != null)
                {
                    // An index outside the page list also gives None rather than an exception.
                    CDtPageViewModel viewModel = this.m_readOnlyPages.ElementAtOrDefault(i_pageIndex);

                    if (viewModel != null)
                    {
                        returnPossibleEdit = viewModel.PossibleEdit;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetPagePossibleEdit",
                    CDtDefines.LOG_RETURN_FORMAT, returnPossibleEdit);
            }

            return returnPossibleEdit;
        }

        /// <summary>
        /// チャプタの編集可能状態を取得する
        /// </summary>
        /// <param name="i_chapterIndex">チャプタインデックス</param>
        /// <returns>
        /// チャプタの編集可能状態を返す
        /// </returns>
        internal DtChapterPossibleEdit GetChapterPossibleEdit(int i_chapterIndex)
        {
            DtChapterPossibleEdit returnPossibleEdit = DtChapterPossibleEdit.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetChapterPossibleEdit",
                    "Argument1 = {0}", i_chapterIndex);

                // The importing flag is checked first, so during an import even a valid chapter
                // index answers None.
                if (!this.m_isImporting)
                {
                    // An out-of-range chapter index gives None through the null check below.
                    var chapterCache = this.m_chapterCacheList.ElementAtOrDefault(i_chapterIndex);

                    if (chapterCache != null)
                    {
                        returnPossibleEdit = chapterCache.PossibleEdit;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "GetChapterPossibleEdit",
                    CDtDefines.LOG_RETURN_FORMAT, returnPossibleEdit);
            }

            return returnPossibleEdit;
        }

        /// <summary>
        /// チャプタが目次チャプタか確認する
        /// </summary>
        /// <param name="i_chapterIndex">チャプタインデックス</param>
        /// <returns>
        /// チャプタが目次チャプタならTrueを返す
        /// </returns>
        internal Boolean IsContentsChapter(int i_chapterIndex)
        {
            Boolean returnIsContentsChapter = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "IsContentsChapter",
                    "Argument1 = {0}", i_chapterIndex);

                // Unlike the editability queries, this lookup ignores the importing flag, so the
                // contents flag is answered during an import too.
                var chapterCache = this.m_chapterCacheList.ElementAtOrDefault(i_chapterIndex);

                if (chapterCache != null)
                {
                    returnIsContentsChapter = chapterCache.IsContents;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "IsContentsChapter",
                    CDtDefines.LOG_RETURN_FORMAT, returnIsContentsChapter);
            }

            return returnIsContentsChapter;
        }

        /// <summary>
        /// ページがそれぞれ目次チャプタに所属しているか確認する
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>
        /// ページがそれぞれ目次チャプタに所属しているならTrueを返す
        /// </returns>
        internal Boolean IsPageBelongsToContentsChapter(int i_pageIndex)
        {
            Boolean returnIsContents = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "IsPageBelongsToContentsChapter",
                    "Argument1 = {0}", i_pageIndex);

                // The page is located through the cached layout, not through the agent.
                CDtCompositionPlace compositonPlace = this.GetPositionFromPageIndex(i_pageIndex);
                // If no chapter contained the page, ChapterIndex holds what a new
                // CDtCompositionPlace holds. IsContentsChapter returns false for any index outside
                // the list.
                returnIsContents = this.IsContentsChapter(compositonPlace.ChapterIndex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "IsPageBelongsToContentsChapter",
                    CDtDefines.LOG_RETURN_FORMAT, returnIsContents);
            }

            return returnIsContents;
        }
        #endregion 非公開関数

        #region キャッシュデータ管理
        /// <summary>
        /// チャプタキャッシュリストをインデックスリストから更新する
        /// </summary>
        /// <param name="i_facadeAccessAgent">情報アクセスエージェントの参照</param>
        /// <param name="i_updateOldChapterIndexList">更新すべき変更前のチャプタインデックスリスト</param>
        /// <param name="i_updateNewChapterIndexList">更新すべき変更後のチャプタインデックスリスト</param>
        /// <param name="i_oldChapterCacheList">変更前のチャプタキャッシュリスト</param>
        /// <param name="io_newChapterCacheList">変更後のチャプタキャッシュリスト</param>
        private static void updateChapterCacheListFromIndexList(CDtFacadeAccessAgent i_facadeAccessAgent,
                                                                IList<int> i_updateOldChapterIndexList, IList<int> i_updateNewChapterIndexList,
                                                                List<CDtChapterCache> i_oldChapterCacheList, List<CDtChapterCache> io_newChapterCacheList)
        {
            // Old indexes point into i_oldChapterCacheList and new indexes point into
            // io_newChapterCacheList. Both can be the same list, as when only pages changed. Each
            // cache object that needs it is refreshed from the agent at its position in the new
            // list.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheListFromIndexList",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_facadeAccessAgent, i_updateOldChapterIndexList, i_updateNewChapterIndexList, i_oldChapterCacheList, io_newChapterCacheList);

                // Works on a copy so that removing indexes below never changes the caller's list.
                var tmpNewUpdateIndexList = new List<int>(i_updateNewChapterIndexList);

                foreach (var oldIndex in i_updateOldChapterIndexList)
                {
                    // Follows the old chapter's cache object to wherever it now sits in the new
                    // list. The refresh therefore asks the agent about the chapter's current
                    // index, not its previous one.
                    CDtChapterCache oldChapterCache = i_oldChapterCacheList.ElementAtOrDefault(oldIndex);
                    if (oldChapterCache != null)
                    {
                        var newIndex = io_newChapterCacheList.IndexOf(oldChapterCache);
                        if (0 <= newIndex)
                        {
                            updateChapterCache(i_facadeAccessAgent, newIndex, oldChapterCache);
                        }

                        // Removes the new position just handled, so the second loop does not
                        // refresh the same chapter again.
                        tmpNewUpdateIndexList.Remove(newIndex);
                    }
                }

                // Whatever is left are new positions not reached through an old chapter, for
                // example a chapter that only received pages.
                foreach (var newUpdateIndex in tmpNewUpdateIndexList)
                {
                    CDtChapterCache newChapterCache = io_newChapterCacheList.ElementAtOrDefault(newUpdateIndex);
                    if (newChapterCache != null)
                    {
                        updateChapterCache(i_facadeAccessAgent, newUpdateIndex, newChapterCache);
                    }
                    else
                    {
                        // A missing entry is appended at the end of the list. It lands at
                        // newUpdateIndex only when that index equals the list's current count.
                        newChapterCache = new CDtChapterCache();
                        io_newChapterCacheList.Add(newChapterCache);
                        updateChapterCache(i_facadeAccessAgent, newUpdateIndex, newChapterCache);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheListFromIndexList",
                    "Result1 = {0}", io_newChapterCacheList);
            }
        }

        /// <summary>
        /// チャプタキャッシュをチャプタインデックスから更新する
        /// </summary>
        /// <param name="i_facadeAccessAgent">情報アクセスエージェントの参照</param>
        /// <param name="i_chapterIndex">チャプタインデックス</param>
        /// <param name="io_chapterCache">チャプタキャッシュ</param>
        private static void updateChapterCache(CDtFacadeAccessAgent i_facadeAccessAgent, int i_chapterIndex, CDtChapterCache io_chapterCache)
        {
            // Overwrites all three cached values with the agent's answers for the given index. The
            // index must be the chapter's position in the agent's current document, not its
            // position before a change.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCache",
                    "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, io_chapterCache);

                io_chapterCache.PageCount = i_facadeAccessAgent.GetChapterPageCount(i_chapterIndex);
                io_chapterCache.PossibleEdit = i_facadeAccessAgent.GetChapterPossibleEdit(i_chapterIndex);
                io_chapterCache.IsContents = i_facadeAccessAgent.IsContentsChapter(i_chapterIndex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCache",
                    "Result1 = {0}", io_chapterCache);
            }
        }

        /// <summary>
        /// 非同期取込み中にチャプタキャッシュをチャプタインデックスから更新する
        /// </summary>
        /// <param name="i_updateInformation">取込み情報</param>
        /// <param name="i_chapterIndex">チャプタインデックス</param>
        /// <param name="io_chapterCache">チャプタキャッシュ</param>
        private static void updateChapterCacheDuringAsyncImport(CDtViewUpdateInformation i_updateInformation, int i_chapterIndex, CDtChapterCache io_chapterCache)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheDuringAsyncImport",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_updateInformation, i_chapterIndex, io_chapterCache);

                // Only the page count and the contents flag come from the import information, and
                // PossibleEdit keeps its earlier value. The caller may still overwrite PageCount
                // for the last chapter in the range.
                io_chapterCache.PageCount = i_updateInformation.GetChapterPageCount(i_chapterIndex);
                io_chapterCache.IsContents = i_updateInformation.IsContentsChapter(i_chapterIndex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheDuringAsyncImport",
                    "Result1 = {0}", io_chapterCache);
            }
        }

        /// <summary>
        /// チャプタキャッシュリストを初期化する
        /// </summary>
        /// <param name="i_facadeAccessAgent">情報アクセスエージェントの参照</param>
        private void initializeChapterCacheList(CDtFacadeAccessAgent i_facadeAccessAgent)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "initializeChapterCacheList",
                    "Argument1 = {0}", i_facadeAccessAgent);

                // Replaces any previous list, so calling this again discards every earlier entry.
                this.m_chapterCacheList = new List<CDtChapterCache>();

                int chpCount = i_facadeAccessAgent.GetChapterCount();
                
                // Entries are added in agent order, which makes each entry's position equal to its
                // chapter index.
                for (int iChpIdx = 0; iChpIdx < chpCount; ++iChpIdx)
                {
                    CDtChapterCache chapterCache = new CDtChapterCache();

                    updateChapterCache(i_facadeAccessAgent, iChpIdx, chapterCache);

                    this.m_chapterCacheList.Add(chapterCache);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "initializeChapterCacheList");
            }
        }

        /// <summary>
        /// チャプタキャッシュリストを更新する
        /// </summary>
        /// <param name="i_facadeAccessAgent">情報アクセスエージェントの参照</param>
        /// <param name="i_binderChangeEventArgs">バインダ更新通知イベント引数</param>
        private void updateChapterCacheList(CDtFacadeAccessAgent i_facadeAccessAgent, CDtBinderChangeEventArgs i_binderChangeEventArgs)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheList",
                    "Argument1 = {0} : Argument2 = {1}", i_facadeAccessAgent, i_binderChangeEventArgs);

                // Stays null when the event carries no page composition change. The branches below
                // use that to choose an update path.
                Tuple<IList<int>, IList<int>> updateIndexList = null;
                var changedSettingFlags = i_binderChangeEventArgs.ChangedSettingFlags;
                // Copying the settings list lets the import branch add entries without changing
                // the event's own list. A null list becomes an empty one.
                var chapterSettingsList = i_binderChangeEventArgs.ChapterSettingsList == null
                                            ? new List<CDtChapterChangeSettings>() : new List<CDtChapterChangeSettings>(i_binderChangeEventArgs.ChapterSettingsList);

                if (changedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.PageCompositon))
                {
                    // Item1 holds the chapters that lost pages, as positions before the change.
                    // Item2 holds the chapters that gained pages, as positions after it.
                    updateIndexList = getUpdateChapterIndexListFromPageChangeSettings(i_facadeAccessAgent, i_binderChangeEventArgs.PageSettingsList);

                    // While an import is executing, each chapter that received pages is treated as
                    // a newly added chapter. It gets an Add setting with OldChapterIndex -1, which
                    // sends it through the chapter composition path.
                    if (i_binderChangeEventArgs.ImportMode.Equals(DtImportMode.Execute))
                    {
                        foreach (var newIndex in updateIndexList.Item2)
                        {
                            var chapterSettings = new CDtChapterChangeSettings();
                            chapterSettings.Kind = CDtChapterChangeSettings.DtKind.Add;
                            chapterSettings.NewChapterIndex = newIndex;
                            chapterSettings.OldChapterIndex = -1;
                            chapterSettingsList.Add(chapterSettings);

                            // Only the local copy of the flags changes. The event's
                            // ChangedSettingFlags are left as they were.
                            changedSettingFlags |= CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterCompositon;
                        }
                    }
                }

                // When chapters were added, deleted, moved or updated, the list is rebuilt. The
                // page-derived indexes go along so their chapters are refreshed as well.
                if (changedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterCompositon))
                {
                    if (updateIndexList != null)
                    {
                        updateChapterCacheListFromChapterChangeSettings(i_facadeAccessAgent, chapterSettingsList, updateIndexList.Item1, updateIndexList.Item2);
                    }
                    else
                    {
                        // With no page changes, empty index lists mean only the chapter settings
                        // drive the rebuild.
                        updateChapterCacheListFromChapterChangeSettings(i_facadeAccessAgent, chapterSettingsList,
                                                                        new List<int>(), new List<int>());
                    }
                }
                else
                {
                    // With only page changes, the list keeps its structure, so the same list is
                    // passed as both old and new. This refreshes the affected entries in place. If
                    // neither kind of change is present, nothing here touches the list.
                    if (updateIndexList != null)
                    {
                        updateChapterCacheListFromIndexList(i_facadeAccessAgent, updateIndexList.Item1, updateIndexList.Item2,
                                                            this.m_chapterCacheList, this.m_chapterCacheList);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheList");
            }
        }

        /// <summary>
        /// チャプタキャッシュリストを更新する
        /// </summary>
        /// <param name="i_args">取込み通知イベント引数</param>
        private void updateChapterCacheList(CDtImportUpdateViewEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheList",
                    "Argument1 = {0}", i_args);

                // The cast repeats the check made in UpdateCacheData. If it fails, nothing is
                // updated.
                CDtViewUpdateInformation viewInfo = i_args.UpdateViewInformation.Information as CDtViewUpdateInformation;
                if (viewInfo != null)
                {
                    // A missing FirstPlace or LastPlace leaves -1, and the range check below then
                    // skips the whole update.
                    Int32 effectFir = -1;
                    if (viewInfo.ImageUpdateInformation.FirstPlace != null)
                    {
                        effectFir = viewInfo.ImageUpdateInformation.FirstPlace.ChapterIndex;
                    }
                    Int32 effectLas = -1;
                    if (viewInfo.ImageUpdateInformation.LastPlace != null)
                    {
                        effectLas = viewInfo.ImageUpdateInformation.LastPlace.ChapterIndex;
                    }
                    if (0 <= effectFir && 0 <= effectLas)
                    {
                        // The range is inclusive at both ends. A FirstPlace in chapter 1 and a
                        // LastPlace in chapter 3 refresh chapters 1, 2 and 3.
                        for (int effectIndex = effectFir; effectIndex <= effectLas; effectIndex++)
                        {
                            var chapterCache = this.m_chapterCacheList.ElementAtOrDefault(effectIndex);
                            // Chapters past the current end are appended at the end as empty
                            // caches. Import notifications are expected to extend the list in
                            // order.
                            if (chapterCache == null)
                            {
                                chapterCache = new CDtChapterCache();
                                this.m_chapterCacheList.Add(chapterCache);
                            }
                            updateChapterCacheDuringAsyncImport(viewInfo, effectIndex, chapterCache);

                            // For the last chapter in the range, the page count becomes the
                            // position reached so far. A LastPlace.PageIndex of 4 gives 5 pages,
                            // and a negative PageIndex keeps the count read above.
                            if (effectIndex == effectLas && 0 <= viewInfo.ImageUpdateInformation.LastPlace.PageIndex)
                            {
                                chapterCache.PageCount = Math.Max(0, viewInfo.ImageUpdateInformation.LastPlace.PageIndex + 1);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheList");
            }
        }

        /// <summary>
        /// ページ変更設定の配列から更新を行う必要のあるチャプタインデックスリストを取得する
        /// </summary>
        /// <param name="i_facadeAccessAgent">情報アクセスエージェントの参照</param>
        /// <param name="i_pageChangeSettings">ページ変更設定の配列</param>
        /// <returns>更新を行う必要のあるチャプタインデックスリストを返す</returns>
        private Tuple<IList<int>, IList<int>> getUpdateChapterIndexListFromPageChangeSettings(CDtFacadeAccessAgent i_facadeAccessAgent,
                                                                                        IList<CDtPageChangeSettings> i_pageChangeSettings)
        {
            Tuple<IList<int>, IList<int>> returnUpdateChapterIndexList = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "getUpdateChapterIndexListFromPageChangeSettings",
                    "Argument1 = {0} : Argument2 = {1}", i_facadeAccessAgent, i_pageChangeSettings);

                // The tuple holds old-side and new-side chapter indexes. Each list holds a chapter
                // at most once, and INVALID_INDEX is never added.
                var oldList = new List<int>();
                var newList = new List<int>();
                returnUpdateChapterIndexList = Tuple.Create<IList<int>, IList<int>>(oldList, newList);

                foreach (var pageSetting in i_pageChangeSettings)
                {
                    if (pageSetting.Kind.Equals(CDtPageChangeSettings.DtKind.Delete)
                        || pageSetting.Kind.Equals(CDtPageChangeSettings.DtKind.Move))
                    {
                        // The old position comes from this cache, which still holds the layout
                        // before the change. This must run before the cache is updated, or it
                        // would answer with the new layout.
                        var oldPlace = this.GetPositionFromPageIndex(pageSetting.OldPageIndex);

                        if (!oldPlace.ChapterIndex.Equals(CDtCompositionPlace.INVALID_INDEX)
                            && !oldList.Contains(oldPlace.ChapterIndex))
                        {
                            oldList.Add(oldPlace.ChapterIndex);
                        }
                    }

                    if (pageSetting.Kind.Equals(CDtPageChangeSettings.DtKind.Add)
                        || pageSetting.Kind.Equals(CDtPageChangeSettings.DtKind.Move))
                    {
                        // The new position is asked of the agent, which already reflects the
                        // change. A Move therefore adds its source chapter to the old list and its
                        // target chapter to the new list.
                        var newPlace = i_facadeAccessAgent.GetPositionFromPageIndex(pageSetting.NewPageIndex);

                        if (!newPlace.ChapterIndex.Equals(CDtCompositionPlace.INVALID_INDEX)
                            && !newList.Contains(newPlace.ChapterIndex))
                        {
                            newList.Add(newPlace.ChapterIndex);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "getUpdateChapterIndexListFromPageChangeSettings",
                    CDtDefines.LOG_RETURN_FORMAT, returnUpdateChapterIndexList);
            }

            return returnUpdateChapterIndexList;
        }

        /// <summary>
        /// チャプタキャッシュリストをチャプタ変更配列から更新する
        /// </summary>
        /// <param name="i_facadeAccessAgent">情報アクセスエージェントの参照</param>
        /// <param name="i_chapterChangeSettings">チャプタ変更設定の配列</param>
        /// <param name="i_updateOldChapterIndexList">更新すべき変更前のチャプタインデックスリスト</param>
        /// <param name="i_updateNewChapterIndexList">更新すべき変更後のチャプタインデックスリスト</param>
        private void updateChapterCacheListFromChapterChangeSettings(CDtFacadeAccessAgent i_facadeAccessAgent,
                                                                    IList<CDtChapterChangeSettings> i_chapterChangeSettings,
                                                                    IList<int> i_updateOldChapterIndexList, IList<int> i_updateNewChapterIndexList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheListFromChapterChangeSettings",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_facadeAccessAgent, i_chapterChangeSettings, i_updateOldChapterIndexList, i_updateNewChapterIndexList);

                // Copies of the index lists let entries be removed once they are handled, without
                // changing the caller's lists.
                var updateOldIndexList = new List<int>(i_updateOldChapterIndexList);
                var updateNewIndexList = new List<int>(i_updateNewChapterIndexList);
                // OrderBy is a stable sort, so settings run in ascending NewChapterIndex order and
                // ties keep their input order. Starting from [A, B, C], an Add at 1 gives [A, N,
                // B, C], and then moving A from 0 to 2 gives [N, B, A, C].
                var updateChapterSettingsList = i_chapterChangeSettings.OrderBy(chapterSettings => chapterSettings.NewChapterIndex);
                // This is a shallow copy, so both lists share the same cache objects.
                // m_chapterCacheList stays unchanged until the end, which keeps every
                // OldChapterIndex lookup on positions before the change.
                var newChapterCacheList = new List<CDtChapterCache>(this.m_chapterCacheList);

                foreach (var chapterSettings in updateChapterSettingsList)
                {
                    var updateChapter = false;
                    CDtChapterCache oldUpdateChapterCache = null;
                    switch (chapterSettings.Kind)
                    {
                        case CDtChapterChangeSettings.DtKind.Add:
                            // Starts as an empty cache. It is inserted at the new index, or
                            // appended when that index is at or past the end, and then filled from
                            // the agent below.
                            oldUpdateChapterCache = new CDtChapterCache();

                            if (chapterSettings.NewChapterIndex < newChapterCacheList.Count)
                            {
                                newChapterCacheList.Insert(chapterSettings.NewChapterIndex, oldUpdateChapterCache);
                            }
                            else
                            {
                                newChapterCacheList.Add(oldUpdateChapterCache);
                            }
                            updateChapter = true;
                            break;

                        case CDtChapterChangeSettings.DtKind.Delete:
                            // The deleted chapter's cache is removed by reference. updateChapter
                            // stays false, so it is not refreshed.
                            oldUpdateChapterCache = this.m_chapterCacheList[chapterSettings.OldChapterIndex];
                            newChapterCacheList.Remove(oldUpdateChapterCache);
                            break;

                        case CDtChapterChangeSettings.DtKind.Move:
                            // Removing the entry before inserting it means the insert position
                            // counts the list without the moved chapter.
                            oldUpdateChapterCache = this.m_chapterCacheList[chapterSettings.OldChapterIndex];
                            newChapterCacheList.Remove(oldUpdateChapterCache);

                            if (chapterSettings.NewChapterIndex < newChapterCacheList.Count)
                            {
                                newChapterCacheList.Insert(chapterSettings.NewChapterIndex, oldUpdateChapterCache);
                            }
                            else
                            {
                                newChapterCacheList.Add(oldUpdateChapterCache);
                            }
                            updateChapter = true;
                            break;

                        case CDtChapterChangeSettings.DtKind.Update:
                            // The chapter keeps its place in the list, but its values are read
                            // again from the agent.
                            oldUpdateChapterCache = this.m_chapterCacheList[chapterSettings.OldChapterIndex];
                            updateChapter = true;
                            break;
                    }

                    if (updateChapter && oldUpdateChapterCache != null)
                    {
                        // The agent is asked about NewChapterIndex, the chapter's position after
                        // the change.
                        updateChapterCache(i_facadeAccessAgent, chapterSettings.NewChapterIndex, oldUpdateChapterCache);

                        // The handled chapter is removed from both pending lists, at its old
                        // position and its new one. updateChapterCacheListFromIndexList then does
                        // not refresh it a second time.
                        var index = this.m_chapterCacheList.IndexOf(oldUpdateChapterCache);
                        updateOldIndexList.Remove(index);
                        var cacheIndex = newChapterCacheList.IndexOf(oldUpdateChapterCache);
                        updateNewIndexList.Remove(cacheIndex);
                    }
                }

                // Refreshes the chapters that only gained or lost pages, matching old entries to
                // their new positions through the shared cache objects.
                updateChapterCacheListFromIndexList(i_facadeAccessAgent, updateOldIndexList, updateNewIndexList, this.m_chapterCacheList, newChapterCacheList);
                // The rebuilt list becomes the live one only at the end, so every step above could
                // still read the list as it was before the change.
                this.m_chapterCacheList = newChapterCacheList;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + CDtDefines.LOG_METHOD_NAME_SEPARATOR + "updateChapterCacheListFromChapterChangeSettings");
            }
        }
        #endregion キャッシュデータ管理
        #endregion 関数
    }
}
