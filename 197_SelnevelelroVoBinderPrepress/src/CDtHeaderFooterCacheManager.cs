/*
 * Keeps two per-area header/footer caches, one for document pages addressed by chapter and page
 * index and one for layouted pages addressed by prepress index and layouted page index. Each cache
 * is a dictionary with one CDtHeaderFooterCacheData for every DtArea value except None. Callers
 * store chapter range data and per-page count information through the Cache methods and read them
 * back through the matching Get methods. Cutoff trims both caches from a given position onward.
 * ClearCache swaps in fresh empty caches. Each public method rejects DtArea.None with a logged
 * ArgumentException before it touches a dictionary.
 */
using Selnevel.elroVo.Binder.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Prepress
{
    internal class CDtHeaderFooterCacheManager
    {
        private const string LOG_CLASS_NAME = "CDtHeaderFooterCacheManager";

        /// <summary>
        /// Document-page cache keyed by area; filled by the constructor and replaced as a whole by
        /// ClearCache.
        /// </summary>
        private Dictionary<CDtHeaderFooterArea.DtArea, CDtHeaderFooterCacheData> m_documentPage = null;
        /// <summary>
        /// Layouted-page cache keyed by area, built the same way as m_documentPage. The two never
        /// share CacheData instances.
        /// </summary>
        private Dictionary<CDtHeaderFooterArea.DtArea, CDtHeaderFooterCacheData> m_layoutedPage = null;

        public CDtHeaderFooterCacheManager()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(CDtHeaderFooterCacheManager));

                // Both caches are built here, so every indexer lookup in the other methods finds
                // an entry for any defined area other than None.
                m_documentPage = this.getInitializeCacheData();

                m_layoutedPage = this.getInitializeCacheData();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(CDtHeaderFooterCacheManager));
            }
        }

        /// <summary>
        /// Stores chapter range data for one area of one page type. Page types other than
        /// Chapter (document pages) and Prepress (layouted pages) are ignored without an error.
        /// </summary>
        public void CacheRangeData(DtHeaderFooterPageType i_pageType, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterRangeData i_position, int i_lastChapterIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(this.CacheRangeData), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageType, i_area, i_position, i_lastChapterIndex);

                // None has no dictionary entry, so it is rejected here with a clear error instead
                // of failing at the indexer. A value not defined in the enum still passes this
                // check and then throws KeyNotFoundException at the indexer.
                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ex = new ArgumentException(message, nameof(i_area));
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                if (DtHeaderFooterPageType.Chapter == i_pageType)
                {
                    // Only the area's CacheData object is mutated; the dictionary itself is never
                    // changed after it is built.
                    m_documentPage[i_area].CachePositionData(i_position, i_lastChapterIndex);
                }
                else if (DtHeaderFooterPageType.Prepress == i_pageType)
                {
                    m_layoutedPage[i_area].CachePositionData(i_position, i_lastChapterIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.CacheRangeData));
            }
        }

        public void CacheDocumentPageCountInformation(CDtHeaderFooterArea.DtArea i_area, CDtTreePosition i_treePosition, CDtHeaderFooterPosition.DtPosition i_drawPosition, CDtHeaderFooterPageData i_pageState)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(this.CacheDocumentPageCountInformation));
                
                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ex = new ArgumentException(message, nameof(i_area));
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                // Only the chapter and page index of the tree position are passed on, so
                // i_treePosition must not be null.
                m_documentPage[i_area].CachePageState(i_treePosition.ChapterIndex, i_treePosition.PageIndex, i_drawPosition, i_pageState);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.CacheDocumentPageCountInformation));
            }
        }

        public void CacheLayoutedPageCountInformation(CDtHeaderFooterArea.DtArea i_area, CDtPrepressPosition i_prepressPosition, CDtHeaderFooterPosition.DtPosition i_drawPosition, CDtHeaderFooterPageData i_pageState)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(this.CacheLayoutedPageCountInformation));

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ex = new ArgumentException(message, nameof(i_area));
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                // Layouted pages are keyed by prepress index and layouted page index in place of
                // chapter and page index, so one CacheData type serves both page kinds.
                m_layoutedPage[i_area].CachePageState(i_prepressPosition.PrepressIndex, i_prepressPosition.LayoutedPageIndex, i_drawPosition, i_pageState);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.CacheLayoutedPageCountInformation));
            }
        }

        /// <summary>
        /// Returns null when the page type is neither Chapter nor Prepress. Otherwise it
        /// returns whatever the area's cache holds for the chapter.
        /// </summary>
        public CDtHeaderFooterRangeData GetRangeData(DtHeaderFooterPageType i_pageType, CDtHeaderFooterArea.DtArea i_area, int i_chapterIndex)
        {
            // Stays null when the page type matches neither branch. The finally block also logs
            // null when the area check throws.
            CDtHeaderFooterRangeData result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(this.GetRangeData));

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ex = new ArgumentException(message, nameof(i_area));
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                if (DtHeaderFooterPageType.Chapter == i_pageType)
                {
                    // The chapter index is the lookup key for both page types, including Prepress.
                    result = m_documentPage[i_area].GetPosition(i_chapterIndex);
                }
                else if (DtHeaderFooterPageType.Prepress == i_pageType)
                {
                    result = m_layoutedPage[i_area].GetPosition(i_chapterIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.GetRangeData), "Return = {0}", result);
            }

            return result;
        }

        public CDtHeaderFooterPageData GetDocumentPageCountInformation(CDtHeaderFooterArea.DtArea i_area, CDtTreePosition i_treePosition, CDtHeaderFooterPosition.DtPosition i_position)
        {
            CDtHeaderFooterPageData result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(this.GetDocumentPageCountInformation));

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ex = new ArgumentException(message, nameof(i_area));
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                // Returns what the document cache holds for this chapter, page and draw position;
                // nothing is computed here.
                result = m_documentPage[i_area].GetPageData(i_treePosition.ChapterIndex, i_treePosition.PageIndex, i_position);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.GetDocumentPageCountInformation), "Return = {0}", result);
            }

            return result;
        }

        public CDtHeaderFooterPageData GetLayoutedPageCountInformation(CDtHeaderFooterArea.DtArea i_area, CDtPrepressPosition i_prepressPosition, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            CDtHeaderFooterPageData result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(this.GetLayoutedPageCountInformation));

                if (i_area == CDtHeaderFooterArea.DtArea.None)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, "描画領域の指定が間違っていています。DtArea: {0}", i_area);
                    ArgumentException ex = new ArgumentException(message, nameof(i_area));
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                // Reads only the layouted cache, with the same index pair that
                // CacheLayoutedPageCountInformation used to store the data.
                result = m_layoutedPage[i_area].GetPageData(i_prepressPosition.PrepressIndex, i_prepressPosition.LayoutedPageIndex, i_drawPosition);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.GetLayoutedPageCountInformation), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Trims cached data at and after the given positions in every area. With i_treePosition
        /// null, only the layouted page state is trimmed. i_prepressPosition is read on every pass,
        /// so it must not be null.
        /// </summary>
        public void Cutoff(CDtTreePosition i_treePosition, CDtPrepressPosition i_prepressPosition)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(this.Cutoff));

                var areaList = this.getAreaList();

                foreach (var area in areaList)
                {
                    if (i_treePosition != null)
                    {
                        // Range data in both caches is keyed by chapter, so the same chapter index
                        // trims the document cache here and the layouted cache below.
                        m_documentPage[area].CutoffPositionData(i_treePosition.ChapterIndex);

                        // Page state in the document cache is trimmed by chapter and page index
                        // together.
                        m_documentPage[area].CutoffPageState(i_treePosition.ChapterIndex, i_treePosition.PageIndex);

                        m_layoutedPage[area].CutoffPositionData(i_treePosition.ChapterIndex);
                    }
                    
                    // Layouted page state is trimmed by prepress index and layouted page index
                    // whether or not a tree position was given.
                    m_layoutedPage[area].CutoffPageState(i_prepressPosition.PrepressIndex, i_prepressPosition.LayoutedPageIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.Cutoff));
            }
        }

        /// <summary>
        /// Builds new dictionaries instead of clearing the old ones. CacheData objects handed out
        /// earlier keep their contents, but the manager no longer reads them.
        /// </summary>
        public void ClearCache()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(this.ClearCache));

                m_documentPage = this.getInitializeCacheData();
                m_layoutedPage = this.getInitializeCacheData();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.ClearCache));
            }
        }

        /// <summary>
        /// Example: an enum with None plus three other areas yields three entries, each with its
        /// own new CacheData, so data cached for one area cannot appear in another.
        /// </summary>
        private Dictionary<CDtHeaderFooterArea.DtArea, CDtHeaderFooterCacheData> getInitializeCacheData()
        {
            Dictionary<CDtHeaderFooterArea.DtArea, CDtHeaderFooterCacheData> result = new Dictionary<CDtHeaderFooterArea.DtArea, CDtHeaderFooterCacheData>();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(this.getInitializeCacheData));

                var areaList = this.getAreaList();

                foreach(var area in areaList)
                {
                    result.Add(area, new CDtHeaderFooterCacheData());
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.getInitializeCacheData), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Lists every DtArea value except None in the order Enum.GetValues returns them. This is
        /// the single source of keys for building and trimming both caches.
        /// </summary>
        private List<CDtHeaderFooterArea.DtArea> getAreaList()
        {
            List<CDtHeaderFooterArea.DtArea> result = new List<CDtHeaderFooterArea.DtArea>();

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(this.getAreaList));

                Array areaList = Enum.GetValues(typeof (CDtHeaderFooterArea.DtArea));

                foreach (CDtHeaderFooterArea.DtArea area in areaList)
                {
                    if (CDtHeaderFooterArea.DtArea.None == area)
                    {
                        continue;
                    }

                    result.Add(area);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(this.getAreaList), "Return = {0}", result);
            }

            return result;
        }
    }
}
